/*
 * Shows or hides the fever info object.
 */
namespace BaseFrame
{
	using UnityEngine;

	public class FF_InGameFeverInfo : MonoBehaviour
	{
		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}
	}

}
