/*
 * Fish index, rarity and length plus exp and coin, all ints.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class BiteFishInfo
	{
		public int fish_idx;
		public int fish_rarity;
		public int fish_length;
		public int exp;
		public int coin;
	}
}
