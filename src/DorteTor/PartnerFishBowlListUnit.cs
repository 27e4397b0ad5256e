/*
 * Drives one row of a fish-bowl list. ScrollCellIndex binds the row to the fish bowl at a given
 * index from the partner view model and fills its thumbnail and name. It also subscribes to the
 * bowl's Selected and PointNormalize values, so the highlight, gauge, reward count and buttons
 * redraw whenever either one changes. The three action buttons share one coroutine, which either
 * asks to switch to this bowl or publishes a reward message. The description button publishes its
 * own message. Subscriptions are kept per instance in DisposableManager and cleared on each
 * rebind, so a reused row stops reacting to the bowl it showed before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using UniRx;

namespace DorteTor
{
    public class PartnerFishBowlListUnit : MonoBehaviour
    {
        /// <summary>
        /// Serializable bundle of the row's scene references, assigned in the inspector through
        /// _fishBowlBind.
        /// </summary>
        [Serializable]
        private class FishBowlGroup
        {
            public AtlasImage Thumbnail;
            public Text Name;
            public Text Percent;
            public Image PercentGauge;
            public GameObject HighlightObject;
            public Button SelectButton;
            public Button SelectionButton;
            public Button RewardGetButton;
            public Button DescriptionButton;
            public Text RewardCnt;
            public GameObject BowlGiftIcon;
        }

        [SerializeField]
        private FishBowlGroup _fishBowlBind;

        /// <summary>
        /// The bowl this row currently shows; set by ScrollCellIndex and read by every button
        /// handler, so the handlers rely on a bind having happened first.
        /// </summary>
        private PartnerFishBowlDesc _fishBowl;

        private void Start()
        {
            // Select, Selection and RewardGet all run ButtonSelect; SetBtnCondition keeps only one
            // of them visible, and ButtonSelect decides from the bowl's current state what a click
            // means.
            _fishBowlBind.SelectButton.onClick.AddListener(() =>
            {
                StartCoroutine(ButtonSelect());
            });

            _fishBowlBind.SelectionButton.onClick.AddListener(() =>
            {
                StartCoroutine(ButtonSelect());
            });

            _fishBowlBind.RewardGetButton.onClick.AddListener(() =>
            {
                StartCoroutine(ButtonSelect());
            });

            _fishBowlBind.DescriptionButton.onClick.AddListener(ButtonDescription);
        }

        /// <summary>
        /// Rebinds this row to the fish bowl at index in GetFishBowls(); index must be inside that
        /// list.
        /// </summary>
        private void ScrollCellIndex(int index)
        {
            // Hides all three action buttons so none from an earlier bind stays visible before
            // SetBtnCondition runs from the subscriptions below.
            InitBtnCondition();
            // 요소를 설정합니다.
            var fishBowls = GameIoc.PartnerViewModel.GetFishBowls();
            _fishBowl = fishBowls[index];

            // 이미지
            _fishBowlBind.Thumbnail.spriteName = ResourceHelper.GetPartnerFishBowlName(_fishBowl.Item.ResourceId);

            // 이름
            _fishBowlBind.Name.text = BF_Singleton<BF_Localization>.Instance.GetFishbowlName(_fishBowl.Item.Index);

            // Drops this row's earlier subscriptions before adding new ones; without this, a
            // reused row would keep updating from its previous bowl as well.
            DisposableManager.Dispose(this);
            // 선택된 오브젝트
            DisposableManager.Add(this, _fishBowl.Selected.Subscribe(value =>
            {
                _fishBowlBind.HighlightObject.SetActive(value);
                SetBtnCondition();
            }));

            // 포인트
            DisposableManager.Add(this, _fishBowl.PointNormalize.Subscribe(value =>
            {
                // Splits the normalized points into whole rewards and a leftover fraction: 2.35
                // gives rewardCount 2 and a 0.35 gauge (35.0%). The loop only runs while the value
                // is above 1, so exactly 1 shows 100.0% with x0, and 2.0 shows 100.0% with x1.
                int rewardCount = 0;
                while (value > 1)
                {
                    rewardCount++;
                    value -= 1;
                }
                _fishBowlBind.PercentGauge.fillAmount = value;
                _fishBowlBind.Percent.text = string.Format("{0:f1}%", value * 100);
                _fishBowlBind.RewardCnt.text = string.Format("x{0}", rewardCount);

                // The gift icon keeps the same blue tint; it is fully opaque once at least one
                // whole reward is counted, otherwise it is drawn at alpha 100/255.
                if (rewardCount >= 1)
                {
                    _fishBowlBind.BowlGiftIcon.GetComponent<Image>().color = new Color(0, 168/255f, 1f, 1);
                }
                else
                {
                    _fishBowlBind.BowlGiftIcon.GetComponent<Image>().color = new Color(0, 168 / 255f, 1f, 100/255f);
                }

                // Re-evaluated here as well as on selection changes, because reaching 1 point
                // swaps the Selection button for RewardGet.
                SetBtnCondition();
            }));
        }

        /// <summary>
        /// Shows exactly one of the three action buttons: Select for a bowl that isn't selected,
        /// RewardGet for the selected bowl at 1 point or more, and Selection otherwise.
        /// </summary>
        private void SetBtnCondition()
        {
            if (_fishBowl.Selected.Value)
            {
                if (_fishBowl.PointNormalize.Value >= 1)
                {
                    _fishBowlBind.RewardGetButton.gameObject.SetActive(true);
                    _fishBowlBind.SelectionButton.gameObject.SetActive(false);
                    _fishBowlBind.SelectButton.gameObject.SetActive(false);
                }
                else
                {
                    _fishBowlBind.SelectionButton.gameObject.SetActive(true);
                    _fishBowlBind.RewardGetButton.gameObject.SetActive(false);
                    _fishBowlBind.SelectButton.gameObject.SetActive(false);
                }
            }
            else
            {
                _fishBowlBind.SelectButton.gameObject.SetActive(true);
                _fishBowlBind.SelectionButton.gameObject.SetActive(false);
                _fishBowlBind.RewardGetButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// An unselected bowl waits for the change request before publishing ChangeMessage; a
        /// selected bowl at 1 point or more publishes RewardMessage; a selected bowl below 1 does
        /// nothing.
        /// </summary>
        private IEnumerator ButtonSelect()
        {
            if (!_fishBowl.Selected.Value)
            {
                yield return GameIoc.PartnerViewModel.RequestChangeFishBowl(_fishBowl.FishBowlId);
                MessageBroker.Default.Publish(new Partner_PopupFishBowl.ChangeMessage { FishBowlId = _fishBowl.FishBowlId });
            }
            else if (_fishBowl.PointNormalize.Value >= 1)
            {
                MessageBroker.Default.Publish(new Partner_PopupFishBowl.RewardMessage { FishBowlId = _fishBowl.FishBowlId });
                yield return null;
            }
        }

        private void ButtonDescription()
        {
            // Only the bowl id is sent; whoever receives OpenDescriptionMessage shows the
            // description.
            MessageBroker.Default.Publish(new Partner_PopupFishBowl.OpenDescriptionMessage { FishBowlId = _fishBowl.FishBowlId });
        }

        private void InitBtnCondition()
        {
            _fishBowlBind.SelectButton.gameObject.SetActive(false);
            _fishBowlBind.SelectionButton.gameObject.SetActive(false);
            _fishBowlBind.RewardGetButton.gameObject.SetActive(false);
        }
    }
}
