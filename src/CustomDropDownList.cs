/*
 * Toggles a view between its starting size and the inspector's open size, and fills a grid with
 * copies of a template object the first time it opens. Items are built only while the list is
 * empty and only when tableData is set, so SetListCount must be called before the first OpenList.
 * Each copy gets the list's CloseList delegate through a SetItemInfo message, and every copy is
 * destroyed with the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 커스텀 드롭다운 리스트
/// </summary>
public class CustomDropDownList : MonoBehaviour
{

    [SerializeField]
    private Button openButton;
    [SerializeField]
    private RectTransform transformView;
    [SerializeField]
    private GameObject gridObject;
    [SerializeField]
    private GameObject originObject;

    [SerializeField]
    private bool tableData;
    [SerializeField]
    private Vector2 openSize;

    private List<GameObject> objectList;
    private Vector2 closeSize;
    private Action closeEvent;

    private int listMaxCount;
    private bool isOpen;

    private void Awake()
    {
        isOpen = false;
        objectList = new List<GameObject>();
        objectList.Clear();
        // The size the view has at Awake becomes the closed size, so CloseList restores the
        // layout's original size.
        closeSize = transformView.rectTransform().sizeDelta;

        closeEvent = CloseList;
        listMaxCount = 0;
        openButton.onClick.AddListener(() =>
        {
            if (isOpen == false)
            {
                OpenList();
            }
            else
            {
                CloseList();
            }
        });


    }

    public void OpenList()
    {
        isOpen = true;
        // Items are built once. After at least one exists, later opens reuse them, so a
        // SetListCount call made after that has no effect.
        if (objectList.Count < 1)
        {
            objectList.Clear();
            if (tableData)
            {
                for (int i = 0; i < listMaxCount; i++)
                {
                    AddListItem();
                }
            }
        }
        transformView.rectTransform().sizeDelta = openSize;
    }

    public void CloseList()
    {
        isOpen = false;
        transformView.rectTransform().sizeDelta = closeSize;
    }


    public void SetListCount(int _count)
    {
        listMaxCount = _count;
    }

    private void AddListItem()
    {
        GameObject originObj = GameObject.Instantiate(originObject, Vector3.zero, Quaternion.identity, gridObject.transform);
        originObj.SetActive(true);

        originObj.SendMessage("SetItemInfo", closeEvent);
        objectList.Add(originObj);
    }


    private void OnDestroy()
    {
        for (int i = 0; i < objectList.Count; i++)
        {
            Destroy(objectList[i]);
        }
        objectList.Clear();
        closeEvent = null;
    }

}
