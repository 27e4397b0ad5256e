/*
 * Shows a touch-feedback effect: SetPosition moves it and plays its click animation,
 * SetActive(true) makes it fully opaque, and after SetActive(false) LateUpdate fades the alpha
 * from 1 to 0 in about 0.2 seconds.
 */
using UnityEngine;

namespace BaseFrame
{
	public class FF_InGameTouch : MonoBehaviour
	{
		private CanvasGroup canvasGroup;
		private Animator ani;
		bool isActive = false;
		
		void Awake()
		{
			canvasGroup = GetComponent<CanvasGroup>();
			// The effect never blocks raycasts, so touches pass through to the UI beneath it.
			canvasGroup.blocksRaycasts = false;
			ani = GetComponent<Animator>();
		}

		public void SetActive(bool _isActive)
		{
			isActive = _isActive;
			if (isActive)
			{
				canvasGroup.alpha = 1;
			}
		}

		public void SetPosition(Vector3 _pos)
		{
			transform.position = _pos;

			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

			ani.Play("Fx_Uiclick");
		}

		void LateUpdate()
		{
			if (isActive == false && 0 < canvasGroup.alpha)
			{
				canvasGroup.alpha -= Time.deltaTime * 5;
			}
		}
	}
}
