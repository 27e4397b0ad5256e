/*
 * One item row: idx, item_type, item_idx, is_equip, reinforce, durability, count and tier.
 */
using System;
using UnityEngine;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class Item
	{
		public int idx;
		public int item_type;
		public int item_idx;
		public bool is_equip;
		public int reinforce;
		public int durability;
		public int count;
		public int tier;
	}
}
