/*
 * Spawns pooled toast messages for mail receipts and slides each one across and then away.
 * PushMessage shows a single received mail and PushAllMessage shows the receive-all summary. Both
 * fill the spawned view and hand it to PlayMessageAnimation, which returns the instance to the
 * pool when its sequence ends. OpenGiftBoxMessage forwards to the gift box popup.
 */
using BaseFrame;
using DG.Tweening;
using Service = DorteTor.Service;
using DorteTor;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MailReceiveMessageSystem : MonoBehaviour
{
    [SerializeField] MailReceiveGiftBoxMessageViewController _receiveGiftBoxMessageVc;
    [SerializeField] Transform _messagePrefab;
    [SerializeField] Transform _allMessagePrefab;
    [SerializeField] SpawnPool _pool;

    void Start()
    {
        // The templates are hidden so only spawned copies are seen.
        _messagePrefab.gameObject.SetActive(false);
        _allMessagePrefab.gameObject.SetActive(false);
    }

    public void OpenGiftBoxMessage(BaseFrame.MailDataInfo _mailDataInfo)
    {
        _receiveGiftBoxMessageVc.Open(_mailDataInfo);
    }

    public void PushMessage(BaseFrame.MailDataInfo _mailDataInfo)
    {
        var msgObj = _pool.Spawn(_messagePrefab);
        msgObj.transform.localPosition = Vector3.zero;
        var vc = msgObj.GetComponent<MailReceiveMessageViewController>();
        vc.SetData(_mailDataInfo);

        PlayMessageAnimation(msgObj);
    }

    public void PushAllMessage(Service.Param.Currency recv_currencies,
        List<Service.Param.Item> items, List<Service.Param.PartnerInven> partnerInvens, int exp,
        List<Service.Param.SupplyBox> supplyboxes)
    {
        var msgObj = _pool.Spawn(_allMessagePrefab);
        var vc = msgObj.GetComponent<MailReceiveAllMessageViewController>();
        msgObj.transform.localPosition = Vector3.zero;
        vc.SetData(recv_currencies, items, partnerInvens, exp, supplyboxes);

        PlayMessageAnimation(msgObj);
    }

    void PlayMessageAnimation(Transform messageInstance)
    {
        var rt = messageInstance.rectTransform();
        // Starts shifted left of its anchor by its own width.
        rt.anchoredPosition = new Vector2(-rt.sizeDelta.x, rt.anchoredPosition.y);

        var seq = DOTween.Sequence();
        // Timeline: a 0.2 s slide in, a 1.5 s pause, then a 0.2 s slide right by its width, about
        // 1.9 s in total.
        seq.Append(rt.DOLocalMoveX(0.0f, 0.2f));
        seq.Append
        (
            rt.DOLocalMoveX(rt.sizeDelta.x, 0.2f).SetDelay(1.5f).OnComplete(() =>
            {
            // Despawning waits for the exit tween to complete, so each toast returns to the pool
            // only after it has moved away.
            _pool.Despawn(messageInstance);
            })
        );
        seq.Play();
    }
}
