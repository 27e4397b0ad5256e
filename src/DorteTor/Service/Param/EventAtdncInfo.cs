/*
 * Like BasicAtdncInfo, with start_date and end_date strings added for the event.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class EventAtdncInfo
	{
		public string id;
		public string start_date;
		public string end_date;
		public int count;
		public bool check;
		public List<Atdnc> data;
	}
}
