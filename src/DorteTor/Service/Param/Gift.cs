/*
 * One gift: sender fields, title_code, the item's type, index and count, and recv_time and
 * exp_time as strings.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class Gift
	{
		public int idx;
		public int gb_type;
		public int sender_idx;
		public string sender_name;
		public string sender_img;
		public int title_code;
		public int item_type;
		public int item_idx;
		public int item_count;
		public string recv_time;
		public string exp_time;
	}
}
