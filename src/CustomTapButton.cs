/*
 * Makes a group of buttons act as tabs: clicking one locks it and gives its text the disabled
 * color, while every other tab is unlocked and recolored as enabled. Each selection is reported to
 * the option view model with an owning object's name and the tab's index. SetButton selects a tab
 * from code by invoking that button's click, so it takes the same path.
 */
using UnityEngine;
using UnityEngine.UI;
using static BaseFrame.BF_Enum;
using BaseFrame;
using DorteTor;

/// <summary>
/// 커스텀 탭 버튼
/// </summary>
public class CustomTapButton : MonoBehaviour
{
    [SerializeField]
    private Button[] buttons;
    [SerializeField]
    private Text[] buttonTexts;
    [SerializeField]
    private Color textDisableColor;
    [SerializeField]
    private Color textEnableColor;

    private Button selectButton;
    private int index;

    private void Awake()
    {
        selectButton = null;
        index = 0;
        for (int n = 0; n < buttons.Length; n++)
        {
            // Copying the element into a local gives each listener its own button, because all the
            // closures share the loop counter.
            Button button = buttons[n];
            button.onClick.AddListener(() =>
            {
                ButtonEvent(button);
            });
        }
    }

    private void ButtonEvent(Button _data)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] == _data)
            {
                buttons[i].interactable = false;
                buttons[i].targetGraphic.raycastTarget = false;
                selectButton = _data;
                index = i;

                buttonTexts[i].color = textDisableColor;

                // The name passed is that of the nearest CustomTapButton at or above the clicked
                // button.
                GameIoc.OptionViewModel.TapButtonEvent(_data.GetComponentInParent<CustomTapButton>().gameObject.name, i);
            }
            else
            {
                buttons[i].interactable = true;
                buttons[i].targetGraphic.raycastTarget = true;
                buttonTexts[i].color = textEnableColor;
            }
        }
    }

    public void SetButton(int _index)
    {
        index = _index;
        buttons[_index].onClick.Invoke();
    }

    public Button GetButtonData()
    {
        return selectButton;
    }

    public int GetButtonIndex()
    {
        return index;
    }

}
