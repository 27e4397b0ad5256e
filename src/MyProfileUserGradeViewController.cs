/*
 * Fills the grade panel of the profile screen: grade name, experience text and bar, the selected
 * watch image, and one slot per grade model match row cloned from a hidden template. Slots call
 * back into OnSelectWatchFromSlot, which stores the new selection and refreshes every slot's
 * highlight. The shop button opens the grade shop popup.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyProfileUserGradeViewController : MonoBehaviour
{
    [SerializeField]
    private Text textUserGradeName;

    [SerializeField]
    private Text textUserGradePoint;

    [SerializeField]
    private Image imageUserGradePointBar;

    [SerializeField]
    private RawImage imageUserGradeThumbnail;

    [SerializeField]
    private Button buttonUserGradeShop;

    [SerializeField]
    private GameObject originItem;

    [SerializeField]
    private GameObject grid;

    private List<MyProfileUserGradeScrollItemViewController> userGradeList;


    private void Awake()
    {
        userGradeList = new List<MyProfileUserGradeScrollItemViewController>();

        // The template stays inactive so that only its clones show; each clone is activated after
        // Instantiate.
        originItem.SetActive(false);
        buttonUserGradeShop.onClick.AddListener(OnClickGradeShop);
    }


    /// <summary>
    /// [1] 유저 달성 등급 UI 활성
    /// </summary>
    public void SetGrade()
    {
        var vm = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();

        textUserGradeName.text = vm.GetUserGradeName();
        textUserGradePoint.text= vm.GetUserGradeExp();
        imageUserGradePointBar.fillAmount = vm.GetUserGradeExpPercent();

        SetUserGradeImage();

        // [1-1] 모든 등급 아이템 정보 활성
        ClearListChild();
        // The panel is rebuilt from scratch on every call: grid's children are destroyed and the
        // list is emptied before the new slots are added.
        userGradeList.Clear();

        var list = TableData.Instance.GetUserGradeModelMatchRaw().Values;
        foreach (var info in list)
        {
            GameObject go   = Instantiate(originItem, Vector3.zero, Quaternion.identity, grid.transform);
            go.SetActive(true);
            go.transform.localPosition= Vector3.zero;

            MyProfileUserGradeScrollItemViewController vc   = go.GetComponent<MyProfileUserGradeScrollItemViewController>();
            vc.Set(info);

            userGradeList.Add(vc);
        }
    }


    /// <summary>
    /// [2] 유저 달성 등급 시계 이미지 세팅
    /// </summary>
    private void SetUserGradeImage()
    {
        var vm = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();

        imageUserGradeThumbnail.texture = vm.GetUserGradeThumbnail();
    }


    /// <summary>
    /// [3] 모든 등급 아이템 정보 초기화
    /// </summary>
    private void ClearListChild()
    {
        foreach (Transform child in grid.transform)
        {
            // Destroy is deferred to the end of the frame, so the destroyed children still sit
            // under grid while the new slots are created.
            Destroy(child.gameObject);
        }
    }


    /// <summary>
    /// [4] 등급 슬롯 아이템 내에서 와치 변경
    /// </summary>
    public void OnSelectWatchFromSlot(int _selectWatchIndex)
    {
        var vm = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();
        // The selection is saved first so that the image and each slot's SetActiveSelect read the
        // new index.
        vm.SetUserGradeSelectWatchIndex(_selectWatchIndex);

        SetUserGradeImage();

        for (int i = 0; i < userGradeList.Count; i++)
        {
            userGradeList[i].SetActiveSelect();
        }
    }


    /// <summary>
    /// [5] 등급샵 오픈
    /// </summary>
   private void OnClickGradeShop()
    {
        // Goes through the async push, so PrepareRequest requests the grade shop list before the
        // popup opens.
        FlowNavigationHelper.PushPopup(ePopupUi.Popup_GradeShop);
    }
}
