/*
 * Shows one attendance entry. Init sets the name text and the icon sprite. It then tints the
 * background, icon and name white for state 0 and gray for state 1. Any other state calls Effect
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttendanceItem_Sample : MonoBehaviour {
    public Image attendanceBg;
    public Image attendanceIcon;
    public Text attendanceName;
    public void Init(int _state, string _name, Sprite _icon)
    {
        attendanceName.text = _name;
        attendanceIcon.sprite = _icon;

        if(_state == 0)
        {
            attendanceBg.color = Color.white;
            attendanceIcon.color = Color.white;
            attendanceName.color = Color.white;
        }
        else if(_state == 1)
        {
            attendanceBg.color = Color.gray;
            attendanceIcon.color = Color.gray;
            attendanceName.color = Color.gray;
        }
        else
        {
            Effect();
        }
    }

    void Effect()
    {

    }
}
