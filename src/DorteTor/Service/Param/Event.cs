/*
 * An event id with start and end dates kept as strings.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class Event
	{
		public string event_id;
		public string event_start_date;
		public string event_end_date;
	}
}
