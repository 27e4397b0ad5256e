/*
 * Builds the text of the receive-all summary popup from one server response. SetData walks items,
 * partner items, currencies, experience and supply boxes in that order and appends one "name
 * xcount" or "count name" line per entry to a StringBuilder. AddReceiveCount keeps a running count
 * and raises isMaxViewCount once MAX_RECEIVE_VIEW_COUNT lines are reached; after that no lines are
 * appended, and a trailing "..." marks that more entries were counted than shown. Stackable items
 * and supply boxes are first summed per table index in dicRewardStackItem, so each index shows
 * once.
 */
using System.Collections.Generic;
using System.Text;
using BaseFrame;
using DorteTor;
using Service = DorteTor.Service;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;
using TableEnum;

public class MailReceiveAllMessageViewController : MonoBehaviour
{
    // refs
    [SerializeField] Color _itemColor;
    [SerializeField] Text _messageText;

    // vars
    bool isMaxViewCount = false;
    int receiveCount = 0;
    /// <summary>
    /// Display cap: with 4, at most four reward lines are appended.
    /// </summary>
    int MAX_RECEIVE_VIEW_COUNT = 4;
    /// <summary>
    /// Sums counts per table index, first for stackable items and then for supply boxes, with a
    /// clear in between.
    /// </summary>
    Dictionary<int, int> dicRewardStackItem = new Dictionary<int, int>();

    string itemName = string.Empty;

