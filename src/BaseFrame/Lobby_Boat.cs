/*
 * Keeps a lobby reference set by Init and lets callers show or hide the boat object. A mouse press
 * on it does nothing.
 */
using UnityEngine;
using DorteTor;

namespace BaseFrame
{
	public class Lobby_Boat : MonoBehaviour
	{
		private LobbyViewController			lobby					= null;

		public void Init(LobbyViewController _lobby)
		{
			lobby = _lobby;
		}
		
		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}
		
		void OnMouseDown()
		{
		}
	}
}
