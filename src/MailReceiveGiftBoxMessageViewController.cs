/*
 * Shows a popup for an item received from a gift box and hides it again on close. Awake starts it
 * invisible and non-interactive. Open fills in the sender, amount and item name, then scales the
 * panel from 0.7 to 1 while fading it in over 0.2 seconds. OnClickClose plays the reverse.
 */
using DG.Tweening;
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MailReceiveGiftBoxMessageViewController : MonoBehaviour
{
    // refs
    [SerializeField] CanvasGroup _canvasGroup;
    [SerializeField] RectTransform _popupPanel;

    [SerializeField] Color _senderColor;
    [SerializeField] Text _messageText;

    [SerializeField] Text _itemNameText;
    [SerializeField] Text _itemAmountText;
    [SerializeField] RawImage _itemThumbnailImage;

    [SerializeField] Button _closeButton;

    void Awake()
    {
        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;
        _canvasGroup.alpha = 0.0f;

        _closeButton.onClick.AddListener(OnClickClose);
    }

    public void Open(BaseFrame.MailDataInfo _mailDataInfo)
    {
        tb_ItemEx tableItem = TableData.Instance.GetItem(_mailDataInfo.itemIndex);
        // 메세지
        _messageText.text = string.Format("<color={0}>{1}</color>님의 선물상자에서 아이템을 획득하였습니다.", _senderColor.ToRGBHex(), _mailDataInfo.sender_name);

        // 수량
        _itemAmountText.text = string.Format("x{0}", _mailDataInfo.itemCount);

        // 아이템 이름
        _itemNameText.text = tableItem.GetName();

        // 기본 연출
        _popupPanel.localScale = new Vector3(0.7f, 0.7f, 1.0f);
        _popupPanel.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.2f);
        // Input is enabled only after the fade-in completes, so the close button cannot be hit
        // mid-animation.
        _canvasGroup.DOFade(1.0f, 0.2f).OnComplete(() =>
        {
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        });
    }

    void OnClickClose()
    {
        // Input is blocked at once, before the fade-out starts, so clicks during the closing tween
        // reach nothing.
        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;
        _popupPanel.DOScale(new Vector3(0.7f, 0.7f, 1.0f), 0.2f);
        _canvasGroup.DOFade(0.0f, 0.2f);
    }
}
