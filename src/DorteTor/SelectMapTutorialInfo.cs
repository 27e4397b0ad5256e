/*
 * A panel shown after a tutorial stage is picked on map selection. SetActive shows or hides it;
 * when showing, it stores the stage and numbers each button unit from 1. OnBtnStartTutorial either
 * forwards the click to a running tutorial or sets up the tutorial manager with the chosen chapter
 * and step group. It then saves the stage and play data and switches to the InGame scene.
 */
using BaseFrame;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorteTor
{
    /// <summary>
    /// 튜토리얼 스테이지 선택 후 나오는 팝업창
    /// </summary>
    public class SelectMapTutorialInfo : BaseFrame.IBaseUi
    {
        /// <summary>
        /// Provides nowSelectStageListIndex, which is saved when the tutorial starts.
        /// </summary>
        [SerializeField]
        private SelectMap_Ui ui;

        [SerializeField]
        private SelectMapTutorilInfo_ButtonListUnit[] btnListUnit;

        /// <summary>
        /// Set only by SetActive(true, stage); OnBtnStartTutorial passes it to SetStageData, so the
        /// panel must be activated with a stage first.
        /// </summary>
        private Data.tb_Stage tbStage;

        private void Awake()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        /// <summary>
        /// 활성화 할때 세팅. 버튼의 이미지가 비동기로 로드 되므로 세팅 완료되기 전에 Setactive(true) 하면 띄워지는 그림 현상으로 인하여 따로 만듬.
        /// </summary>
        public void SetActive(bool _isActive, Data.tb_Stage _tbStage)
        {
            gameObject.SetActive(_isActive);
            if (_isActive == true)
            {
                tbStage = _tbStage;

                for (int i = 0; i < btnListUnit.Length; ++i)
                {
                    // Units are numbered from 1, so with three units, elements 0, 1 and 2 get 1, 2
                    // and 3.
                    btnListUnit[i].SetData(i + 1);
                }
            }
        }

        public void OnBtnStartTutorial(int _chapterIndex)
        {
            // When a tutorial is already running, the click is passed on as a tutorial object
            // click and no chapter setup happens, but the scene change below still runs.
            if (TutorialManager.Instance.isTutorial == true)
            {
                TutorialManager.Instance.OnClickTutorialObject();
            }
            else
            {
                TutorialManager.Instance.isTutorial = true;
                TutorialManager.Instance.nowChapterIndex = _chapterIndex;

                // Chapter 1 starts at step group 2; every other chapter starts at step group 1.
                if (_chapterIndex == 1)
                {
                    TutorialManager.Instance.nowStepGroupIndex = 2;

                    // Collects all chapter rows for this chapter and step group and takes the last
                    // one in the table's value order; if no row matches, indexing Count - 1
                    // throws.
                    List<Data.tb_TutorialChapter> findList = Data.TableData.Instance.GetTutorialChapterRaw().Values.ToList().FindAll(
                        x => x.TutorialChapterIndex == TutorialManager.Instance.nowChapterIndex
                          && x.StepGroupIndex == TutorialManager.Instance.nowStepGroupIndex);

                    Data.tb_TutorialChapter tb_tutorialChapter = findList[findList.Count - 1];

                    // 다음 단계로 가는 조건이 있다면 다음 테이블 정보를 저장한다.
                    if ((Data.eNextStepConditionType)tb_tutorialChapter.NextStepConditionType != Data.eNextStepConditionType.Null)
                    {
                        // Set only when the row has a next-step condition; otherwise the value
                        // stays as it was.
                        TutorialManager.Instance.nextTbTutorialChapter = tb_tutorialChapter;
                    }
                }
                else
                {
                    TutorialManager.Instance.nowStepGroupIndex = 1;

                    // 튜토리얼 매니저 준비.
                    List<Data.tb_TutorialChapter> findList = Data.TableData.Instance.GetTutorialChapterRaw().Values.ToList().FindAll(
                        x => x.TutorialChapterIndex == TutorialManager.Instance.nowChapterIndex
                          && x.StepGroupIndex == TutorialManager.Instance.nowStepGroupIndex);

                    Data.tb_TutorialChapter tb_tutorialChapter = findList[findList.Count - 1];

                    // 다음 단계로 가는 조건이 있다면 다음 테이블 정보를 저장한다.
                    if ((Data.eNextStepConditionType)tb_tutorialChapter.NextStepConditionType != Data.eNextStepConditionType.Null)
                    {
                        TutorialManager.Instance.nextTbTutorialChapter = tb_tutorialChapter;
                    }
                }
            }


            // Runs on both branches. It stops the music, plays the click, marks the game as a
            // tutorial, stores the stage, list index and sunglasses flag, and changes the scene
            // last, so all the data is set before the scene loads.
            BF_Singleton<BF_Sound>.Instance.StopNowBgm();
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
            BF_Singleton<BF_DataManager>.Instance.inGameType = BF_Enum.eInGameType.Tutorial;
            BF_Singleton<BF_DataManager>.Instance.playerData.SetStageData(tbStage);
            BF_Singleton<BF_DataManager>.Instance.playerData.SaveLastPlayStageListIndex(ui.nowSelectStageListIndex);
            BF_Singleton<BF_DataManager>.Instance.isInGameStartSunglasses = true;

            FlowNavigationHelper.ChangeScene(eScene.InGame);
        }
    }
}
