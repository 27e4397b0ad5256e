/*
 * Fills the mail sheet with one pooled row per mail and handles receiving a single mail or all
 * mails through server requests. Initialize despawns the previous rows, orders the mails newest
 * first and spawns a row for each; every row reports clicks to OnClickReceive. A successful server
 * response updates the player, inventory and supply box view models, replaces the stored mail list
 * with the gifts the server returns, asks _mailVC to refresh, and shows a receive message through
 * _messageSystem. _itemTransList is the shared record of spawned rows, used for despawning and for
 * receive-all.
 */
using BaseFrame;
using DorteTor;
using Service = DorteTor.Service;
using PathologicalGames;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MailItemSheetViewController : TabSheetView
{
    // refs
    [SerializeField] MailViewController _mailVC;
    [SerializeField] RectTransform _contents;
    [SerializeField] GameObject _listItemPrefab;
    [SerializeField] GameObject _noItemObj;
    [SerializeField] Image _noticeImage;
    [SerializeField] SpawnPool _pool;
    [SerializeField] Button _receiveAllButton;
    [SerializeField] MailReceiveMessageSystem _messageSystem;

    // vars
    const int GiftBoxBeginIndex = 6401;
    const int GiftBoxEndIndex = 6499;
    /// <summary>
    /// Rows spawned by AddItem; it has to list every live row so Initialize can return them all to
    /// the pool.
    /// </summary>
    readonly List<Transform> _itemTransList = new List<Transform>();

    void Awake()
    {
        // The template is hidden so only spawned copies appear in the list.
        _listItemPrefab.SetActive(false);
        _receiveAllButton.onClick.AddListener(OnClickReceiveAll);
    }

    public void Initialize(BaseFrame.MailDataInfo[] mails)
    {
        // Rows go back to the pool before the rebuild, so calling Initialize again does not stack
        // duplicate rows.
        _itemTransList.ForEach(x => _pool.Despawn(x));
        _itemTransList.Clear();

        // A null or empty array shows the empty state and disables receive-all.
        if (mails == null || mails.Length == 0)
        {
            SetNoItem(true);
            return;
        }
        SetNoItem(false);

        // 내림차순으로 세팅
        var arr = mails.OrderByDescending(x => x.sendTime);
        foreach (var item in arr)
        {
            AddItem(item);
        }
    }

    void SetNoItem(bool active)
    {
        _noItemObj.SetActive(active);
        // The notice image and the empty-state object are always shown in opposite states.
        _noticeImage.gameObject.SetActive(!active);

        _receiveAllButton.interactable = !active;
    }


    void AddItem(BaseFrame.MailDataInfo _mailInfo)
    {
        var pooledObj = _pool.Spawn(_listItemPrefab, _contents);
        pooledObj.gameObject.SetActive(true);
        pooledObj.localPosition = Vector3.zero;
        // childCount - 1 is the new row's position as the last child of _contents; the same value
        // picks the row's background stripe.
        pooledObj.name = string.Format("Item ({0})", _contents.childCount - 1);

        _itemTransList.Add(pooledObj);

        var guide = pooledObj.GetComponent<MailItemScrollItemViewController>();
        guide.SetMailDataInfo(_contents.childCount - 1, _mailInfo, OnClickReceive);
    }

    // 아이템 받기
    void OnClickReceive(Transform targeTransform, BaseFrame.MailDataInfo _mailInfo)
    {
        // 서버 메일 리워드 수령
        if (BF_App.Instance.IsConnectServer())
        {
            // Runs only when connected to the server; otherwise the click does nothing. The
            // request carries only the mail's idx.
            var req = Service.GiftReceiveService.Spawn();
            var reqCtx = req.Context;
            reqCtx.gift_idx = _mailInfo.idx;
            // On success the view models are updated first, then the mail list is rebuilt from
            // res.gifts; nothing here handles a failed request.
            req.Request().OnSuccess(res =>
            {
                var playerVm = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
                playerVm.UpdatePlayer(res.player);

                var inventoryVm = GameIoc.ViewModel.GetInstance<InventoryViewModel>();
                inventoryVm.UpdateItems(res.recv_items);

                // recv_supply_box may be null, and then no supply boxes are added.
                if (res.recv_supply_box != null)
                {
                    for (int i = 0; i < res.recv_supply_box.Count; i++)
                    {
                        GameIoc.ViewModel.GetInstance<SupplyBoxViewModel>().AddSupplyBox(res.recv_supply_box[i]);
                    }
                }

                CallBackServerGiftReceiveInfo(targeTransform, _mailInfo, res.gifts);
            });
        }
    }

    // 아이템 모두 받기
    void OnClickReceiveAll()
    {
        // Clicks are ignored while this sheet's object is inactive.
        if (!gameObject.activeSelf)
        {
            return;
        }

        // Collects the mail bound to each live row, in list order.
        List<BaseFrame.MailDataInfo> mailDataInfoList = _itemTransList.Select(x => x.GetComponent<MailItemScrollItemViewController>().mailDataInfo).ToList();

        // When the first tab's toggle is on, mails with itemIndex 6001 are left out; otherwise
        // only those mails are kept.
        bool exceptGiftBox = _mailVC.TabViews[0].tab.isOn;
        if (exceptGiftBox)
        {
            mailDataInfoList = mailDataInfoList.FindAll(x => x.itemIndex != 6001);
        }
        else
        {
            mailDataInfoList = mailDataInfoList.FindAll(x => x.itemIndex == 6001);
        }

        // The filtered list only decides whether a request is sent, since the request carries no
        // mail ids; for example, if every row has itemIndex 6001 and the first tab is on, nothing
        // is sent.
        if (mailDataInfoList.Count == 0)
        {
            return;
        }

        // 서버 메일 리워드 모두 수령
        if (BF_App.Instance.IsConnectServer())
        {
            // The first tab uses the receive-all-items service; the other uses the hooks service,
            // whose handler passes null supply boxes.
            if (exceptGiftBox)
            {
                var req = Service.GiftReceiveAllItemsService.Spawn();
                req.Request().OnSuccess(res =>
                {
                    CallBackServerGiftReceiveAllInfo(res.player, res.recv_currencies, res.recv_items, res.recv_partner_invens,
                        res.recv_exp, res.recv_supply_box, res.gifts);
                });
            }
            else
            {
                var req = Service.GiftReceiveAllHooksService.Spawn();
                req.Request().OnSuccess(res =>
                {
                    CallBackServerGiftReceiveAllInfo(res.player, res.recv_currencies, res.recv_items, res.recv_partner_invens,
                        res.recv_exp, null, res.gifts);
                });
            }

        }
    }

    //선물상자 Index인지 체크
    bool IsGiftBoxIndex(int itemId)
    {
        // Both ends are inclusive: 6401 and 6499 return true, 6500 returns false.
        return GiftBoxBeginIndex <= itemId && itemId <= GiftBoxEndIndex;
    }

    public void OnActiveSheet()
    {
        // Re-syncs the empty state with the rows currently spawned.
        SetNoItem(_itemTransList.Count == 0);

        // 아이템 모두 받기 액션 등록
        _receiveAllButton.onClick.RemoveAllListeners();
        // Removing all listeners and then adding this one leaves the button with a single
        // OnClickReceiveAll handler, even though Awake added one already.
        _receiveAllButton.onClick.AddListener(OnClickReceiveAll);
    }


    //새롭게 받은 아이템 리스트 갱신.
    void CallBackServerGiftReceiveInfo(Transform targeTransform, BaseFrame.MailDataInfo _mailInfo, List<Service.Param.Gift> _gifts)
    {
        // Only forwards to the completion handler.
        OnCompleteServerResponseGiftReceive(targeTransform, _mailInfo, _gifts);
    }

    void OnCompleteServerResponseGiftReceive(Transform targeTransform, BaseFrame.MailDataInfo _mailInfo, List<Service.Param.Gift> _gifts)
    {
        // 양옆으로 들어오는 모션적용
        _messageSystem.PushMessage(_mailInfo);

        // 메일정보 갱신
        BF_Singleton<BF_DataManager>.Instance.mailData.ClearMailDataInfoList();
        // The server's gifts replace the stored list entirely, so _gifts has to hold every
        // remaining mail, not just the changes.
        for (int i = 0; i < _gifts.Count; i++)
        {
            BF_Singleton<BF_DataManager>.Instance.mailData.AddMailDataInfo(_gifts[i]);
        }

        // The refresh comes after the stored mail data is rebuilt, so it sees the new list.
        _mailVC.SetData();
    }


    /// <summary>
    /// Shared by both receive-all services; supplyboxes is null when the hooks service answers.
    /// </summary>
    void CallBackServerGiftReceiveAllInfo(Service.Param.Player player, Service.Param.Currency recv_currencies,
        List<Service.Param.Item> items, List<Service.Param.PartnerInven> partnerInvens, int exp,
        List<Service.Param.SupplyBox> supplyboxes, List<Service.Param.Gift> gifts)
    {
        var playerVm = GameIoc.ViewModel.GetInstance<PlayerViewModel>();
        playerVm.UpdatePlayer(player);

        var inventoryVm = GameIoc.ViewModel.GetInstance<InventoryViewModel>();
        inventoryVm.UpdateItems(items);

        if (supplyboxes != null)
        {
            for (int i = 0; i < supplyboxes.Count; i++)
            {
                GameIoc.ViewModel.GetInstance<SupplyBoxViewModel>().AddSupplyBox(supplyboxes[i]);
            }
        }
        // 메일정보 갱신
        BF_Singleton<BF_DataManager>.Instance.mailData.ClearMailDataInfoList();
        // Same replace-then-refresh order as single receive.
        for (int i = 0; i < gifts.Count; i++)
        {
            BF_Singleton<BF_DataManager>.Instance.mailData.AddMailDataInfo(gifts[i]);
        }
        _mailVC.SetData();

        // The summary message is shown last, after the view models and the mail list are updated.
        OnCompleteServerResponseGiftReceiveAll(recv_currencies, items, partnerInvens, exp, supplyboxes);
    }

    void OnCompleteServerResponseGiftReceiveAll(Service.Param.Currency recv_currencies,
        List<Service.Param.Item> items, List<Service.Param.PartnerInven> partnerInvens, int exp,
        List<Service.Param.SupplyBox> supplyboxes)
    {
        _messageSystem.PushAllMessage(recv_currencies, items, partnerInvens, exp, supplyboxes);
    }

}
