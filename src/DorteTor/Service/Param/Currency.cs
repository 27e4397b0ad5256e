/*
 * Four int currency fields: coin, coral, pearl and hook.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class Currency
	{
		public int coin;
		public int coral;
		public int pearl;		
		public int hook;
	}
}
