/*
 * Button row for an item-info popup shown from a table row alone. Open may show a shortcut to map
 * selection for whale items, and OK only invokes the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BaseFrame;
using UniRx;
using DorteTor.Data;
using DorteTor.Service;

namespace DorteTor
{
	public class CommonItemInfo_Buttons_Normal : CommonItemInfo_Buttons_Base
	{
        [SerializeField] Button btnShortCut;

        private tb_Item tbItem;
        private Action m_didOk;
        private tb_Stage tbStage;

        private void Start()
        {
            btnShortCut.onClick.AddListener(OnBtnShortCut);
        }

        public override void Open(tb_Item _tbItem, Action _didOk = null)
        {
            SetActive(true);

            tbItem = _tbItem;

            // The shortcut is hidden when tbItem is null or when a landing reward popup exists in
            // the scene, which FindObjectOfType checks by scanning the scene on each Open.
            var isWhale = (tbItem != null && tbItem.ItemType == Define.ITEM_TYPE_ENUM.Normal_WHALE && FindObjectOfType<Popup_LandingReward>() == null);
            btnShortCut.gameObject.SetActive(isWhale);

            if (isWhale == true)
            {
                CheckShortCut();
            }

            m_didOk = _didOk;
        }

        private void CheckShortCut()
        {
            var tier = BF_Singleton<BF_DataManager>.Instance.playerData.tier;
            // Enabled only when the player's tier is at least the item's TierMatch; for example,
            // TierMatch 4 at tier 5 is enabled.
            var isOk = tbItem.TierMatch <= tier;
            btnShortCut.interactable = isOk;

        }

        public void OnBtnShortCut()
        {
            // Offline presses do nothing. Online, the success handler preselects the item's tier
            // and moves to the lobby's map selection page.
            if (BF_App.Instance.IsConnectServer() == true)
            {
                var service = StageSelectService.Spawn();
                service.Request()
                    .OnSuccess((StageSelectService.ResponseContext res) => {
                        BF_DataManager.Instance.shortCutSelectMapListIndex = tbItem.TierMatch;
                        BF_DataManager.Instance.playerData.UpdateStageExtra(res);

                        Parameters param = FlowNavigationHelper.SpawnParam();
                        param["sub_page"] = ePageUi.SelectMap_Ui;
                        FlowNavigationHelper.ChangeScene(eScene.Lobby, param);
                    });
            }
        }

        public void OnBtnOk()
        {
            m_didOk.CallSafe();
        }
    }
}
