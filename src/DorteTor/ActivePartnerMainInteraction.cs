/*
 * Value struct of six independent bool flags, all false in a default instance.
 */
namespace DorteTor
{
	using UnityEngine;

	public struct ActivePartnerMainInteraction
	{
		public bool isPartnerClick;
		public bool isPartnerOtion;
		public bool isPartnerbowl;
		public bool isMainmenu;
		public bool isInfo;
		public bool isPullView;
	}
}
