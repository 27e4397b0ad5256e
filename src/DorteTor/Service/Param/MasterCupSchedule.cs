/*
 * A schedule entry keyed by mts_idx, with date, sequence, status, begin and end strings, and a
 * nested MasterCup.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class MasterCupSchedule
	{
		public int mts_idx;
		public string mts_date;
		public int mts_seq;
		public int status;
		public string begin_date;
		public string end_date;
		public int mastercup_id;
		public MasterCup master_cup;
	}
}
