/*
 * Binds one mail to a pooled list row and keeps its expiry countdown live. SetMailDataInfo fills
 * the sender, message, item and background from the mail and the lookup tables, computes the
 * seconds left until expireTime, and wires the receive button to the callback the list supplies.
 * SetExpireTime turns remainTime into a localized label and disables the button once it reaches
 * zero. FixedUpdate lowers remainTime by one for each elapsed second and re-renders the label, so
 * the methods share remainTime and flowTime.
 */
using BaseFrame;
using System;
using DorteTor;
using DorteTor.Data;
using TableEnum;
using UnityEngine;
using UnityEngine.UI;

public class MailItemScrollItemViewController : MonoBehaviour
{
    // refs
    [Header("Bg")]
    [SerializeField] Image[] _bg;
    [Header("Sender")]
    [SerializeField] Text _senderNameText;
    [SerializeField] RawImage _senderThumbnailImage;
    [SerializeField] Text _sendDatetimeText;
    [SerializeField] Text _sendMessageText;
    [SerializeField] Text _expireDatetimeText;
    [Header("Item")]
    [SerializeField] AtlasImage _itemIconImage;
    [SerializeField] Text _itemNameText;
    [SerializeField] Text _itemAmountText;
    [SerializeField] Button _receiveButton;
    [SerializeField] RawImage _itemBg;

    // vars
    [HideInInspector] public BaseFrame.MailDataInfo mailDataInfo;
    /// <summary>
    /// Fixed-step seconds accumulated since the last countdown tick.
    /// </summary>
    float flowTime = 0.0f;
    /// <summary>
    /// Whole seconds until expiry; it can start at zero or below when the mail is already past
    /// expireTime.
    /// </summary>
    int remainTime;
    string strTimeFormat;

    /// <summary>
    /// _arrIndex only drives the background striping; for example row 3 gives 3 % 2 == 1, so _bg[1]
    /// shows. This call also installs the click listener, so it must run before the row can be
    /// used.
    /// </summary>
    public void SetMailDataInfo(int _arrIndex, BaseFrame.MailDataInfo _mailDataInfo, Action<Transform, BaseFrame.MailDataInfo> afterReceive)
    {
        mailDataInfo = _mailDataInfo;
        _bg[0].gameObject.SetActive(_arrIndex % 2 == 0);
        _bg[1].gameObject.SetActive(_arrIndex % 2 == 1);

        // 보낸 사람
        string senderName = string.Empty;
        // gb_type 0 takes the sender from the NPC entries by index, setting both a thumbnail and a
        // localized "MailBox_Npc_" name; any other value shows sender_name as sent and leaves the
        // thumbnail unchanged.
        if (mailDataInfo.gb_type == 0)
        {
            int senderIdx = mailDataInfo.sender_idx;
            // A sender_idx of 0 is shown as sender 1, so the icon and text keys never use 0.
            if (senderIdx == 0)
            {
                senderIdx = 1;
            }
            _senderThumbnailImage.texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIcon(BF_Enum.eIconType.MailSender, senderIdx);
            senderName = BF_Localization.Instance.GetText("MailBox_Npc_" + senderIdx, eTextCategory.MailBox);
        }
        else
        {
            senderName = mailDataInfo.sender_name;
        }
        _senderNameText.text = senderName;
        // 보낸 내용
        _sendMessageText.text = BF_Localization.Instance.GetText("MailBox_RewardInfo_" + mailDataInfo.titleCode, eTextCategory.MailBox);
        // 아이템 양
        _itemAmountText.text = string.Format("x{0}", mailDataInfo.itemCount);
        // 아이템 이름 세팅
        string itemName = string.Empty;
        int itemType = 0;
        // Consume items put the count first ("5 Name"), while table items use "Name x5".
        if(ItemData.IsPlayerConsumeItem(mailDataInfo.itemIndex))
        {
            itemType = 0;
            itemName = string.Format("{0} {1}", mailDataInfo.itemCount, BF_App.Instance.GetConsumeItemName(mailDataInfo.itemIndex));
        }
        else
        {
            tb_Item item = DorteTor.Data.TableData.Instance.GetItem(mailDataInfo.itemIndex);
            if (item != null)
            {
                itemType = item.ItemType;
                itemName = string.Format("{0} x{1}", item.GetName(), mailDataInfo.itemCount);
                _itemBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, item.Rarity);
            }

            // Checked after the item table, so if both tables know the index, the partner entry's
            // type, name and rarity background win.
            tb_PartnerItemEx partner = DorteTor.Data.TableData.Instance.GetPartnerItem(mailDataInfo.itemIndex);
            if (partner != null)
            {
                itemType = (int)partner.ItemType;
                itemName = string.Format("{0} x{1}", partner.GetName(), mailDataInfo.itemCount);
                _itemBg.texture = BF_App.Instance.GetTextureIcon(BF_Enum.eIconType.ItemRarity_Bg, partner.Rarity);
            }
        }
        _itemNameText.text = itemName;
        // itemType stays 0 and the name stays empty when neither table has the index.
        _itemIconImage.spriteName = ResourceHelper.ItemSpriteName(itemType, mailDataInfo.itemIndex);

