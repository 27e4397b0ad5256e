/*
 * Celebrates a player level up and then announces each feature the new level unlocks. Open records
 * the old and new levels and shows the new one; the button stays disabled until the animation
 * event EventEndLevelUpAni. BtnOk collects the unlock rows crossed by the level jump and pushes
 * one notify popup per row, in ascending level order, each popup's did_ok opening the next. The
 * last one carries the caller's callback and stores its code in BF_DataManager.unlockContentsType,
 * which Popup_LobbyContentsOpen reads. With nothing unlocked the callback runs at once, and this
 * popup pops itself in both cases.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using BaseFrame;
using System.Linq;
using System;
using UnityEngine.UI;

namespace DorteTor
{
    public class Popup_LevelUp : PopupViewController
    {
        [SerializeField]
        private Text textNowLevel;
        [SerializeField]
        private Animator ani;
        [SerializeField]
        private Button btnTrans;

        private System.Action m_didOk;
        private System.Action didOpenUnLockContents;

        private List<DorteTor.Data.tb_Contentsunlock> tbContentsunlockList;
        /// <summary>
        /// Index of the unlock row that the next OpenUnLockContents call shows.
        /// </summary>
        private int arrIndex;
        private int oldPlayerLevel;
        private int nowplayerlevel;

        public Popup_LevelUp()
        {
        }

        public void Open(int _oldPlayerLevel, System.Action _didOk = null)
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.Jingle_Levelup_Player);
            btnTrans.interactable = false;
            oldPlayerLevel = _oldPlayerLevel;
            nowplayerlevel = BF_DataManager.Instance.playerData.PlayerLevel.Value;
            textNowLevel.text = nowplayerlevel.ToString();
            m_didOk = _didOk;

            if (BF_DataManager.Instance.CheckAutoPlay())
            {
                // Auto play presses OK after a delay taken from the global settings.
                Invoke("OnBtnOkForAuto", BF_App.Instance.GetGlobal(BF_Enum.eGlobal.AUTO_LEVEL_UP_CLOSE_TIME));
            }

            PlatformService.Facebook.LogEvent(eFacebookEventType.Level, eFacebookEventParam.Achieve_Level, nowplayerlevel);
            GameIoc.PartnerViewModel.CheckLevelUpFishbowles();
            Show();
        }

        private void OnBtnOkForAuto()
        {
            BtnOk();
        }

        public void BtnOk()
        {
            arrIndex = 0;

            Dictionary<int, DorteTor.Data.tb_Contentsunlock> contentsukockDic = DorteTor.Data.TableData.Instance.GetContentsunlockRaw();

            tbContentsunlockList = contentsukockDic.Values.ToList().FindAll(x =>
                {
                    bool isOpenedLevel = false;

                    // Only rows with condition type 1 count. A row matches when its level is above
                    // the old level and at or below the new one, so going from 4 to 6 takes rows
                    // at 5 and 6 but not 4.
                    if (x.ContentsUnlockCondType == 1)
                    {
                        if (oldPlayerLevel < x.ContentsUnlockCondCount && x.ContentsUnlockCondCount <= nowplayerlevel)
                        {
                            isOpenedLevel = true;
                        }
                    }

                    return isOpenedLevel;
                }
            );            
            
            if (tbContentsunlockList == null || tbContentsunlockList.Count == 0)
            {
                m_didOk.CallSafe();

                // When nothing unlocks at the review level, a two-button prompt offers to open the
                // market page.
                if (nowplayerlevel == BF_Define.REVIEW_LEVEL)
                {
                    string info = BF_Localization.Instance.GetText("Popup_Review_Info", eTextCategory.Popup);
                    string title = BF_Localization.Instance.GetText("Popup_Review_Title", eTextCategory.Popup);

                    BF_PopupManager.OpenPopupLobby(ePopupType.ButtonType2, info, title, () =>
                    {
                        Application.OpenURL(BF_Util.GetMarketUrl());
                    });
                }
            }
            else
            {
                // Sorted so features are announced in the order of their unlock levels.
                tbContentsunlockList = tbContentsunlockList.OrderBy(x => x.ContentsUnlockCondCount).ToList();
                // Kept as a field so every notify popup except the last gets the same delegate for
                // opening the next.
                didOpenUnLockContents = OpenUnLockContents;
                OpenUnLockContents();
            }

            FlowNavigationHelper.Pop(this);
        }

        private void OpenUnLockContents()
        {
            BaseFrame.Parameters param = FlowNavigationHelper.SpawnParam();
            string keyText = string.Format("Contents_Unlock_{0}", tbContentsunlockList[arrIndex].ContentsCode);
            param["popup_type"] = "UnlockContents";
            param["body"] = BF_Localization.Instance.GetText(keyText, eTextCategory.ContentsUnlock);

            // For the last row, its code becomes the lobby introduction and the caller's callback
            // ends the chain.
            if (tbContentsunlockList.Count - 1 == arrIndex)
            {
                BF_DataManager.Instance.unlockContentsType = tbContentsunlockList[arrIndex].ContentsCode;
                param["did_ok"] = this.m_didOk;
            }
            else
            {
                param["did_ok"] = this.didOpenUnLockContents;
            }

            FlowNavigationHelper.PushPopup(ePopupUi.Popup_MissionRewardReceiveNotify, param);
            // Incremented after the push, so the later did_ok call reads the next row.
            arrIndex++;
        }

        public void EventEndLevelUpAni()
        {
            // Switches to the looping effect and enables the button once the intro animation ends.
            ani.Play("fx_levelup_loop");
            btnTrans.interactable = true;
        }
    }
}
