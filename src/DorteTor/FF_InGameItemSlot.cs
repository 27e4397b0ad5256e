/*
 * Toggles the item slot panel: each button press plays either the close or the open animation,
 * depending on the tracked state, which starts as open, and then flips that state.
 */
using BaseFrame;
using UnityEngine;

namespace DorteTor
{
	public class FF_InGameItemSlot : MonoBehaviour
	{
		private bool isOpen;
		
		private Animator openAni;
		
		void Start()
		{
			isOpen = true;
			openAni = GetComponent<Animator>();
		}
		
		public void OnBtnOpenClose()
		{
			BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
			
			if(isOpen)
			{
				openAni.Play("close");
			}
			else
			{
				openAni.Play("open");
			}

			isOpen = !isOpen;
		}
	}
}
