/*
 * Three parallel int lists; the entries at the same position together describe one dropped item.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class DropItem
	{
		public List<int> drop_item_idxs;
		public List<int> drop_item_typs;
		public List<int> drop_item_cnts;
	}
}
