/*
 * Renders one stage row in the partner fishing popup and reports clicks back to the popup. Setup
 * fills the row from a stage description and a count, and keeps the notice badge in step with the
 * stage's Notice stream. A click on the select button hides the badge and publishes a
 * ChangeStageMessage on the global MessageBroker, which PartnerFishingViewController receives to
 * move the focus and rebuild its fishing list. Focus is stored only as the active state of
 * SelectObject, which Selected reads back.
 */
using BaseFrame;
using DorteTor.Data;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
  public class PartnerFishingStageListItem : MonoBehaviour
  {
    [SerializeField]
    private InspectorProperties _inspector = null;

    /// <summary>
    /// Null until Setup runs, so StageRecord and the click handler both need Setup to have been
    /// called first.
    /// </summary>
    private PartnerFishingStageDesc _stageDesc = null;

    public tb_Stage StageRecord => _stageDesc.Stage;

    /// <summary>
    /// The controller finds the focused row through this, so focus lives in the UI object and not
    /// in a separate flag.
    /// </summary>
    public bool Selected => _inspector.SelectObject.activeSelf;

    private void Start()
    {
      _inspector.Select.onClick.AddListener(() =>
      {
        // The badge is hidden as soon as the row is clicked, before the stage's Notice stream
        // sends a new value.
        _inspector.Notice.SetActive(false);
        MessageBroker.Default.Publish(new PartnerFishingViewController.ChangeStageMessage()
        {
          Stage = _stageDesc.Stage,
          ListItem = this
        });
      });
    }

    /// <summary>
    /// Called by the controller each time the row is spawned from its pool, with the number of
    /// fights currently running on the stage. Focus is reset here, so the caller must set focus
    /// after Setup.
    /// </summary>
    public void Setup(PartnerFishingStageDesc stageDesc, int fightingCount)
    {
      _stageDesc = stageDesc;

      _inspector.FishingCount.text = fightingCount.ToString();
      _inspector.Name.text = _stageDesc.Stage.GetName();
      _inspector.Thumbnail.spriteName = ResourceHelper.GetMapSmallName(_stageDesc.Stage.Index);
      _inspector.SelectObject.SetActive(false);
      _inspector.TierLocked.Setup(_stageDesc.Stage.TierMatch, ListUnitTierLocked.OwnerType.Stage);
      _inspector.TierLocked.UnlockCommand.BindTo(_inspector.Select);

      // Dispose runs before Add so that a reused row does not keep a subscription from an earlier
      // Setup next to the new one.
      DisposableManager.Dispose(this);
      DisposableManager.Add(this, stageDesc.Notice.Subscribe(UpdateNotice));
    }

    public void SetFocus(bool isSelect)
    {
      _inspector.SelectObject.SetActive(isSelect);
    }

    public void UpdateFishingCount(int count)
    {
      _inspector.FishingCount.text = count.ToString();
    }

    public void UpdateNotice(bool active)
    {
      _inspector.Notice.SetActive(active);
    }

    [System.Serializable]
    private class InspectorProperties
    {
      public Text Name = null;
      public Text FishingCount = null;
      public AtlasImage Thumbnail = null;
      public GameObject SelectObject = null;
      public Button Select = null;
      public ListUnitTierLocked TierLocked = null;
      public GameObject Notice = null;
    }
  }
}
