/*
 * Notification popup with two uses that share one message text. Show fills an unlock message from
 * the popup_type, title, body and close parameters. SetData lists received rewards, applies them
 * to the player, inventory, partner and supply-box view models, and shows a level-up popup when
 * the level rose. Both wrap the main part in a color tag built from _itemColor. The did_ok
 * callback taken in Show runs once when the popup is hidden, and an animation event switches the
 * animator to its loop state.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorteTor.Data;
using DorteTor.Service.Param;
using DorteTor;
using BaseFrame;

public class Popup_MissionRewardReceiveNotify : PopupViewController
{
    [SerializeField]
    private Image _iconGift;
    [SerializeField]
    private Image _iconUnlock;
    [SerializeField]
    private Color _itemColor;
    [SerializeField]
    private Text _messageText;
    [SerializeField]
    private Animator ani;


    private string itemName;
    private Action m_didOk;
    /// <summary>
    /// Reused across SetData calls and emptied at the start of each. The UnlockTier branch in Show
    /// builds its own local builder instead.
    /// </summary>
    StringBuilder sb = new StringBuilder();


    public override bool IsCloseableAsBackKey()
    {
        // The back key never closes this popup; OnBtnOk pops it.
        return false;
    }

    public override void Show(BaseFrame.Parameters parameters)
    {
        base.Show(parameters);

        // Show defaults to the unlock icon; SetData swaps to the gift icon.
        _iconGift.gameObject.SetActive(false);
        _iconUnlock.gameObject.SetActive(true);

        string popupType = parameters.GetValueOrDefault<string>("popup_type", string.Empty);
        string messageText = parameters.GetValueOrDefault<string>("body", string.Empty);

        // For title T, body B and close C this gives a colored T, a blank line and B, followed by
        // a blank line and then C. Any popup_type other than the two handled here leaves the text
        // unchanged.
        if (string.Equals(popupType, "UnlockTier"))
        {
            string title = parameters.GetValueOrDefault<string>("title", string.Empty);
            string close = parameters.GetValueOrDefault<string>("close", string.Empty);

            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(title))
            {
                sb.AppendLine(title + "\n");
            }
            if (!string.IsNullOrEmpty(messageText))
            {
                sb.AppendLine(messageText);
            }

            _messageText.text = string.Format("<color={0}>{1}</color>\n{2}", _itemColor.ToRGBHex(), sb, close);
        }
        else if (string.Equals(popupType, "UnlockContents"))
        {
            _messageText.text = messageText;
        }

        m_didOk = parameters.GetValueOrDefault<Action>("did_ok", null);

    }

    public void SetData(Player recv_player, Currency recv_currencies, List<Item> items, List<PartnerInven> partnerInvens, List<Gift> gifts, int exp, List<SupplyBox> supplyBoxes)
    {
        _iconGift.gameObject.SetActive(true);
        _iconUnlock.gameObject.SetActive(false);

        // The level is read before and after UpdatePlayer so that a rise can trigger the level-up
        // popup at the end.
        int nowLevel = BF_Singleton<BF_DataManager>.Instance.playerData.PlayerLevel.Value;



        var playerViewModel = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
        playerViewModel.UpdatePlayer(recv_player);

        int afterLevel = BF_Singleton<BF_DataManager>.Instance.playerData.PlayerLevel.Value;

        itemName = string.Empty;
        // Empties the shared builder so lines from an earlier call do not carry over.
        sb.Remove(0, sb.Length);
        sb.Length = 0;

        // Each list is skipped when null. Each entry is added to its view model and listed as
        // "name xcount", for example "Name x3" for a count of 3.
        if (null != items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                GameIoc.InventoryViewModel.AddItem(items[i]);

                tb_Item tbItem = TableData.Instance.GetItem(items[i].item_idx);
                itemName = tbItem.GetName();

                sb.AppendFormat("{0} x{1}\n", itemName, items[i].count);
            }
        }

        if (null != partnerInvens)
        {
            for (int i = 0; i < partnerInvens.Count; i++)
            {
                GameIoc.PartnerViewModel.AddItem(partnerInvens[i]);

                tb_PartnerItemEx tbPartnerItem = TableData.Instance.GetPartnerItem(partnerInvens[i].item_idx);
                itemName = tbPartnerItem.GetName();

                sb.AppendFormat("{0} x{1}\n", itemName, partnerInvens[i].count);
            }
        }

        // Only positive currency amounts are listed, each as "amount name" with the name looked up
        // by a fixed consume-item id. For example, 500 coins adds a line starting with 500.
        if (null != recv_currencies)
        {
            if (0 < recv_currencies.coin)
            {
                itemName = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetConsumeItemName(6101);
                sb.AppendFormat("{0} {1}\n", recv_currencies.coin, itemName);
            }

            if (0 < recv_currencies.coral)
            {
                itemName = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetConsumeItemName(6201);
                sb.AppendFormat("{0} {1}\n", recv_currencies.coral, itemName);
            }

            if (0 < recv_currencies.pearl)
            {
                itemName = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetConsumeItemName(6301);
                sb.AppendFormat("{0} {1}\n", recv_currencies.pearl, itemName);
            }

            if (0 < recv_currencies.hook)
            {
                itemName = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetConsumeItemName(6001);
                sb.AppendFormat("{0} {1}\n", recv_currencies.hook, itemName);
            }

        }

        // Experience is listed the same way as currencies, and only when positive.
        if (0 < exp)
        {
            itemName = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetConsumeItemName(6601);
            sb.AppendFormat("{0} {1}\n", exp, itemName);
        }

        if (null != supplyBoxes)
        {
            for (int i = 0; i < supplyBoxes.Count; i++)
            {
                GameIoc.ViewModel.GetInstance<SupplyBoxViewModel>().AddSupplyBox(supplyBoxes[i], true);

                tb_Item tbItem = TableData.Instance.GetItem(supplyBoxes[i].item_idx);
                itemName = tbItem.GetName();

                sb.AppendFormat("{0} x{1}\n", itemName, supplyBoxes[i].count);
            }
        }

        // Runs even when no supply boxes were received.
        GameIoc.ViewModel.GetInstance<SupplyBoxViewModel>().CheckSupplyBoxNotification();

        string message = BF_Singleton<BF_Localization>.Instance.GetText("Popup_MailBox_ItemGet_Text", eTextCategory.Popup);
        // The listed rewards go inside the colored span, followed by the localized item-get text
        // on a new line.
        _messageText.text = string.Format("<color={0}>{1}</color>\n{2}", _itemColor.ToRGBHex(), sb, message);

        // The old level is passed on, and the popup is shown only when the level actually rose.
        if (nowLevel < afterLevel)
        {
            BF_PopupManager.PopupPlayerLevelUp(nowLevel, null);
        }
    }

    public void OnBtnOk()
    {
        FlowNavigationHelper.Pop(this);
    }

    public override void Hide()
    {
        // Called once on hide and then cleared, so a later hide does not repeat it.
        m_didOk.CallSafe();
        m_didOk = null;

        base.Hide();
    }

    public void CallFromAniEvent()
    {
        // Called from an animation event to switch the animator to the pop_reward_loop state.
        ani.Play("pop_reward_loop");
    }
}
