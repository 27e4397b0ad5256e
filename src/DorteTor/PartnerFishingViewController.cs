/*
 * Runs the partner fishing popup: a list of stage rows and, for the selected stage, a list of
 * fishing entries, both built from prefab pools. Show reads an optional "did_ok" callback, which
 * Hide invokes, then Setup fills the counters, builds the stage rows, focuses the first one and
 * builds that stage's fishing list. The rows talk back through MessageBroker messages (stage
 * change, finished fishing, casting, refresh), and each message rebuilds or patches the lists. The
 * shop buttons load shop data in a coroutine, push the shop page only if the request succeeds, and
 * close this popup straight away.
 */
using BaseFrame;
using DG.Tweening;
using DorteTor.Data;
using DorteTor.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
  public partial class PartnerFishingViewController : PopupViewController
  {
    [SerializeField]
    private UIBind _uiBind = null;    

    private SimplePrefabPool _stagePool = null;
    private SimplePrefabPool _fishingPool = null;

    private List<PartnerFishingStageListItem> _stageList = null;
    private List<PartnerFishingFishingListItem> _fishingList = null;

    private int _selectedStageIndex = 0;

    private Action m_didOk = null;
    
    private PartnerFishingViewModel _partnerFishingVm = null;

    private void Awake()
    {
      // The template objects are hidden right after this. Pooled copies are switched on one by one
      // in AddStageList and AddFishing.
      _stagePool = new SimplePrefabPool(_uiBind.StageItem.transform.parent, _uiBind.StageItem, 4);
      _fishingPool = new SimplePrefabPool(_uiBind.FishingGrid.transform.parent, _uiBind.FishingItem, 4);

      _stageList = new List<PartnerFishingStageListItem>();
      _fishingList = new List<PartnerFishingFishingListItem>();

      _stageList.Clear();
      _fishingList.Clear();

      _uiBind.StageItem.SetActive(false);
      _uiBind.FishingItem.SetActive(false);

      _uiBind.BlindClose.onClick.AddListener(OnClickClose);
      _uiBind.Close.onClick.AddListener(OnClickClose);
      _uiBind.BuyNeedle.onClick.AddListener(() =>
      {
        BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tok);

        var param = FlowNavigationHelper.SpawnParam();
        param["shop_type"] = ShopType.Currency;
        param["tab_type"] = eCurrencyShopListType.Hook;

        StartCoroutine(RequestShopInfo(param));

        OnClickClose();
      });
      _uiBind.BuyPartnerRod.onClick.AddListener(() =>
      {
        BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tok);
        var param = FlowNavigationHelper.SpawnParam();
        param["shop_type"] = ShopType.PartnerItem;

        StartCoroutine(RequestShopInfo(param));

        OnClickClose();
      });
      _uiBind.BuyDirectTicket.onClick.AddListener(() =>
      {
        BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Tok);
        var param = FlowNavigationHelper.SpawnParam();
        param["shop_type"] = ShopType.Item;
        
        StartCoroutine(RequestShopInfo(param));
        
        OnClickClose();
      });
      _uiBind.AllCasting.onClick.AddListener(OnClickAllCasting);

      // These subscriptions are tied to this component, so they end when the popup is destroyed.
      MessageBroker.Default.Receive<ChangeStageMessage>().Subscribe(ChangeStage).AddTo(this);
      MessageBroker.Default.Receive<FinishFishingMessage>().Subscribe(DeleteFishing).AddTo(this);

      MessageBroker.Default.Receive<CastingMessage>().Subscribe(_ =>
      {
        MakeTempFishingListItem();
      }).AddTo(this);
      MessageBroker.Default.Receive<RefreshMessage>().Subscribe(_ =>
      {
        UpdateInformation();
      }).AddTo(this);
      
      // Cached once here. The fishing methods below all read stage and fight data through this
      // instance.
      _partnerFishingVm = GameIoc.ViewModel.GetInstance<PartnerFishingViewModel>();      
    }

    /// <summary>
    /// Pushes the shop page only when the request succeeds. On failure nothing opens, even though
    /// the popup has already been closed.
    /// </summary>
    private IEnumerator RequestShopInfo(Parameters param)
    {
      var waitFor = GameIoc.ViewModel.GetInstance<ShopViewModel>().RequestShopInfo();
      yield return waitFor;
      
      if(waitFor.IsSuccess())
      {
        FlowNavigationHelper.PushPage(ePageUi.Shop_Ui, param);
      }
    }

    public override void Show(Parameters parameters)
    {
      base.Show(parameters);

      m_didOk = parameters.GetValueOrDefault<Action>("did_ok", null, true);

      BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckContentsTutorial(8);

      Setup();
    }

    public override void Hide()
    {
      base.Hide();

      m_didOk.CallSafe();
    }

    private void OnClickClose()
    {
      BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
      FlowNavigationHelper.Pop(this);
    }

    private void OnClickAllCasting()
    {
    }

    private void Setup()
    {
      _uiBind.Decription.text = BF_Singleton<BF_Localization>.Instance.GetText("PartnerFishing_Description", eTextCategory.PartnerFishing);

      UpdateInformation();
      // The order matters: SetFirstStageList focuses row 0, and RefreshFishingCount, which
      // SetFishingList reaches through AddFishing, needs a focused row. Both this line and the
      // next expect at least one stage.
      SetFirstStageList();
      SetFishingList(_stageList[0].StageRecord.Index);
    }

    private void UpdateInformation()
    {
      var vm = GameIoc.InventoryViewModel;
      var directTicketCount = vm.GetItemCount(BF_Define.PARTNER_FISHING_INSTANT_COMPLETION_ITEM_INDEX, eCategoryType.Usable);

      _uiBind.NeedleCount.text = GameIoc.PlayerViewModel.GetHook().ToString();
      _uiBind.DirectTicketCount.text = directTicketCount.ToString();
      
      var rodCount = vm.GetItemCount(BF_Define.PARTNER_ROD_ITEM_INDEX, eCategoryType.PartnerFishing);
      var usedRodCount = _partnerFishingVm.GetUsedRodAmount();
      // Shows free rods over owned rods. For example, 5 rods with 2 in use gives "3/5".
      _uiBind.PartnerRodCount.text = $"{rodCount - usedRodCount}/{rodCount}";
    }

    /// <summary>
    /// Rebuilds the fishing list from scratch. Each running fight becomes an entry in the Fighting
    /// state, using the partner record taken from the fight's biting info. One Casting entry for
    /// the currently selected partner is then appended at the end.
    /// </summary>
    private void SetFishingList(int stageIndex)
    {
      _selectedStageIndex = stageIndex;

      _fishingPool.ForceDespawnAll();
      _fishingList.Clear();

      var fishingStage = _partnerFishingVm.GetFishingStage(stageIndex);
      var fightingList = _partnerFishingVm.GetFightingList(stageIndex);

      foreach (var fighting in fightingList)
      {
        var partner = tb_Partner.Manager.GetItemByIndex(fighting.BitingInfo.partner_idx);

        AddFishing(fighting, fishingStage, partner, PartnerFishingFightingState.Fighting);
      }

      MakeTempFishingListItem();
    }

    /// <summary>
    /// Adds an entry with no fight description in the Casting state. It runs both at the end of
    /// each rebuild and on every CastingMessage.
    /// </summary>
    private void MakeTempFishingListItem()
    {
      var fishingStage = _partnerFishingVm.GetFishingStage(_selectedStageIndex);
      var partner = GameIoc.PartnerViewModel.GetSelectedPartner().Item;      

      AddFishing(null, fishingStage, partner, PartnerFishingFightingState.Casting);
    }

    /// <summary>
    /// Every add refreshes the focused stage row's counter. Because of that, a stage row must
    /// already be selected when this runs.
    /// </summary>
    private void AddFishing(PartnerFishingFightingDesc fightingDesc, PartnerFishingStageDesc fishingDesc, tb_Partner partnerRecord, PartnerFishingFightingState state)
    {
      var obj = _fishingPool.Spawn(_uiBind.FishingGrid.transform);
      obj.SetActive(true);

      var item = obj.GetComponent<PartnerFishingFishingListItem>();
      item.Setup(fightingDesc, fishingDesc, partnerRecord, state);

      _fishingList.Add(item);

      RefreshFishingCount();
    }

    /// <summary>
    /// Rod counts are refreshed as well, since a finished fishing changes how many rods are in use.
    /// </summary>
    private void DeleteFishing(FinishFishingMessage msg)
    {
      _fishingList.Remove(msg.ListItem);
      _fishingPool.Despawn(msg.ListItem.gameObject);

      RefreshFishingCount();
      UpdateInformation();
    }

    private void SetFirstStageList()
    {
      _stagePool.ForceDespawnAll();
      _stageList.Clear();

      var list = _partnerFishingVm.GetFishingStages();

      list.ForEach(x =>
      {
        var count = _partnerFishingVm.GetFightingCount(x.Stage.Index);

        AddStageList(x, count);
      });

      // Only the first row is focused. Setup then builds the fishing list for that same stage.
      _stageList[0].SetFocus(true);
    }

    private void AddStageList(PartnerFishingStageDesc stageDesc, int count)
    {
      var obj = _stagePool.Spawn(_uiBind.StageGrid.transform);
      obj.SetActive(true);

      var item = obj.GetComponent<PartnerFishingStageListItem>();
      item.Setup(stageDesc, count);

      _stageList.Add(item);
    }

    /// <summary>
    /// Focus is moved before the list is rebuilt, so the counter updates during the rebuild land on
    /// the new row and not on the old one.
    /// </summary>
    private void ChangeStage(ChangeStageMessage msg)
    {
      _stageList.ForEach(x => x.SetFocus(false));
      msg.ListItem.SetFocus(true);
      SetFishingList(msg.Stage.Index);
    }

    /// <summary>
    /// Counts only Fighting and Result entries, so the trailing Casting entry is left out. For
    /// example, two fights plus the casting slot show "2".
    /// </summary>
    private void RefreshFishingCount()
    {
      var item = _stageList.Find(x => x.Selected == true);

      item.UpdateFishingCount(_fishingList.Count(x => x.GetState() == PartnerFishingFightingState.Fighting ||
                                                      x.GetState() == PartnerFishingFightingState.Result));
    }

    /// <summary>
    /// Published by PartnerFishingStageListItem when its row is clicked. ListItem is the row that
    /// receives focus.
    /// </summary>
    public struct ChangeStageMessage
    {
      public tb_Stage Stage;
      public PartnerFishingStageListItem ListItem;
    }

    /// <summary>
    /// Handled by DeleteFishing, which removes this entry and returns it to the pool.
    /// </summary>
    public struct FinishFishingMessage
    {
      public PartnerFishingFishingListItem ListItem;
    }

    [System.Serializable]
    private class UIBind
    {
      public Text Decription = null;
      public Text PartnerRodCount = null;
      public Text DirectTicketCount = null;
      public Text NeedleCount = null;
      public Button BuyNeedle = null;
      public Button BuyPartnerRod = null;
      public Button BuyDirectTicket = null;
      public Button AllCasting = null;
      public Button BlindClose = null;
      public Button Close = null;
      public GameObject StageGrid = null;
      public GameObject StageItem = null;
      public GameObject FishingGrid = null;
      public GameObject FishingItem = null;
    }
  }
}
