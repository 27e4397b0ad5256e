/*
 * Turns the transform given to StartMode about the world Y axis while the pointer is held and
 * dragged; EndMode clears it, and Update then does nothing.
 */
using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// 물고기 관찰 모드: 화면을 누른 채 끄는 동안 물고기를 좌우로 돌린다.
	/// </summary>
	public class WatchModeViewController : MonoBehaviour
	{
		[SerializeField] private float rotateSpeed = 0.5f;

		private Transform rotateTransform;
		private Vector3 lastMousePosition;

		public void StartMode(Camera _camera, Transform _rotateTransform, Collider _fishCollider)
		{
			rotateTransform = _rotateTransform;
			lastMousePosition = Input.mousePosition;
		}

		public void EndMode()
		{
			rotateTransform = null;
		}

		private void Update()
		{
			if (rotateTransform == null) return;

			// Skipping the press frame avoids a jump from wherever the pointer last was.
			if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
			{
				Vector3 delta = Input.mousePosition - lastMousePosition;
				rotateTransform.Rotate(0f, -delta.x * rotateSpeed, 0f, Space.World);
			}
			lastMousePosition = Input.mousePosition;
		}
	}
}
