/*
 * One costume row linking user_idx, partner_idx and item_idx, with item count, item type and an
 * equip flag.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class Costume
	{
		public int index;
		public int user_idx;
		public int partner_idx;
		public int item_idx;
		public int item_count;
		public int item_type;
		public bool equip;
	}
}
