/*
 * Builds the reward popup's text. On Show it reads the items, partner items, gifts and currencies
 * from the parameters and writes all of them into one Text. Each item, partner item and gift gets
 * its own line, and each currency gets a line only when its amount is positive. Item names come
 * from TableData and currency names from BF_App. Closing plays the button sound and pops the popup
 * from the navigation flow.
 */
using System.Collections.Generic;
using System.Text;
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service.Param;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    /// <summary>
    /// 어항 보상 결과. 받은 아이템, 파트너 아이템, 재화, 우편으로 간 선물을 한 줄씩 보인다
    /// (보상은 요청한 쪽이 이미 반영했다).
    /// </summary>
    public class PartnerRewardViewContoller : PopupViewController
    {
        [SerializeField] private Text textReward;

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);

            // The lists are enumerated and the Currency value is read with no null check, so every
            // one of these four keys must be passed. The lines appear in the order of the code:
            // items, partner items, currencies, then gifts.
            var items = parameters.GetValue<List<Item>>("Items");
            var partnerItems = parameters.GetValue<List<PartnerInven>>("PartnerItems");
            var gifts = parameters.GetValue<List<Gift>>("Gifts");
            var currencies = parameters.GetValue<Currency>("Currencies");

            var app = BF_Singleton_MonoBehaviour<BF_App>.Instance;
            var sb = new StringBuilder();

            foreach (var item in items)
                sb.AppendFormat("{0} x{1}\n", TableData.Instance.GetItem(item.item_idx).GetName(), item.count);

            foreach (var partnerItem in partnerItems)
                sb.AppendFormat("{0} x{1}\n", TableData.Instance.GetPartnerItem(partnerItem.item_idx).GetName(), partnerItem.count);

            AppendCurrency(sb, currencies.coin, app.GetConsumeItemName((int)BF_Enum.eConsumeItem.Coin));
            AppendCurrency(sb, currencies.coral, app.GetConsumeItemName((int)BF_Enum.eConsumeItem.Coral));
            AppendCurrency(sb, currencies.pearl, app.GetConsumeItemName((int)BF_Enum.eConsumeItem.Pearl));
            AppendCurrency(sb, currencies.hook, app.GetConsumeItemName((int)BF_Enum.eConsumeItem.Hook));

            foreach (var gift in gifts)
            {
                // An item_type of 0 means a currency, named through GetConsumeItemName with
                // item_idx. A partner item type is looked up in the partner item table, and any
                // other type in the Item table.
                string name = gift.item_type == 0 ? app.GetConsumeItemName(gift.item_idx)
                    : ResourceHelper.IsPartnerItemFromType(gift.item_type) ? TableData.Instance.GetPartnerItem(gift.item_idx).GetName()
                    : TableData.Instance.GetItem(gift.item_idx).GetName();
                sb.AppendFormat("{0} x{1}\n", name, gift.item_count);
            }

            textReward.text = sb.ToString();
        }

        private static void AppendCurrency(StringBuilder sb, int amount, string name)
        {
            // Amounts of zero or less add no line. For example, coin 0 and pearl 5 give only "5
            // <pearl name>". Here the amount comes before the name, unlike the "name xN" item
            // lines.
            if (0 < amount) sb.AppendFormat("{0} {1}\n", amount, name);
        }

        public void OnBtnClose()
        {
            BF_Sound.Instance.PlayUiButtonSound();
            FlowNavigationHelper.Pop(this);
        }
    }
}
