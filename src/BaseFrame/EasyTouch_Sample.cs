/*
 * Logs input read through the BF_Input singleton every frame. Releasing H reports whether a
 * joystick is detected. The first nonzero value among the up, down, right and left axis getters is
 * logged.
 */
using UnityEngine;

namespace BaseFrame
{
    public class EasyTouch_Sample : MonoBehaviour
    {
        public void FishObejct_Click()
        {
            Debug.Log("asdsad");
        }
        void Update()
        {
            // GetKeyUp is true only in the frame the key is released, so holding H logs once.
            if (Input.GetKeyUp(KeyCode.H))
            {
                Debug.Log("JoyStick Check : " + BF_Singleton_MonoBehaviour<BF_Input>.Instance.isJoyStick());
            }
            //방향키
            if (BF_Singleton_MonoBehaviour<BF_Input>.Instance.GetAxisUp() != 0)
            {
                // Because the checks form an else-if chain, only one direction is logged per
                // frame: up wins over down, down over right, and right over left.
                Debug.Log("Up : " + BF_Singleton_MonoBehaviour<BF_Input>.Instance.GetAxisUp());
            }
            else if (BF_Singleton_MonoBehaviour<BF_Input>.Instance.GetAxisDown() != 0)
            {
                Debug.Log("Down : " + BF_Singleton_MonoBehaviour<BF_Input>.Instance.GetAxisDown());
            }
            else if (BF_Singleton_MonoBehaviour<BF_Input>.Instance.GetAxisRight() != 0)
            {
                Debug.Log("Right : " + BF_Singleton_MonoBehaviour<BF_Input>.Instance.GetAxisRight());
            }
            else if (BF_Singleton_MonoBehaviour<BF_Input>.Instance.GetAxisLeft() != 0)
            {
                Debug.Log("Left : " + BF_Singleton_MonoBehaviour<BF_Input>.Instance.GetAxisLeft());
            }
        }
    }
}
