/*
 * A fish_idx paired with a nickname, a lang and a fish_length.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class FishRecord
	{
		public int fish_idx;
		public string lang;
		public string nickname;
		public int fish_length;
	}
}
