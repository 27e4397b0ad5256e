/*
 * FishRecord's fields plus fish_rarity, level, grade and pf_img; it is not derived from
 * FishRecord, so all fields are declared again.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class FishRecordFull
	{
		public int fish_idx;
		public int fish_rarity;
		public string lang;
		public int level;
		public int grade;
		public string nickname;
		public string pf_img;
		public int fish_length;
	}
}
