/*
 * Runs the tutorial flow as a singleton: it tracks the current chapter and step group, opens a
 * Popup_TutorialChapter for each step, and advances on game events. A step advances in two phases.
 * First, OnClickTutorialObject arms nextTbTutorialChapter from the table when the step waits on a
 * condition. Then CheckTutorialCondition moves on once a matching event reaches the required
 * count. Gameplay may be paused through Time.timeScale while a step waits, and the stage select
 * callback restores it when the chapter completes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BaseFrame;
using DorteTor;
using DorteTor.Service;

namespace BaseFrame
{
	public class TutorialManager : BF_Singleton_MonoBehaviour<TutorialManager>
	{
		private int		_lastChapterIndex;
		private int		_nowChapterIndex;
		private int		_nowStepIndex;

		public int		lastChapterIndex { get => _lastChapterIndex; set => _lastChapterIndex = value; }
		public int		nowChapterIndex	{ get => _nowChapterIndex; set => _nowChapterIndex = value; }
		/// <summary>
		/// Backs _nowStepIndex; SetTutorialChapter writes it whenever a step popup opens.
		/// </summary>
		public int		nowStepGroupIndex	{ get => _nowStepIndex; set => _nowStepIndex = value; }

		[HideInInspector] public FF_InGame_Ui inGameUi;

		// 튜토리얼 체크.
		[HideInInspector] public bool isTutorial;
		[HideInInspector] public bool isTutorialChapter;
		[HideInInspector] public DorteTor.Data.tb_TutorialChapter nextTbTutorialChapter;
		/// <summary>
		/// Running count for the two counted condition types in CheckTutorialCondition.
		/// </summary>
		[HideInInspector] public int tutorialConditionCount;
		
		Popup_TutorialChapter tutorialChapter;

		// 튜토리얼 체크.
		[HideInInspector] public bool isTutorialPrologue;

		// 튜토리얼 체크.
		[HideInInspector] public bool isTutorialPredatorRadar;

		DorteTor.LobbyViewController lobbyUi;

		// 컨텐츠 튜토리얼 리스트.
		public List<DorteTor.Service.Param.ContentsTutorialType> contentsTutorialList;

		[HideInInspector] public readonly int TUTORIAL_CHAPTER1_PROLOGUE_INDEX = 100;	// 로비 프롤로그.

		[HideInInspector] public readonly int PREDATOR_RADAR_MISSION_INDEX		= 30507;	// 포식자 튜토리얼 발동 시점.
		[HideInInspector] public readonly int TUTORIAL_PREDATOR_RADAR_CHAPTER_INDEX	= 101;		// 포식자 튜토리얼 챕터 인덱스.

		bool isGoToLobby;

		public void CheckContentsTutorial(int contentsType)
		{
			// An entry for the given type must exist in contentsTutorialList; the popup is pushed
			// only when that entry's contents_state is false.
			var isTutorial = contentsTutorialList.Find(x => x.contents_type == contentsType).contents_state;

			if (false == isTutorial)
			{
				Parameters param = FlowNavigationHelper.SpawnParam();
				param["ContentsTutorialType"] = (eContentsTutorialType)contentsType;
				FlowNavigationHelper.PushPopup(ePopupUi.Popup_ContentsTutorial, param);
			}
		}

		//------------------------------------------------------------------
		public void SetInGame(FF_InGame_Ui _inGameUi)
		{
			inGameUi = _inGameUi;
		}

		//------------------------------------------------------------------
		public bool CheckTutorialPrologue(int _chapterIndex)
		{
			return (TUTORIAL_CHAPTER1_PROLOGUE_INDEX == _chapterIndex);
		}

		//------------------------------------------------------------------
		public void SetTutorialPrologue( DorteTor.LobbyViewController _lobbyUi, int _chapterIndex )
		{
			// Kept for SetEndTutorialPrologue, which calls back into the lobby when the prologue
			// ends, so that method must run after this one.
			lobbyUi = _lobbyUi;

			nowChapterIndex = _chapterIndex;
			nowStepGroupIndex = 1;
			isTutorial = true;
			SetTutorialChapter(nowStepGroupIndex);
		}

		//------------------------------------------------------------------
		public void SetEndTutorialPrologue()
		{
			isTutorialPrologue = false;
			isTutorial = false;

			lobbyUi.CheckLobbyPopupContents();

		}

		//------------------------------------------------------------------
		public void SetTutorialPredatorRadar(int _stepGroupIndex)
		{
			nowChapterIndex = TUTORIAL_PREDATOR_RADAR_CHAPTER_INDEX;
			nowStepGroupIndex = _stepGroupIndex;
			isTutorialPredatorRadar = true;
			isTutorial = true;
			SetTutorialChapter(nowStepGroupIndex);
		}

		//------------------------------------------------------------------
		public void SetEndTutorialPredatorRadar()
		{
			isTutorialPredatorRadar = false;
			isTutorial = false;
		}

		//------------------------------------------------------------------
		public void CheckTutorialChapter(int _chapterIndex)
		{
			// Once lastChapterIndex is above 1, requests for chapters 0 and 1 are dropped.
			// Example: lastChapterIndex 3 with chapter 1 returns at once; lastChapterIndex 1 with
			// chapter 0 opens the intro popup instead of a step popup.
			if (1 < lastChapterIndex)
			{
				if( 0 == _chapterIndex || 1 == _chapterIndex)
				{
					return;
				}
			}

			nowChapterIndex = _chapterIndex;
			nowStepGroupIndex = 1;
			isTutorial = true;

			if (_chapterIndex == 0)
			{
				FlowNavigationHelper.PushPopup(ePopupUi.Popup_TutorialIntro);
			}
			else
			{
				SetTutorialChapter(nowStepGroupIndex);
			}			
		}

		//------------------------------------------------------------------
		public void CheckTutorialCondition(eTutorialNextConditionType _eTutorialNextConditionType, int _conditionCount = 1)
		{
			// 튜토리얼 수동으로 진행되는것 제외.
			if(eTutorialNextConditionType.InGame_Predator_Radar != _eTutorialNextConditionType)
			{
				// Every type except InGame_Predator_Radar is ignored unless a tutorial is running
				// in the Tutorial in-game type; the radar type skips both checks.
				if (false == isTutorial)
				{
					return;
				}

				if(BF_Enum.eInGameType.Tutorial != BF_DataManager.Instance.inGameType)
				{
					return;
				}
			}
			
			// 강제로 멈추는 타입.
 			if(BaseFrame.eTutorialNextConditionType.InGame_TensionLimit == _eTutorialNextConditionType)
			{
				// Pauses only when the game runs at normal speed, and shows step group 100. If the
				// game is already paused, this type falls through to the normal matching below.
				if(1.0f == Time.timeScale)
				{
					Time.timeScale = 0;
					SetTutorialChapter(100);
					return;
				}
			}

			// 실패시에도 강제로 멈추는 타입
			if (BaseFrame.eTutorialNextConditionType.InGame_Fail == _eTutorialNextConditionType)
			{
				// Failure opens step group 110 without looking at nextTbTutorialChapter.
				SetTutorialChapter(110);
				return;
			}

			// Nothing is armed until OnClickTutorialObject finds a step with a next condition, and
			// the event type must match that step's condition.
			if (null == nextTbTutorialChapter)
			{
				return;
			}
			
			if( nextTbTutorialChapter.NextStepConditionType != (int)_eTutorialNextConditionType)
			{
				return;
			}

			if( eTutorialNextConditionType.InGame_Up_DamagePin == _eTutorialNextConditionType
				|| eTutorialNextConditionType.InGame_Tension_Combo == _eTutorialNextConditionType)
			{
				// For these two types the caller's count is replaced by the shared running
				// counter. Example: with NextStepConditionCount 3, the first two events return at
				// the count check and the third advances.
				++tutorialConditionCount;
				_conditionCount = tutorialConditionCount;
				inGameUi.tutorialInfo.SetTutorialConditionCount(_conditionCount);
			}
			
			if(nextTbTutorialChapter.NextStepConditionCount > _conditionCount)
			{
				return;
			}

			switch (_eTutorialNextConditionType)
			{
				case eTutorialNextConditionType.InGame_CompleteCasting:
				case eTutorialNextConditionType.InGame_CompleteBiting:
				case eTutorialNextConditionType.InGame_Up_5thDamagePin:
				case eTutorialNextConditionType.InGame_Down_1stDamagePin:
				case eTutorialNextConditionType.InGame_Up_DamagePin:
				case eTutorialNextConditionType.InGame_Tension_Combo:
					// Freezes gameplay for the next step; timeScale stays 0 until something sets
					// it back, such as CallBackServiceStageSelect.
					Time.timeScale = 0;
					BF_Camera.Instance.CameraControllerShake(0, 0);
					break;
			}

			if (_eTutorialNextConditionType == eTutorialNextConditionType.InGame_Up_DamagePin 
				|| _eTutorialNextConditionType == eTutorialNextConditionType.InGame_Tension_Combo)
			{
				inGameUi.tutorialInfo.SetActive(false);
			}
			
			SetTutorialChapter(nextTbTutorialChapter.NextStepGroupIndex);
			// Clearing the armed row stops a repeated event from advancing again before the next
			// click arms a new one.
			nextTbTutorialChapter = null;
		}

		//------------------------------------------------------------------
		private void SetTutorialChapter(int _stepGroupIndex)
		{
			nowStepGroupIndex = _stepGroupIndex;
			
			Parameters param = FlowNavigationHelper.SpawnParam();
			// The popup gets the current chapter and the requested step group. The returned popup
			// is kept so that OnClickTutorialObject can hide its tutorial object.
			param["index"] = nowChapterIndex;
			param["step"] = _stepGroupIndex;

			tutorialChapter = FlowNavigationHelper.PushPopup<Popup_TutorialChapter>(ePopupUi.Popup_TutorialChapter, param);

			BF_Sound.Instance.StopEffect(BF_Enum.eSound.FX_Rod_Spool);
			BF_Sound.Instance.StopEffect(BF_Enum.eSound.FX_Rod_Unwind);
		}

		//------------------------------------------------------------------
		public void OnClickTutorialObject()
		{
			if(false == isTutorial)
			{
				return;
			}

			tutorialChapter.SetAtiveTutorialObject(false);
			// Takes the last table row for the current chapter and step group in the table's value
			// order, so at least one such row must exist. A condition type of None leaves nothing
			// armed.
			var tutorialData = DorteTor.Data.TableData.Instance.GetTutorialChapterRaw().Values.ToList()
				.FindAll(x => x.TutorialChapterIndex == nowChapterIndex && x.StepGroupIndex == nowStepGroupIndex);
			
			DorteTor.Data.tb_TutorialChapter tbTutorialChapter = tutorialData[tutorialData.Count-1];
			if (tbTutorialChapter.NextStepConditionType != (int)BaseFrame.eTutorialNextConditionType.None)
			{
				nextTbTutorialChapter = tbTutorialChapter;
			}
		}
		
		//------------------------------------------------------------------
		public void SetCompleteTutorialChapter( bool _goToLobby)
		{
			isGoToLobby = _goToLobby;

			// Without a server connection nothing happens here, and the tutorial stays active.
			if (BF_App.Instance.IsConnectServer())
			{
				DorteTor.Service.StageSelectService stageSelectService = DorteTor.Service.StageSelectService.Spawn();
				stageSelectService.Request(true).OnSuccess(CallBackServiceStageSelect);
			}
		}

		//------------------------------------------------------------------
		void CallBackServiceStageSelect(DorteTor.Service.StageSelectService.ResponseContext _res)
		{
			BF_DataManager.Instance.playerData.UpdateStageExtra(_res);
			// Teardown runs only after the stage data response. It ends the tutorial, clears the
			// in-game UI reference and restores normal time, undoing any pause set in
			// CheckTutorialCondition.
			isTutorial = false;
			BF_DataManager.Instance.inGameType = BF_Enum.eInGameType.None;
			
			if (inGameUi)
			{
				inGameUi.StopAllSound();
				inGameUi.DespawnFishMoveWaterEffect();
				inGameUi.AllDeSpawn();
			}

			Time.timeScale = 1.0f;
			inGameUi = null;

			if( isGoToLobby)
			{
				FlowNavigationHelper.ChangeScene(eScene.Lobby, null);
				// The prologue flag is set only on the lobby path; the other path opens the map
				// selection page instead.
				isTutorialPrologue = true;
			}
			else
			{
				Parameters param = FlowNavigationHelper.SpawnParam();

				param["sub_page"] = ePageUi.SelectMap_Ui;
				FlowNavigationHelper.ChangeScene(eScene.Lobby, param);
			}			
		}
	}
}
