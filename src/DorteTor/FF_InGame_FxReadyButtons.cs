/*
 * Plays the ready effect animation when shown, using the master cup variant in master cup mode and
 * the normal one otherwise. An animation event then asks inGame to run its cast-ready step. Init
 * must run before SetActive(true), since it fetches the Animator.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;

namespace DorteTor
{
	public class FF_InGame_FxReadyButtons : MonoBehaviour
	{
		FF_InGame_Ui inGame;

		private Animator ani;

		public void Init(FF_InGame_Ui _inGame)
		{
			inGame = _inGame;

			this.ani = this.gameObject.GetComponent<Animator>();
		}

		public void SetActive(bool _isActive)
		{
			this.gameObject.SetActive(_isActive);

			if( _isActive == true )
			{
				// Animation. If not Master Cup mode, start normal + Animation, otherwise , start Master Cup + Animation
				if( BF_Singleton<BF_DataManager>.Instance.inGameType != BF_Enum.eInGameType.MasterCup )
				{
					ani.Play("fx_ready_normal");
				}
				else if( BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup )
				{
					ani.Play("fx_ready_master");
				}
			}
		}

		// Event
		private void CallBackEventFromAni()
		{
			// Raised by an animation event and schedules InvokeCastReady with no delay.
			inGame.SetInvoke(eCoroutineType.InvokeCastReady, 0.0f);
		}
	}
}
