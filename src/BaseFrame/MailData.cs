/*
 * Keeps the client's mail list, built one entry per server Gift by AddMailDataInfo, with send and
 * expiry times converted through BF_Util.GetDateTimeCheck. Entries can be removed by server idx or
 * by entry object. A separate count set from the server drives the new-mail notice, independent of
 * how many entries are held.
 */
using DorteTor;
using DorteTor.Service.Param;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BaseFrame
{
    public class MailData
    {
        /// <summary>
        /// The live list handed out by GetMailDataInfoList, so callers share it and can change it.
        /// </summary>
        List<MailDataInfo> mailDataInfoList;

        /// <summary>
        /// The last mail count given for the notice; only ExistMailDataForNoti reads it.
        /// </summary>
        private int mailCountFromServer = 0;

        public MailData()
        {
            mailDataInfoList = new List<MailDataInfo>();
        }

        public void AddMailDataInfo(Gift _gift)
        {
            MailDataInfo mailDataInfo = new MailDataInfo();

            mailDataInfo.idx = _gift.idx;
            mailDataInfo.gb_type = _gift.gb_type;
            mailDataInfo.sender_idx = _gift.sender_idx;
            mailDataInfo.sender_name = _gift.sender_name;
            mailDataInfo.sender_imgPath = _gift.sender_img;
            mailDataInfo.titleCode = _gift.title_code;
            mailDataInfo.itemType = _gift.item_type;
            mailDataInfo.itemIndex = _gift.item_idx;
            mailDataInfo.itemCount = _gift.item_count;
            mailDataInfo.sendTime = BF_Util.GetDateTimeCheck(_gift.recv_time);
            mailDataInfo.expireTime = BF_Util.GetDateTimeCheck(_gift.exp_time);

            mailDataInfoList.Add(mailDataInfo);
        }

        public void RemoveMailDataInfo(int _idx)
        {
            // Find returns the first entry with that idx, so at most one entry is removed; an
            // unknown idx does nothing.
            MailDataInfo removeTarget = mailDataInfoList.Find(x => x.idx == _idx);
            if (removeTarget != null)
            {
                mailDataInfoList.Remove(removeTarget);
            }
        }

        public void RemoveMailDataInfo(List<MailDataInfo> _mailDataInfoList)
        {
            for (int i = 0; i < _mailDataInfoList.Count; i++)
            {
                RemoveMailDataInfo(_mailDataInfoList[i]);
            }
        }

        public void RemoveMailDataInfo(MailDataInfo _mailDataInfo)
        {
            // MailDataInfo defines no equality of its own, so matching is by reference to the same
            // entry object.
            if (mailDataInfoList.Contains(_mailDataInfo))
            {
                mailDataInfoList.Remove(_mailDataInfo);
            }
        }

        public List<MailDataInfo> GetMailDataInfoList()
        {
            return this.mailDataInfoList;
        }

        public void ClearMailDataInfoList()
        {
            mailDataInfoList.Clear();
        }

        public int GetMailDataInfoListCount()
        {
            return mailDataInfoList.Count;
        }

        public void SetMailCountForNoti(int _mailCount)
        {
            mailCountFromServer = _mailCount;
        }

        public bool ExistMailDataForNoti()
        {
            // True for any positive count, even when the local list is empty.
            return (0 < mailCountFromServer);
        }
    }

    public class MailDataInfo
    {
        public int idx;
        public int gb_type;
        public int sender_idx;
        public string sender_name;
        public string sender_imgPath;
        public int titleCode;
        public int itemType;
        public int itemIndex;
        public int itemCount;
        public DateTime sendTime;
        public DateTime expireTime;
    }
}
