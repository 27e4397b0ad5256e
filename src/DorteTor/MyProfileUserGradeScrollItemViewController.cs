using BaseFrame;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    /// <summary>
    /// One slot in the grade watch grid; instances are cloned and filled by
    /// MyProfileUserGradeViewController.SetGrade.
    /// </summary>
    public class MyProfileUserGradeScrollItemViewController : MonoBehaviour
    {
        [SerializeField]
        private Text textGradeName;

        [SerializeField]
        private RawImage imageGradeThumbnail;

        [SerializeField]
        private GameObject objectGradeLock;

        [SerializeField]
        private GameObject objectGradeSelect;

        [SerializeField]
        private Button buttonGrade;

        [SerializeField]
        private MyProfileUserGradeViewController vcUserGrade;

        private tb_UserGradeModelMatch tbUserGardeWatch;

        private int nowSelectWatchIndex;

        private int gradeLevel;

        private MyProfileViewModel _myProfileVm;


        /// <summary>
        /// [1] 유저 달성 등급 아이템 세팅 
        /// </summary>
        public void Set(tb_UserGradeModelMatch _tbUserGardeWatch)
        {
            // Fetched here instead of Awake, because Set runs right after Instantiate and the
            // other methods need the view model set first.
            _myProfileVm    = GameIoc.ViewModel.GetInstance<MyProfileViewModel>();
            tbUserGardeWatch= _tbUserGardeWatch;

            textGradeName.text          = _myProfileVm.GetUserGradeTitleName(_tbUserGardeWatch.Index);
            imageGradeThumbnail.texture = _myProfileVm.GetUserGradeThumbnail(_tbUserGardeWatch.Index);

            // Lock must be applied before select so a locked slot shows its lock and has its
            // button disabled from the first frame.
            SetActiveLock();
            SetActiveSelect();
        }


        /// <summary>
        /// [2] 유저 달성 등급 Lock or Unlock 활성 여부
        /// </summary>
        private void SetActiveLock()
        {
            var isLock = _myProfileVm.IsUserGradeLock(tbUserGardeWatch.Index);

            objectGradeLock.SetActive(isLock);
            buttonGrade.interactable = !isLock;
        }


        /// <summary>
        /// [3] 유저 달성 등급 Select Toggle 활성 여부
        /// </summary>
        public void SetActiveSelect()
        {
            // The parent calls this on every slot after a change, so each slot re-reads the saved
            // index instead of keeping its own flag.
            var isSelect = _myProfileVm.IsUserGradeSelect(tbUserGardeWatch.Index);

            objectGradeSelect.SetActive(isSelect);
        }


        /// <summary>
        /// [4] 유저 달성 등급 아이템 Select 버튼 클릭
        /// </summary>

        public void OnBtnSelect()
        {
            nowSelectWatchIndex = _myProfileVm.GetUserGradeSelectWatchIndex();

            // Tapping the watch that is already selected does nothing, with no sound and no save.
            if (nowSelectWatchIndex != tbUserGardeWatch.Index)
            {
                // 사운드
                BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

                // The change is applied locally through the parent; no server request is made on
                // this path.
                OnCompleteServerResult();
            }
        }

        /// <summary>
        /// [5] 유저 달성 등급 아이템 서버 완료 연출
        /// </summary>
        private void OnCompleteServerResult()
        {
            // [5-1] 등급 메인 슬롯 변경
            vcUserGrade.OnSelectWatchFromSlot(tbUserGardeWatch.Index);
        }
    }
}
