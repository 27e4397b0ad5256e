/*
 * Button handlers that call the BF_Camera singleton: one starts a shake with fixed values, another
 * calls CameraControllerMotos with the button's index.
 */
using UnityEngine;

namespace BaseFrame
{
    public class Camera_Sample : MonoBehaviour
    {
        public void ButtonCameraShake()
        {
            BF_Camera.Instance.CameraControllerShake(0.1f, 1.0f, 0.5f, 2.0f);
        }
        public void ButtonCameraIndex(int _index)
        {
            BF_Camera.Instance.CameraControllerMotos(_index, true, 1.5f);
        }

        public void ButtonCameraBlur()
        {
        }
    }
}
