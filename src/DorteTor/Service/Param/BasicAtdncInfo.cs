/*
 * Wraps a list of Atdnc entries with an id, a count and a check flag.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class BasicAtdncInfo
	{
		public string id;
		public int count;
		public bool check;
		public List<Atdnc> data;
	}
}
