/*
 * Reports the outcome of handling a landed fish: sold, kept or given as a gift. Open resets the
 * optional parts, then shows the price for a sale, or the partner's level and fishbowl progress
 * for a gift. It puts the message into the info text that matches the layout. The fishbowl display
 * follows a subscription to the selected fishbowl's normalized points, registered with
 * DisposableManager under this popup. The did_ok callback runs in Hide, however the popup ends up
 * hidden.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;

namespace DorteTor
{
    public class Popup_LandingFishHandleResult : ViewController
    {     
        [SerializeField]
        Image Button_Bg;
        [SerializeField]
        Text textTitle;
        [SerializeField]
        Text textInfo;
        [SerializeField]
        Text textInfoGift;
        [SerializeField]
        AtlasImage icon;
        [SerializeField]
        Text price;
        [SerializeField]
        GameObject partnerInfoObj;
        [SerializeField]
        Text textPartnerLevel;
        [SerializeField]
        Text textPartnerExp;
        [SerializeField]
        Image partnerExpBar;
        [SerializeField]
        Text textFishbowlRewardCount;
        [SerializeField]
        Text textFishbowlExp;
        [SerializeField]
        Image fishbowlExpBar;

        eLandingFishHandleType fishHandleType;
        System.Action m_didOk;

        public Popup_LandingFishHandleResult()
        {
        }
        
        public void Open(string _info,  string _title, eLandingFishHandleType _fishHandleType, int _price, Action _didOk)
        {
            m_didOk = _didOk;
            icon.gameObject.SetActive(false);
            price.gameObject.SetActive(false);
            partnerInfoObj.SetActive(false);

            // Gifts use their own info text alongside the partner panel; both texts get the same
            // message further down.
            textInfo.gameObject.SetActive(_fishHandleType != eLandingFishHandleType.Gift);
            textInfoGift.gameObject.SetActive(_fishHandleType == eLandingFishHandleType.Gift);

            switch(_fishHandleType)
            {
                case eLandingFishHandleType.Sell:
                    // Only sales show the currency icon and the price.
                    icon.gameObject.SetActive(true);
                    price.gameObject.SetActive(true);
                    price.text = BF_Util.GetThousandCommaText(_price);
                    break;
                case eLandingFishHandleType.Contain:
                    break;
                case eLandingFishHandleType.Gift:
                    partnerInfoObj.SetActive(true);
                    SetPartnerLevelInfo();
                    SetFishbowlInfo();
                    break;
            }

            textInfo.text = _info;
            textInfoGift.text = _info;

            // In auto play the popup closes itself after one second.
            if(BF_DataManager.Instance.CheckAutoPlay())
            {
                Invoke("BtnOk", 1f);
            }
                        
            Show();
        }

        void SetPartnerLevelInfo()
        {
            var partnerDesc = GameIoc.PartnerViewModel.GetSelectedPartner();
            int level = partnerDesc.Level;
            string levelText = BF_Localization.Instance.GetText("OnlyEn_Lv_X", eTextCategory.OnlyEn);
            textPartnerLevel.text = string.Format(levelText, level);

            int partnerCurrentExp = partnerDesc.Exp;
            var partnerStatusEx = Data.tb_PartnerStatus.Manager.GetItem(partnerDesc.PartnerIndex, level);
            // Progress within the level is current exp minus the level's TotalExp, divided by its
            // Exp. For example, 150 exp with TotalExp 100 and Exp 200 gives 0.25, shown as
            // "25.0%".
            int nextNeedExp = partnerCurrentExp - partnerStatusEx.TotalExp;
            int intervalExp = partnerStatusEx.Exp;

            var maxLevel = Data.tb_PartnerStatus.Manager.GetMaxLevel(partnerDesc.PartnerIndex);
            // At the last level, with exp at or past its TotalExp, the popup shows "MAX" and a
            // full bar.
            if (maxLevel == level && partnerStatusEx.TotalExp <= partnerCurrentExp)
            {
                textPartnerExp.text = "MAX";
                partnerExpBar.fillAmount = 1f;
            }
            else
            {
                float value = (float)(nextNeedExp) / (intervalExp);
                textPartnerExp.text = $"{(value * 100):F1}%";
                partnerExpBar.fillAmount = value;
            }
        }

        void SetFishbowlInfo()
        {
            // Takes the first fishbowl whose Selected value is true.
            var fishbowl = GameIoc.PartnerViewModel.GetFishBowls().ToList().Find(x => x.Selected.Value);
            // Drops the subscription from an earlier Open so that repeated opens don't stack
            // handlers.
            DisposableManager.Dispose(this);
            DisposableManager.Add(this,
                fishbowl.PointNormalize.Subscribe(value =>
                {
                    int rewardCount = 0;

                    // Whole units above 1 count as rewards, so 2.3 gives "x2" and 30.0%. A value
                    // of exactly 1.0 is not counted and shows a full bar at 100.0%.
                    while(value > 1f)
                    {
                        rewardCount++;
                        value -= 1f;
                    }
                   
                    textFishbowlRewardCount.text = $"x{rewardCount}";
                    textFishbowlExp.text = $"{(value * 100):F1}%";
                    fishbowlExpBar.fillAmount = value;
                }));
        }

        public void BtnOk()
        {
            FlowNavigationHelper.Pop(this);
        }

        public override void Hide()
        {
            // Runs the callback on every hide, including the one caused by BtnOk's pop.
            m_didOk.CallSafe();
            base.Hide();
        }
    }
}