    public void SetData(Service.Param.Currency recv_currencies,
        List<Service.Param.Item> items, List<Service.Param.PartnerInven> partnerInvens, int exp,
        List<Service.Param.SupplyBox> supplyboxes)
    {
        // All per-call state resets here, so each call describes only its own response.
        dicRewardStackItem.Clear();
        receiveCount = 0;
        itemName = string.Empty;

        StringBuilder sb = new StringBuilder();

        //---------------------------------------------------------------------
        isMaxViewCount = false;

        if (items != null)
        {
            for (int i = 0; i < items.Count; ++i)
            {
                if (!isMaxViewCount)
                {
                    var data = TableData.Instance.GetItem(items[i].item_idx);
                    itemName = data.GetName();

                    // Non-stackable items get one line per entry, so two entries of A x1 show as
                    // two lines. Stackable items are summed and listed after the non-stackable
                    // ones, so B x2 and B x3 show as one "B x5".
                    if (BF_Singleton<BF_DataManager>.Instance.itemData.IsStackItem(data.ItemType))
                    {
                        if (dicRewardStackItem.ContainsKey(data.Index))
                        {
                            dicRewardStackItem[data.Index] += items[i].count;
                        }
                        else
                        {
                            dicRewardStackItem.Add(data.Index, items[i].count);
                        }
                    }
                    else
                    {
                        sb.AppendFormat("{0} x{1}\n", itemName, items[i].count);
                        AddReceiveCount();
                    }
                }
            }

            // Once the cap is hit, entries skipped here are not counted either, so they never lead
            // to "...".
            foreach (int itemIndex in dicRewardStackItem.Keys)
            {
                if (!isMaxViewCount)
                {
                    var tableItem = TableData.Instance.GetItem(itemIndex);
                    itemName = tableItem.GetName();

                    sb.AppendFormat("{0} x{1}\n", itemName, dicRewardStackItem[itemIndex]);
                    AddReceiveCount();
                }
            }

            // Cleared so the supply box sums below start from zero.
            dicRewardStackItem.Clear();
        }

        //---------------------------------------------------------------------
        if (partnerInvens != null)
        {
            for (int i = 0; i < partnerInvens.Count; ++i)
            {
                if (!isMaxViewCount)
                {
                    var tableItem = TableData.Instance.GetPartnerItem(partnerInvens[i].item_idx);
                    itemName = tableItem.GetName();
                    sb.AppendFormat("{0} x{1}\n", itemName, partnerInvens[i].count);
                }

                // Counted even after the cap, unlike items, so partner entries past the cap can
                // trigger "...".
                AddReceiveCount();
            }
        }

        //---------------------------------------------------------------------

        if (recv_currencies != null)
        {
            // Each currency adds a line only when its amount is positive, in the order coin,
            // coral, pearl, hook, named by the consume item looked up with the paired index.
            if (0 < recv_currencies.coin)
            {
                if (!isMaxViewCount)
                {
                    itemName = BF_App.Instance.GetConsumeItemName(6101);
                    sb.AppendFormat("{0} {1}\n", recv_currencies.coin, itemName);
                }
                AddReceiveCount();
            }

            //---------------------------------------------------------------------
            if (0 < recv_currencies.coral)
            {
                if (!isMaxViewCount)
                {
                    itemName = BF_App.Instance.GetConsumeItemName(6201);
                    sb.AppendFormat("{0} {1}\n", recv_currencies.coral, itemName);
                }
                AddReceiveCount();
            }

            //---------------------------------------------------------------------

            if (0 < recv_currencies.pearl)
            {
                if (!isMaxViewCount)
                {
                    itemName = BF_App.Instance.GetConsumeItemName(6301);
                    sb.AppendFormat("{0} {1}\n", recv_currencies.pearl, itemName);
                }
                AddReceiveCount();
            }

            //---------------------------------------------------------------------

            if (0 < recv_currencies.hook)
            {
                if (!isMaxViewCount)
                {
                    itemName = BF_App.Instance.GetConsumeItemName(6001);
                    sb.AppendFormat("{0} {1}\n", recv_currencies.hook, itemName);
                }
                AddReceiveCount();
            }
        }

        //---------------------------------------------------------------------

        if (0 < exp)
        {
            // Experience follows the same pattern and keeps counting past the cap.
            if (!isMaxViewCount)
            {
                itemName = BF_App.Instance.GetConsumeItemName(6601);
                sb.AppendFormat("{0} {1}\n", exp, itemName);
            }
            AddReceiveCount();
        }

        //---------------------------------------------------------------------

        if (supplyboxes != null)
        {
            for (int i = 0; i < supplyboxes.Count; ++i)
            {
                if (!isMaxViewCount)
                {
                    // Supply boxes are summed per index whether or not the item is stackable; two
                    // boxes of one index with counts 1 and 2 show as "x3".
                    var data = TableData.Instance.GetItem(supplyboxes[i].item_idx);
                    itemName = data.GetName();

                    if (dicRewardStackItem.ContainsKey(data.Index))
                    {
                        dicRewardStackItem[data.Index] += supplyboxes[i].count;
                    }
                    else
                    {
                        dicRewardStackItem.Add(data.Index, supplyboxes[i].count);
                    }
                }
            }

            foreach (int itemIndex in dicRewardStackItem.Keys)
            {
                if (!isMaxViewCount)
                {
                    var tableItem = TableData.Instance.GetItem(itemIndex);
                    itemName = tableItem.GetName();

                    sb.AppendFormat("{0} x{1}\n", itemName, dicRewardStackItem[itemIndex]);
                    AddReceiveCount();
                }
            }
        }
        //---------------------------------------------------------------------

        if (MAX_RECEIVE_VIEW_COUNT < receiveCount)
        {
            // For example, 3 non-stackable items and 2 currencies: the first coin makes the count
            // 4 and sets the cap, coral makes it 5, and since 5 > 4 the popup shows four lines
            // plus "...".
            sb.AppendFormat("...\n");
        }

        //---------------------------------------------------------------------

        string message = BF_Localization.Instance.GetText("Popup_MailBox_ItemGet_Text", eTextCategory.Popup);
        // The reward lines are wrapped in a rich-text tag using _itemColor, followed by the
        // localized closing message.
        _messageText.text = string.Format("<color={0}>{1}</color>\n{2}", _itemColor.ToRGBHex(), sb.ToString(), message);
    }

    void AddReceiveCount()
    {
        // The count goes up before the check, so the line that makes the count 4 has already been
        // appended when the cap is set.
        receiveCount++;
        if (isMaxViewCount)
        {
            return;
        }

        if (MAX_RECEIVE_VIEW_COUNT <= receiveCount)
        {
            isMaxViewCount = true;
        }
    }

    // 애니메이션 이벤트에서 호출함.
    public void CallFromAniEvent()
    {
    }
}
