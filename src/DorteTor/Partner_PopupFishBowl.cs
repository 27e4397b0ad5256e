/*
 * Shows a popup that lists fish bowls in a looping horizontal scroll view and reacts to messages
 * published with a bowl id. An OpenDescriptionMessage opens the embedded description popup for
 * that bowl. A RewardMessage requests the bowl's gift through the partner view model and, on
 * success, pushes the partner reward popup with the dropped items. Both subscriptions are added to
 * DisposableManager under this controller in Show, and Hide disposes them. Hide also restores the
 * partner main screen's interactions and ends the bowl-looking animation.
 */
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace DorteTor
{
    public class Partner_PopupFishBowl : PopupViewController
    {
        [SerializeField]
        private BaseGroup _baseBind;

        [SerializeField]
        private GameObject rewardItemUnit;
        [SerializeField]
        private GridLayoutGroup gridReward;
        [SerializeField]
        private Partner_PopupFishBowlDescription _fishBowlDescriptionPopup = null;

        [System.Serializable]
        private class BaseGroup
        {
            public LoopHorizontalScrollRect ScrollRect;
            public Button Close;
        }

        private void Start()
        {
            // 닫기
            _baseBind.Close.onClick.AddListener(() => FlowNavigationHelper.Pop(this));
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            DisposableManager.Add(this, MessageBroker.Default.Receive<OpenDescriptionMessage>().Subscribe(msg => OpenFishBowlDescription(msg.FishBowlId)));
            DisposableManager.Add(this, MessageBroker.Default.Receive<RewardMessage>().Subscribe(msg => StartCoroutine(OpenFishBowlReward(msg.FishBowlId))));
            // The description popup starts hidden, so the back key closes this whole popup until a
            // description is opened.
            _fishBowlDescriptionPopup.Hide();
            Setup();
        }
        public override void Hide()
        {
            base.Hide();

            MessageBroker.Default.Publish(new ActivePartnerMainInteraction
            {
                isPartnerClick = true,
                isMainmenu = true,
                isPartnerbowl = true,
                isPartnerOtion = false,
                isPullView = true,
                isInfo = true
            });

            MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage
            {
                AniValue = BF_Enum.eNpcAniValue.fishbowl_look_end
            });

            DisposableManager.Dispose(this);
        }


        private void Setup()
        {
            // The scroll view builds its cells from totalCount. Clearing first drops the cells
            // from a previous Show before the count is set to the current number of bowls.
            _baseBind.ScrollRect.ClearCells();
            _baseBind.ScrollRect.totalCount = GameIoc.PartnerViewModel.GetFishBowls().Length;
        }

        private void OpenFishBowlDescription(int fishbowlId)
        {
            _fishBowlDescriptionPopup.OpenPopupFishBowlInfo(false, fishbowlId);
        }

        private IEnumerator OpenFishBowlReward(int fishbowlId)
        {
            var returnItems = GameIoc.PartnerViewModel.RequestFishBowlGift(fishbowlId);
            // Yielding the request object makes the coroutine resume only after the response
            // arrives.
            yield return returnItems;
            if (returnItems.IsSuccess())
            {
                var param = FlowNavigationHelper.SpawnParam();
                // A drop list that the response leaves null is replaced by an empty list, or by an
                // empty Currency, so the reward popup always gets all four keys with non-null
                // values.
                param["PartnerItems"] = returnItems.GetResponseContext().drop_partner_invens != null ? returnItems.GetResponseContext().drop_partner_invens : new List<PartnerInven>();
                param["Items"] = returnItems.GetResponseContext().drop_items != null ? returnItems.GetResponseContext().drop_items : new List<DorteTor.Service.Param.Item>();
                param["Gifts"] = returnItems.GetResponseContext().drop_gifts != null ? returnItems.GetResponseContext().drop_gifts : new List<DorteTor.Service.Param.Gift>();
                param["Currencies"] = returnItems.GetResponseContext().drop_currencies != null ? returnItems.GetResponseContext().drop_currencies : new DorteTor.Service.Param.Currency();
                ShowPartnerBowlRewardPopup(param);
            }
        }

        /// <summary>
        /// The back key first closes an open description popup, and closes this popup only when no
        /// description is visible.
        /// </summary>
        public override void OnBackKey()
        {
            if (_fishBowlDescriptionPopup.IsVisible)
                _fishBowlDescriptionPopup.Hide();
            else
                base.OnBackKey();
        }

        /// <summary>
        /// This is static so the description popup can push the same reward popup with its own
        /// parameters.
        /// </summary>
        public static void ShowPartnerBowlRewardPopup(Parameters items)
        {
            FlowNavigationHelper.PushPopup<PartnerRewardViewContoller>(ePopupUi.Popup_PartnerlReward, items);
        }

        /// <summary>
        /// Message payloads carry a fish bowl id. This popup subscribes only to
        /// OpenDescriptionMessage and RewardMessage.
        /// </summary>
        public struct ChangeMessage
        {
            public int FishBowlId;
        }

        public struct OpenDescriptionMessage
        {
            public int FishBowlId;
        }

        public struct RewardMessage
        {
            public int FishBowlId;
        }

    }
}
