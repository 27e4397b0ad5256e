/*
 * A material row with idx, item_type, item_idx and count.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class Material
	{
		public int idx;
		public int item_type;
		public int item_idx;
		public int count;
	}
}
