/*
 * Pairs an int contents_type with a bool contents_state.
 */
using System;

namespace DorteTor.Service.Param
{
	[Serializable]
	public class ContentsTutorialType
	{
		public int contents_type;
		public bool contents_state;
	}
}
