/*
 * Slide-out list of slots for the selected fish tank. DictionaryToList rebuilds it with one slot
 * per fish, each also added to the tank's school controller. Empty slots follow, up to the tank's
 * capacity, and an add-slot entry comes last unless the tank is at its slot limit. Slot objects
 * are named "slot" plus their position, which GetSelectedListUnit matches against SelectedIndex,
 * and each unit's Index points back into _listItem. OnChangeToggle slides the panel and rotates
 * the arrow, and Show closes the panel without animation.
 */
using System.Collections.Generic;
using BaseFrame;
using DG.Tweening;
using DorteTor.Data;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	public partial class FishTank_FishListViewController : ViewController
	{
		[SerializeField]
		private RectTransform _moveTransform;
		[SerializeField]
		private Button _slideButton;
		[SerializeField]
		private Image _arrowImage;

		/// <summary>
		/// Template that slot copies are made from. It is deactivated in Start, and ClearListChild
		/// leaves it in place.
		/// </summary>
		[SerializeField]
		private GameObject _listUnitPrefab;

		[SerializeField]
		private ScrollRect _scrollRect;
		[SerializeField]
		private RectTransform _content;

		/// <summary>
		/// -1 means no slot is selected; Show resets it to -1.
		/// </summary>
		public int SelectedIndex { get; set; }

		private const float ROTATE_DURATION	= 0.3f;
		private const float SLIDE_DURATION	= 0.4f;
		
		/// <summary>
		/// Starts true so that the first Show closes the panel instantly.
		/// </summary>
		private bool _isOpened = true;

		/// <summary>
		/// One entry per slot in display order, including the empty and add-slot entries.
		/// </summary>
		private List<HaveFishInfo> _listItem;
		private FishTankViewModel _fishTankViewModel;

		private void Start()
		{
			_listUnitPrefab.SetActive(false);

			_slideButton.onClick.AddListener(() =>
			{
				OnChangeToggle();
			});
		}

		public override void Show(Parameters parameters)
		{
			_fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
			SelectedIndex = -1;
			if (_isOpened)
			{
				OnChangeToggle(false);
			}
		}

		private void OnChangeToggle(bool isSmooth = true)
		{
			_isOpened = !_isOpened;
			if (_isOpened)
			{
				BF_Sound.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Slide_Open);
			}
			else
			{
				BF_Sound.Instance.PlayEffect(BF_Enum.eSound.FX_BT_Slide_Close);
			}

			// When closed, the arrow is turned 180 degrees and the panel moves right by its own
			// width, so a width of 400 gives x 400. When open, both go back to 0.
			var angle = _isOpened ? new Vector3(0f, 0f, 0f) : new Vector3(0f, 0f, 180f);
			var width = _moveTransform.sizeDelta.x;
			var x = _isOpened ? 0 : width;
			var rotateDuration = ROTATE_DURATION;
			var moveDuration = SLIDE_DURATION;
			
			if (!isSmooth)
			{
				// Near-zero durations make a non-smooth toggle finish almost at once while still
				// using the same tween path.
				rotateDuration = moveDuration = 0.001f;
			}
			
			// Appended tweens run one after another: the arrow rotates, then the panel slides.
			var sequence = DOTween.Sequence();
			sequence.Append(_arrowImage.rectTransform.DOLocalRotate(angle, rotateDuration));
			sequence.Append(_moveTransform.DOAnchorPosX(x, moveDuration));
			sequence.Play();

			if (_isOpened == false)
			{
				// Closing clears the selected slot and broadcasts CloseMessage.
				DeselectFishSlot();
				MessageBroker.Default.Publish(new FishTank_FishListViewController.CloseMessage());
			}
		}

		public void CloseToggle()
		{
			if(_isOpened == false)
				return;
			OnChangeToggle();
		}

		public void ClearListChild()
		{
			foreach (Transform child in _content.transform)
			{
				if (_listUnitPrefab != child.gameObject)
				{
					Destroy(child.gameObject);
				}
			}
		}

		public void DeselectFishSlot()
		{
			foreach (Transform child in _content.transform)
			{
				var unit = child.gameObject.GetComponent<FishTankSlotListUnit>();
				// Only the first selected unit is cleared, then the loop stops.
				if (unit.IsSelected)
				{
					unit.SetSelectedIcon(false);
					_listItem[unit.Index].isSelectedFishTankSlot = false;
					break;
				}
			}
		}

		public void EnterFishTank()
		{
			// Resets the scroll content to its starting position.
			_content.anchoredPosition3D = Vector3.zero;
		}

		public FishTankSlotListUnit GetSelectedListUnit()
		{
			foreach (Transform child in _content.transform)
			{
				// Matches the name given to each slot in SetListObj.
				if( child.gameObject.name.Equals("slot" + SelectedIndex))
				{
					return child.GetComponent<FishTankSlotListUnit>();
				}
			}
			return null;
		}

		public HaveFishInfo GetFishInfo(int index)
		{
			return _listItem[index];
		}

		public void DictionaryToList(FishTank_FishTankListViewController fishTankListVc)
		{
			ClearListChild();
			var slotIndex = 0;
			_listItem = _fishTankViewModel.GetFishListForFishTank(fishTankListVc.SelectedFishTankInfo.index);
			
			// Clears the school's fish before re-adding one per listed fish, each keyed by its
			// list position.
			fishTankListVc.SchoolController.FHAllRemoveFish();
			for (var i = 0; i < _listItem.Count; ++i)
			{
				var scale = TableData.Instance.GetFishScale(_listItem[i].size, false);
				Vector3 scaleV = new Vector3(scale, scale, scale);
				fishTankListVc.SchoolController.FHAddFish(i, _listItem[i].fishIndex, scaleV, false);
				SetListObj(_listItem[i], slotIndex);
				slotIndex++;
			}

			var fishCount = _listItem.Count;
			var fishTankSlotCount = _fishTankViewModel.GetFishTankSlotCount(fishTankListVc.SelectedFishTankInfo);
			// Fills the remaining capacity; for example, 3 fish in a 5-slot tank adds slots 3 and
			// 4. With no spare capacity the loop does not run.
			for (var i = 0; i < fishTankSlotCount - fishCount; ++i)
			{
				var fishInfo = new HaveFishInfo(0,0,0);
			    fishInfo.fishTankSlotType = eFishTankSlotType.Empty;
				_listItem.Add(fishInfo);
				SetListObj(fishInfo , slotIndex);
				slotIndex++;
			}

			// Below the slot limit, an AddSlot entry is appended after all the others, such as
			// slot 5 in the example above.
			if (!_fishTankViewModel.IsMaxFishTankSlotCount(fishTankListVc.SelectedFishTankInfo))
			{
				var fishInfo = new HaveFishInfo(0,0,0);
			    fishInfo.fishTankSlotType = eFishTankSlotType.AddSlot;
				_listItem.Add(fishInfo);
				SetListObj(fishInfo, slotIndex);
			}
		}

		public void SetListObj(HaveFishInfo fishInfo, int slotIndex)
		{			
			GameObject go = IBaseUi.CreateChild(_content.gameObject, _listUnitPrefab);
			// The template is inactive, so each copy has to be switched on.
			go.SetActive(true);
			go.name = "slot" + slotIndex;
			var unit = go.GetComponent<FishTankSlotListUnit>();
			unit.Init(fishInfo, slotIndex);
		}
	}
}
