/*
 * Links a dress_idx to a partner_idx with an equip flag.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class Dress
	{
		public int partner_idx;
		public int dress_idx;
		public bool equip;
	}
}
