/*
 * Declares scene ids, a tension bar direction whose values -1 and 1 act as a sign, and system
 * popup ids.
 */
using UnityEngine;


namespace DorteTor
{
	public enum eScene
	{
		Entry,
		Gdpr,
		Title,
		Lobby,
		InGame,
		FishTank,
		Bootstrap
	}

	public enum eTensionBarMoveType 
    { 
        Down = -1,
        Up = 1
    }

	public enum eSystemPopup
    {
        Popup_DeviceBiteCheat
    }
}
