/*
 * A language selection popup that builds its item list from a template on the first show and
 * reuses those items on later shows. Show reads the did_ok callback from the parameters and passes
 * it to each item. The close and backdrop buttons both pop the popup without choosing a language.
 */
using DorteTor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Popup_LanguageViewController : PopupViewController
{
    [SerializeField]
    private GameObject objectListGrid;
    [SerializeField]
    private GameObject objectListItem;

    [SerializeField]
    private Button buttonClose;

    [SerializeField]
    private Button blindButtonClose;

    private List<GameObject> buttonsList;
    private Action m_didOk;

    private void Awake()
    {
        buttonsList = new List<GameObject>();
        buttonsList.Clear();
    }

    public override void Show(BaseFrame.Parameters parameters)
    {
        base.Show(parameters);
        m_didOk = parameters.GetValueOrDefault<Action>("did_ok", null, true);

        // Only the copies are shown, and the template object itself stays hidden.
        objectListItem.SetActive(false);

        SetList();
    }

    private void SetList()
    {
        // Close Button
        buttonClose.onClick.RemoveAllListeners();
        buttonClose.onClick.AddListener(() =>
        {
            FlowNavigationHelper.Pop(this);
        });

        blindButtonClose.onClick.RemoveAllListeners();
        blindButtonClose.onClick.AddListener(() =>
        {
            FlowNavigationHelper.Pop(this);
        });


        // The items created on the first show are reused. Set runs again so that each item's
        // enabled state and callback follow the current language and this show's did_ok.
        if (buttonsList.Count > 0)
        {
            for (int i = 0; i < 6; i++)
            {
                buttonsList[i].gameObject.GetComponent<Popup_LanguageScrollItemViewController>().Set((BaseFrame.BF_Enum.eLanguage)i, m_didOk);
            }
        }
        else
        {
            // Language values 0 through 5 each get one item, in enum order.
            for (int i = 0; i < 6; i++)
            {
                GameObject button = Instantiate(objectListItem, Vector3.zero, Quaternion.identity, objectListGrid.transform);
                button.transform.localPosition = Vector3.zero;
                button.SetActive(true);

                button.GetComponent<Popup_LanguageScrollItemViewController>().Set((BaseFrame.BF_Enum.eLanguage)i, m_didOk);
                buttonsList.Add(button);
            }
        }


    }

    private void OnDestroy()
    {
        if (buttonsList.Count > 0)
        {
            for (int i = 0; i < buttonsList.Count; i++)
            {
                Destroy(buttonsList[i]);
            }
            buttonsList.Clear();
        }
    }
}
