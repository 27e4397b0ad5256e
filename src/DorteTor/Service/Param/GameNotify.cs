/*
 * An int type code paired with a string content.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class GameNotify
	{
		public int type;
		public string content;
	}
}
