/*
 * Shows the pooled list of partner cheer icons and applies the one the player picks. A tap on an
 * icon calls SetCheerBuff. Reselecting the active cheer only replays its animation and voice. A
 * new cheer is sent to the server, and on success the animation and voice play, the icon's
 * callback runs, the list is rebuilt from fresh data and the buff list is told to refresh. The
 * info button swaps this view for the detail popup, and closing returns the partner model to its
 * idle loop and restores the main-screen interactions.
 */
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PartnerCheerViewController : BaseFrame.ViewController
{
    #region UnityEditor variables
    [SerializeField] Button _closeBtn;
    [SerializeField] Button _InfoBtn;
    [SerializeField] RectTransform _cheerContent;
    [SerializeField] SpawnPool _cheerPool;
    [SerializeField] GameObject _cheerItem;
    [SerializeField] GameObject _newMark;
    #endregion

    #region Member variables
    private PartnerViewModel _partnerVm;
    private PartnerCheerDesc[] _cheerDescArray;
    /// <summary>
    /// Callback from the icon that started the pending change; it runs once on success and is then
    /// cleared.
    /// </summary>
    private Action _previousSelectObjCallback;
    /// <summary>
    /// Id of the active cheer. Each rebuild takes it from the Selected entry, and it is also set
    /// before a change request.
    /// </summary>
    private int _currentCheerId;
    #endregion

    #region BaseFrame API
    void Awake()
    {
        _closeBtn.onClick.AddListener(ButtonClose);
        _InfoBtn.onClick.AddListener(ButtonPopupCheerInfo);
    }

    public override void Show(Parameters parameters)
    {
        base.Show(parameters);

        Init();
    }
    #endregion
    #region CS Functions
    private void Init()
    {
        // Switches the partner model to the look_start animation while the list is open.
        MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage { AniValue = BaseFrame.BF_Enum.eNpcAniValue.look_start });

        _partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();

        SetCheerIconList();
    }

    

    private void SetCheerIconList()
    {
        CheerItemDeSpawnPool();
        //장착 가능한 리스트 갱신
        _cheerDescArray = _partnerVm.GetPartnerCheerData();

        foreach (var partnerTableInfo in _cheerDescArray)
        {
            var item = _cheerPool.Spawn(_cheerItem, _cheerContent);

            item.gameObject.SetActive(true);
            item.transform.SetLocalPositionZ(0);

            var obj = item.GetComponent<PartnerCheerItemViewController>();

            obj.SetInfo(partnerTableInfo.CheerId, partnerTableInfo.CheerLv, partnerTableInfo.Selected, partnerTableInfo.Unlocked);

            // If no entry is Selected, _currentCheerId keeps its previous value.
            if (partnerTableInfo.Selected)
            {
                _currentCheerId = partnerTableInfo.CheerId;
            }
        }

        // The new mark shows when the view model reports a cheer that can be upgraded.
        _newMark.SetActive(_partnerVm.IsItCheerUpgradeable());
    }

    #endregion

    #region Button Callback Function

    public void SetCheerBuff(int currentCheerId, Action selectAciveCallback)
    {
        //먼저 해당 버프가 있다면 그냥 보여주기만 한다.
        if (_currentCheerId == currentCheerId)
        {
            PlayAnimationAndSound(_currentCheerId);
            return;
        }

        _previousSelectObjCallback = null;
        _previousSelectObjCallback = selectAciveCallback;

        //그런게 아니라면 서버 리스폰스가 도달후 액티베이션 오브젝트가 바뀌게끔 설정함.
        _currentCheerId = currentCheerId;

        // The coroutine reads the target id from _currentCheerId, so the id is stored before the
        // request starts.
        StartCoroutine(RecieveResultCheerBuff());
    }

    IEnumerator RecieveResultCheerBuff()
    {
        DorteTor.Service.WaitForResponse waitFor = _partnerVm.RequestChangeCheer(_currentCheerId);

        yield return waitFor;

        if (waitFor.IsSuccess())
        {
            PlayAnimationAndSound(_currentCheerId);

            // The list is rebuilt after the callback, so the Selected flags and _currentCheerId
            // come from server-confirmed data.
            _previousSelectObjCallback.CallSafe();
            _previousSelectObjCallback = null;
            SetCheerIconList();

            // 왼쪽메뉴 갱신
            MessageBroker.Default.Publish(new AllBuffListViewController.ChangePartnerBuff());
        }
    }

    /// <summary>
    /// Plays the cheer's animation and voice line. The animation name comes from the cheer's
    /// level-1 table row; if parsing it into eNpcAniValue throws, cheer_fighting stays as the
    /// default.
    /// </summary>
    private void PlayAnimationAndSound(int cheerId)
    {
        var cheerTbl = tb_PartnerCheer.Manager.GetItem(cheerId, 1);

        BF_Enum.eNpcAniValue anidIndexValue = BF_Enum.eNpcAniValue.cheer_fighting;

        try
        {
            anidIndexValue = (BF_Enum.eNpcAniValue)System.Enum.Parse(typeof(BF_Enum.eNpcAniValue), cheerTbl.CheerAnimation);
        }
        catch (Exception)
        {
            //사실 에러 나지 않겠지만 혹시 몰라서 에러시 기본 클립 하나 호출
        }

        MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage { AniValue = anidIndexValue });

        // Each cheer animation except airkiss has a voice key that takes the partner index.
        // Airkiss and any other value play no voice.
        switch (anidIndexValue)
        {
            case BaseFrame.BF_Enum.eNpcAniValue.cheer_fighting:
                string VC_Fighting = "VC_Fighting_{0}";
                PlayPartnerPartsChangeSound(VC_Fighting);
                break;
            case BaseFrame.BF_Enum.eNpcAniValue.cheer_handheart:
                string VC_Handheart = "VC_Handheart_{0}";
                PlayPartnerPartsChangeSound(VC_Handheart);
                break;
            case BaseFrame.BF_Enum.eNpcAniValue.cheer_heartgun:
                string VC_Heartgun = "VC_Heartgun_{0}";
                PlayPartnerPartsChangeSound(VC_Heartgun);
                break;
            case BaseFrame.BF_Enum.eNpcAniValue.cheer_dance:
                string VC_Dance = "VC_Dance_{0}";
                PlayPartnerPartsChangeSound(VC_Dance);
                break;
            case BaseFrame.BF_Enum.eNpcAniValue.cheer_airkiss:
                break;
        }
    }

    /// <summary>
    /// Formats the key with the selected partner's index and parses it into eSound, so a member of
    /// that name must exist. For example, VC_Dance_{0} with index 3 becomes VC_Dance_3.
    /// </summary>
    private void PlayPartnerPartsChangeSound(string partsName)
    {
        int paratnerIndex = GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex;

        string fileName = string.Format(partsName, paratnerIndex);

        BF_Enum.eSound fileEnum = (BF_Enum.eSound)Enum.Parse(typeof(BF_Enum.eSound), fileName);

        BF_Singleton<BF_Sound>.Instance.PlayEffect(fileEnum);
    }

    /// <summary>
    /// Children are copied out before despawning because each Despawn moves a child under the pool,
    /// which changes the indices.
    /// </summary>
    private void CheerItemDeSpawnPool()
    {
        var list = new List<Transform>(_cheerContent.childCount);

        for (int i = 0; i < _cheerContent.childCount; i++)
        {
            list.Add(_cheerContent.GetChild(i));
        }

        foreach (var item in list)
        {
            _cheerPool.Despawn(item, _cheerPool.transform);
        }
    }

    /// <summary>
    /// Pops this view and pushes the detail popup; the detail popup's close pushes this list back.
    /// </summary>
    public void ButtonPopupCheerInfo()
    {
        FlowNavigationHelper.Pop(this);
        FlowNavigationHelper.PushPopup<PartnerCheerInfoViewController>(ePopupUi.Popup_PartnerCheerInfo);
    }
        
    /// <summary>
    /// Puts the partner back on stand_basic_loop and publishes which main-screen interactions to
    /// re-enable, every flag but the partner option, before popping.
    /// </summary>
    public void ButtonClose()
    {
        MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage { AniValue = BaseFrame.BF_Enum.eNpcAniValue.stand_basic_loop });

        MessageBroker.Default.Publish(new ActivePartnerMainInteraction()
        {
            isPartnerClick = true,
            isMainmenu = true,
            isPartnerbowl = true,
            isPartnerOtion = false,
            isPullView = true,
            isInfo = true
        });

        FlowNavigationHelper.Pop(this);
    }

    public override void OnBackKey()
    {
        ButtonClose();
    }

    #endregion
}