        // 유통기한 설정
        DateTime nowTime = BF_Util.GetNowDateTime();
        DateTime expire = mailDataInfo.expireTime;
        // The cast truncates toward zero, so 59.9 seconds left gives 59; a past expiry gives zero
        // or less, which SetExpireTime shows as expired.
        remainTime = (int)(expire - nowTime).TotalSeconds;
        // Re-enabled on every bind because a reused pooled row may have been disabled by an
        // earlier expired mail.
        _receiveButton.interactable = true;
        SetExpireTime();

        // 아이템 받기 액션 등록
        _receiveButton.onClick.RemoveAllListeners();
        // The lambda reads the field at click time, not the argument, so the callback gets
        // whatever mail is bound then, together with this row's transform.
        _receiveButton.onClick.AddListener(() => { afterReceive.CallSafe(transform, this.mailDataInfo); });
    }

    // 유통기한 시간 셋팅
    void SetExpireTime()
    {
        string strSec = BF_Localization.Instance.GetText("MailBox_Time_Sec", eTextCategory.MailBox);
        string strMin = BF_Localization.Instance.GetText("MailBox_Time_Min", eTextCategory.MailBox);
        string strHourMin = BF_Localization.Instance.GetText("MailBox_Time_HourMin", eTextCategory.MailBox);
        string strDayHour = BF_Localization.Instance.GetText("MailBox_Time_DayHour", eTextCategory.MailBox);

        // From here on the receive button stays disabled until SetMailDataInfo binds another
        // mail.
        if (remainTime <= 0)
        {
            _receiveButton.interactable = false;
            strTimeFormat = BF_Localization.Instance.GetText("MailBox_Time_Expiry", eTextCategory.MailBox);
        }
        else if (remainTime < (int)(TIME_UNIT_VALUE.SECONDS_IN_A_MINUTE))
        {
            // Under one minute, the raw seconds fill the format's first placeholder.
            strTimeFormat = string.Format(strSec, remainTime);
        }
        else if (remainTime < (int)(TIME_UNIT_VALUE.SECONDS_IN_A_MINUTE) * (int)(TIME_UNIT_VALUE.MINUTE_IN_A_HOUR))
        {
            // Minutes are floored, so one minute and 59 seconds still shows one minute.
            strTimeFormat = string.Format(strMin, remainTime / (int)(TIME_UNIT_VALUE.SECONDS_IN_A_MINUTE));
        }
        else if (remainTime < (int)(TIME_UNIT_VALUE.SECONDS_IN_A_MINUTE) * (int)(TIME_UNIT_VALUE.MINUTE_IN_A_HOUR) * (int)(TIME_UNIT_VALUE.HOUR_IN_A_DAY))
        {
            // Shows whole hours and the leftover whole minutes; the remaining seconds are dropped.
            strTimeFormat = string.Format(strHourMin,
                remainTime / ((int)(TIME_UNIT_VALUE.SECONDS_IN_A_MINUTE) * (int)(TIME_UNIT_VALUE.MINUTE_IN_A_HOUR)),
                (remainTime % ((int)(TIME_UNIT_VALUE.SECONDS_IN_A_MINUTE) * (int)(TIME_UNIT_VALUE.MINUTE_IN_A_HOUR))) / (int)(TIME_UNIT_VALUE.SECONDS_IN_A_MINUTE));
        }
        else
        {
            // Shows whole days and the leftover whole hours; for example one day, five hours and
            // thirty minutes shows days 1 and hours 5.
            strTimeFormat = string.Format(strDayHour,
                remainTime / ((int)(TIME_UNIT_VALUE.SECONDS_IN_A_MINUTE) * (int)(TIME_UNIT_VALUE.MINUTE_IN_A_HOUR) * (int)(TIME_UNIT_VALUE.HOUR_IN_A_DAY)),
                (remainTime % ((int)(TIME_UNIT_VALUE.SECONDS_IN_A_MINUTE) * (int)(TIME_UNIT_VALUE.MINUTE_IN_A_HOUR) * (int)(TIME_UNIT_VALUE.HOUR_IN_A_DAY))) / ((int)(TIME_UNIT_VALUE.SECONDS_IN_A_MINUTE) * (int)(TIME_UNIT_VALUE.MINUTE_IN_A_HOUR)));
        }
        _expireDatetimeText.text = strTimeFormat;
    }

    /// <summary>
    /// The countdown runs only while remainTime is positive, so expired rows stop ticking and keep
    /// the expiry text.
    /// </summary>
    private void FixedUpdate()
    {
        // 유통기한 1초에 1씩 세팅
        if (remainTime > 0)
        {
            flowTime += Time.fixedDeltaTime;
            if (flowTime >= 1.0f)
            {
                // Resetting to zero instead of subtracting one second discards any fraction past
                // the second on each tick.
                flowTime = 0.0f;
                remainTime--;

                // When this tick brings remainTime to 0, the label switches to the expiry text and
                // the button is disabled.
                SetExpireTime();
            }
        }
    }
}
