/*
 * Shows a partner's passive, active and auto skills as three scroll lists, filled with item views
 * spawned from one shared pool. Show fetches the partner view model and skill description once in
 * Init and builds all three lists. OnForeground rebuilds them from that cached description when
 * this view returns to the front. Each list builder despawns its container's old children first,
 * so repeated builds never stack items. Close, blind and back-key input all end in ButtonClose,
 * which restores the partner's animation and main interactions before popping the view.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using DG.Tweening;
using DorteTor;
using PathologicalGames;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    [Serializable]
    public class TextButton
    {
        public Text Label;
        public Button Button;
    }

    [Serializable]
    public class ImageButton
    {
        public AtlasImage Image;
        public Button Button;
    }
}


public class PartnerSkillViewController : BaseFrame.ViewController
{
    #region Unity inspectors

    [SerializeField] private Button _closeBtn;
    [SerializeField] Text _descriptionText;
    [SerializeField] private Button _blindBtn;

    [Header("ClonePrefeb")]
    [SerializeField] GameObject _passiveSkillPrefeb;
    [SerializeField] GameObject _activeAndAutoSkillPrefeb;
    /// <summary>
    /// One pool serves both prefabs and all three containers, and despawned items are parked under
    /// the pool's own transform.
    /// </summary>
    [SerializeField] SpawnPool _skillPool;

    [Header("PassiveSkill")]
    [SerializeField] RectTransform _passiveScrollContent;

    [Header("ActiveSkill")]
    [SerializeField] Button _activeBtn;
    [SerializeField] RectTransform _activeScrollContent;
    [SerializeField] AtlasImage      _activeImg;
    [SerializeField] Text            _activeNameText;
    [SerializeField] Text            _activeSkillLvText;
    [SerializeField] GameObject      _activeNewMark;

    [Header("AutoSkill")]
    [SerializeField] Button _autoBtn;
    [SerializeField] RectTransform _autoScrollContent;
    [SerializeField] AtlasImage _autoImg;
    [SerializeField] Text _autoNameText;
    [SerializeField] GameObject _autoSkillLvObj;
    [SerializeField] GameObject _autoSkillcondLvObj;
    [SerializeField] GameObject _autoSkillLockObj;
    [SerializeField] GameObject _autoNewMark;
    #endregion

    PartnerViewModel        _partnerVm;
    /// <summary>
    /// Set once per Show in Init; OnForeground reuses it rather than fetching it again.
    /// </summary>
    PartnerSkillDesc _skillDec;

    Vector2 _passiveDefaultContent;

    /// <summary>
    /// Listeners are added here, not in Show, because AddListener does not dedupe, and each Show
    /// would otherwise add another call per click.
    /// </summary>
    void Awake()
    {
        _closeBtn.onClick.AddListener(ButtonClose);
        _activeBtn.onClick.AddListener(ButtonActive);
        _autoBtn.onClick.AddListener(ButtonAuto);

        //새로고침으로 인한 가리키던 뷰로 보여질 수 있는 현상 방지
        _passiveDefaultContent = _passiveScrollContent.anchoredPosition;

        _blindBtn.onClick.AddListener(ButtonBlind);
    }

    public override void Show(Parameters parameters)
    {
        base.Show(parameters);
        Init();
    }

    /// <summary>
    /// Rebuilds with the cached description, so only the view model's level and notification checks
    /// are read fresh.
    /// </summary>
    public override void OnForeground(string closedEntityName)
    {
        base.OnForeground(closedEntityName);
        SetPassiveSkillList();
        SetActiveSkillList();
        SetAutoSkillList();
    }

    private void Init()
    {
        // Switches the 3D partner to its look pose; ButtonClose switches it back to
        // stand_basic_loop.
        MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage
        {
            AniValue = BF_Enum.eNpcAniValue.look_loop
        });

        _partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();

        // Restores the scroll offset captured in Awake before any scrolling happened.
        _passiveScrollContent.anchoredPosition = _passiveDefaultContent;

        _skillDec = _partnerVm.GetPartnerSkill();

        SetPassiveSkillList();
        SetActiveSkillList();
        SetAutoSkillList();
    }

    private void SetPassiveSkillList()
    {
        PassiveSkillDeSpawnPool();

        // The despawn above still runs when the list is empty, so stale items from an earlier
        // build are removed before this return.
        if (_skillDec.Passive.Length <= 0)
        {
            return;
        }

        for (int i = 0; i < _skillDec.Passive.Length; i++)
        {
            // A pooled instance is forced active and its local Z is zeroed so it sits flat in the
            // UI plane whatever state it was reused from.
            Transform temp = _skillPool.Spawn(_passiveSkillPrefeb, _passiveScrollContent);
            temp.gameObject.SetActive(true);
            temp.SetLocalPositionZ(0);

            var passiveItem = temp.GetComponent<PartnerSkillPassiveItemViewController>();
            passiveItem.SetInfo(_skillDec.Passive[i], i, _partnerVm.SelectedPartnerLevel.Value, true);
        }
    }

    private void SetActiveSkillList()
    {
        ActiveSkillDeSpawnPool();
        _activeImg.spriteName = ResourceHelper.GetPartnerActiveSkillName(_skillDec.Active.Item.SkillId);
        _activeSkillLvText.text = "Lv " + _skillDec.Active.Level;
        _activeNewMark.SetActive(_partnerVm.IsActiveSkillNotifications());

        // No empty check is needed here; zero buffs simply spawns nothing.
        for (int i = 0; i < _skillDec.Active.Buffs.Length; i++)
        {
            Transform temp = _skillPool.Spawn(_activeAndAutoSkillPrefeb, _activeScrollContent);
            temp.gameObject.SetActive(true);
            temp.SetLocalPositionZ(0);

            var activeItem = temp.GetComponent<PartnerSkillItemViewController>();
            // The item gets the whole description plus its index and looks up its own buff from
            // those.
            activeItem.SetInfo(BF_Enum.ePartnerSkillType.ActiveSkill, _skillDec, i, true);
        }
    }

    private void SetAutoSkillList()
    {
        AutoDeSpawnPool();
        _autoImg.spriteName = ResourceHelper.GetPartnerAutoSkillName(_skillDec.Auto.SkillId);

        // Level 0 means the auto skill is not learned yet, so the required partner level is shown
        // instead. For example, Level 0 with Item.PartnerLevel 20 shows "Lv 20" in the condition
        // object.
        if (_skillDec.Auto.Level == 0)
        {
            _autoSkillLvObj.SetActive(false);
            _autoSkillcondLvObj.SetActive(true);
            _autoSkillcondLvObj.GetComponentInChildren<Text>().text = "Lv " + _skillDec.Auto.Item.PartnerLevel;
        }
        else
        {
            _autoSkillLvObj.SetActive(true);
            _autoSkillcondLvObj.SetActive(false);
            _autoSkillLvObj.GetComponentInChildren<Text>().text = "Lv " + _skillDec.Auto.Level;
        }

        // The lock follows Unlocked alone and is independent of the level branch above.
        _autoSkillLockObj.SetActive(!_skillDec.Auto.Unlocked);
        _autoNewMark.SetActive(_partnerVm.IsAutoSkillNotifications());
        for (int i = 0; i < _skillDec.Auto.Buffs.Length; i++)
        {
            Transform temp = _skillPool.Spawn(_activeAndAutoSkillPrefeb, _autoScrollContent);
            temp.gameObject.SetActive(true);
            temp.SetLocalPositionZ(0);

            var autoItem = temp.GetComponent<PartnerSkillItemViewController>();
            autoItem.SetInfo(BF_Enum.ePartnerSkillType.AutoSkill, _skillDec, i, true);
        }
    }

    private void PassiveSkillDeSpawnPool()
    {
        // Children are copied out first because Despawn reparents them to the pool. That shrinks
        // childCount and shifts indices mid-loop: with three children, despawning by index would
        // remove child 0, then hit the former child 2 at index 1, and skip the former child 1.
        List<Transform> clearList = new List<Transform>(_passiveScrollContent.childCount);
        for (int i = 0; i < _passiveScrollContent.childCount; ++i)
        {
            clearList.Add(_passiveScrollContent.GetChild(i));
        }

        foreach (var client in clearList)
        {
            _skillPool.Despawn(client, _skillPool.transform);
        }
    }

    /// <summary>
    /// Same copy-then-despawn pattern as the passive list, for the same reason.
    /// </summary>
    private void ActiveSkillDeSpawnPool()
    {
        List<Transform> clearList = new List<Transform>(_activeScrollContent.childCount);
        for (int i = 0; i < _activeScrollContent.childCount; ++i)
        {
            clearList.Add(_activeScrollContent.GetChild(i));
        }

        foreach (var client in clearList)
        {
            _skillPool.Despawn(client, _skillPool.transform);
        }
    }

    /// <summary>
    /// Same copy-then-despawn pattern, applied to the auto container.
    /// </summary>
    private void AutoDeSpawnPool()
    {
        List<Transform> clearList = new List<Transform>(_autoScrollContent.childCount);
        for (int i = 0; i < _autoScrollContent.childCount; ++i)
        {
            clearList.Add(_autoScrollContent.GetChild(i));
        }

        foreach (var client in clearList)
        {
            _skillPool.Despawn(client, _skillPool.transform);
        }
    }

    /// <summary>
    /// Shared exit for the close button, the blind button and the back key.
    /// </summary>
    public void ButtonClose()
    {
        BF_Sound.Instance.PlayUiButtonSound();
        MessageBroker.Default.Publish(new Partner3DObjectViewController.ChangeAnimationMessage
        {
            AniValue = BF_Enum.eNpcAniValue.stand_basic_loop
        });

        // Re-enables the main partner screen's interactions; the option flag alone stays off.
        MessageBroker.Default.Publish(new ActivePartnerMainInteraction
        {
            isPartnerClick   = true,
            isMainmenu       = true,
            isPartnerbowl    = true,
            isPartnerOtion   = false,
            isPullView       = true,
            isInfo           = true,
        });

        // Popping comes last so both messages are published while this view is still on the stack.
        FlowNavigationHelper.Pop(this);
    }

    public void ButtonBlind()
    {
        ButtonClose();
    }

    public void ButtonActive()
    {
        // The detail popup reads which skill to show from the "skill_type" key.
        var param = FlowNavigationHelper.SpawnParam();
        param["skill_type"] = BF_Enum.ePartnerSkillType.ActiveSkill;
        FlowNavigationHelper.PushPopup(ePopupUi.Popup_PartnerSkillDetail, param);
    }

    public void ButtonAuto()
    {
        var param = FlowNavigationHelper.SpawnParam();
        param["skill_type"] = BF_Enum.ePartnerSkillType.AutoSkill;
        FlowNavigationHelper.PushPopup(ePopupUi.Popup_PartnerSkillDetail, param);
    }

    public override void OnBackKey()
    {
        ButtonClose();
    }
}
