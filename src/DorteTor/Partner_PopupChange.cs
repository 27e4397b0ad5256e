/*
 * Shows a popup that pages through the partner profiles from PartnerViewModel, one at a time, with
 * buttons to step through them, select one or close. Show resets the page to the first profile and
 * calls Init. Init returns all pooled skill rows, fetches the profiles again, picks the one at
 * _profileIndex and then fills the info panel before the three skill lists. That order matters
 * because SetPartnerInfo sets _skillDesc, which the skill methods read. Selecting a partner runs a
 * coroutine that waits for the change request and, on success, switches the background music and
 * reloads from the first profile.
 */
using System.Collections;
using System.Collections.Generic;
using static BaseFrame.BF_Enum;
using BaseFrame;
using DorteTor.Service;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace DorteTor
{
	/// <summary>
	/// View controller for the partner change popup. Passive, active and auto skill rows all come
	/// from the one _skillPool and are returned to it before each refill.
	/// </summary>
	public class Partner_PopupChange : ViewController
	{
		[Header("PARTNER INFO")]
		[SerializeField]
		private RawImage _infoImg = null;
		[SerializeField]
		private Text _infoNameText = null;
		[SerializeField]
		private Text _infoLevelText = null;
		[SerializeField]
		private Text _infoNickNameText = null;
		[SerializeField]
		private GameObject _unLockNickObj = null;

		[SerializeField]
		private Text _infoAgeText = null;
		[SerializeField]
		private GameObject _unLockAgeObj = null;

		[SerializeField]
		private Text _infoSizeText = null;
		[SerializeField]
		private GameObject _unLockSizeObj = null;

		[SerializeField]
		private Text _infoJopText = null;
		[SerializeField]
		private GameObject _unLockJopObj = null;

		[Header("SKILL INFO")]
		[SerializeField]
		private AtlasImage _activeImg;
		[SerializeField]
		private Text _activeName = null;
		[SerializeField]
		private Text _activeLevel = null;

		[SerializeField]
		private AtlasImage _autoImg;
		[SerializeField]
		private Text _autoName = null;
		[SerializeField]
		private Text _autoLevel = null;
		[SerializeField]
		private GameObject _autoLockObj = null;
		[SerializeField]
		private GameObject _autoLvObj = null;
		[SerializeField]
		private GameObject _autoCondLvObj = null;

		[SerializeField]
		private SpawnPool _skillPool = null;
		[SerializeField]
		private GameObject _passivePrefeb = null;
		[SerializeField]
		private GameObject _activeOrAutoPrefeb = null;
		[SerializeField]
		private RectTransform _passiveScrollContent = null;
		[SerializeField]
		private RectTransform _activeScrollContent = null;
		[SerializeField]
		private RectTransform _autoScrollContent = null;

		[SerializeField]
		private GameObject _newMark = null;

		[Header("BUTTON")]
		[SerializeField]
		private Button _nextBtn = null;
		[SerializeField]
		private Button _previousBtn = null;
		[SerializeField]
		private Button _selectBtn = null;
		[SerializeField]
		private Button _closeBtn = null;
		[SerializeField]
		private Button _blindBtn = null;

		/// <summary>
		/// Fetched again on every Init instead of once in Awake.
		/// </summary>
		private PartnerViewModel _partnerVm;

		/// <summary>
		/// Fetched on each Init, so every page change shows the view model's latest data.
		/// </summary>
		private PartnerProfileDesc[] _partnerProfiles;
		private PartnerProfileDesc _selectedProfile;
		/// <summary>
		/// Copied from _selectedProfile in SetPartnerInfo and read by the three skill list methods,
		/// so it always matches the profile on screen.
		/// </summary>
		private PartnerSkillDesc _skillDesc;

		/// <summary>
		/// Index of the shown profile in _partnerProfiles. It is set to 0 on Show, on close and
		/// after a successful change.
		/// </summary>
		private int _profileIndex;

		/// <summary>
		/// Listeners are added once for the life of the component. Tapping the blind area closes
		/// the popup the same way the close button does.
		/// </summary>
		private void Awake()
		{
			_nextBtn.onClick.AddListener(ButtonNext);
			_previousBtn.onClick.AddListener(ButtonPrevious);
			_selectBtn.onClick.AddListener(ButtonSelectPartner);
			_closeBtn.onClick.AddListener(ButtonClose);
			_blindBtn.onClick.AddListener(ButtonBlind);
		}

		public override void Show(BaseFrame.Parameters parameters)
		{
			base.Show(parameters);
			_profileIndex = 0;

			Init();
		}

		private void Init()
		{
			// Returns the previous profile's skill rows to the pool before any new rows are
			// spawned.
			AllDespawn();

			_partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();

			_partnerProfiles = _partnerVm.GetPartnerProfile();
			_selectedProfile = _partnerProfiles[_profileIndex];

			SetPartnerInfo();
			SetPassiveSkillInfo();
			SetActiveSkillList();
			SetAutoSkillList();
		}

		/// <summary>
		/// Starts at 1. The int value is used as the info type key in the tb_PartnerInfo lookup.
		/// </summary>
		public enum PartnerInfoType
		{
			NicnameChange = 1,
			Age,
			Jop,
			BodySize
		}
		/// <summary>
		/// Returns the field text and whether it is unlocked. A field is unlocked when the row's
		/// PartnerLvCond is at most the given level. For example, with a condition of 5 and a level
		/// of 3 the result is an empty string and false. The nickname uses the profile's own text,
		/// while the other fields use the localized Partner_Info_Contents key built from the row's
		/// Index.
		/// </summary>
		private Tuple<string, bool> GetTextPartnerInfo(int level, PartnerInfoType infoType)
		{
			DorteTor.Data.tb_PartnerInfo partnerInfoData = DorteTor.Data.tb_PartnerInfo.Manager.GetPartnerInfoTypeData(_selectedProfile.PartnerIndex, (int)infoType);
			if (infoType == PartnerInfoType.NicnameChange)
			{
				bool isUnlocked = partnerInfoData.PartnerLvCond <= level ? true : false;
				string text = isUnlocked ? _selectedProfile.PartnerNickName : string.Empty;
				return new Tuple<string, bool>(text, isUnlocked);
			}
			else
			{
				bool isUnlocked = partnerInfoData.PartnerLvCond <= level ? true : false;
				string text = isUnlocked ? BF_Singleton<BF_Localization>.Instance.GetText(string.Format("Partner_Info_Contents_{0}", partnerInfoData.Index), eTextCategory.Partner) : string.Empty;
				return new Tuple<string, bool>(text, isUnlocked);
			}
		}

		private void SetPartnerInfo()
		{
			_skillDesc = _selectedProfile.Skill;

			// Partner Info Content
			_infoImg.texture = ResourceHelper.GetPartnerTexture(ePartnerTexture.PartnerSmall, _selectedProfile.PartnerIndex);
			_infoNameText.text = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("PartnerName_{0}", _selectedProfile.PartnerIndex), eTextCategory.Partner);
			_infoLevelText.text = "Lv " + _selectedProfile.PartnerLevel.ToString();
			
			// Each field shows its lock overlay exactly when it is not unlocked, and its text is
			// empty in that case.
			Tuple<string, bool> nicknameInfo = GetTextPartnerInfo(_selectedProfile.PartnerLevel, PartnerInfoType.NicnameChange);
			_infoNickNameText.text = nicknameInfo.Item1;
			_unLockNickObj.SetActive(nicknameInfo.Item2 == false ? true : false);

			Tuple<string, bool> ageInfo = GetTextPartnerInfo(_selectedProfile.PartnerLevel, PartnerInfoType.Age);
			_infoAgeText.text = ageInfo.Item1;
			_unLockAgeObj.SetActive(ageInfo.Item2 == false ? true : false);

			Tuple<string, bool> jopInfo = GetTextPartnerInfo(_selectedProfile.PartnerLevel, PartnerInfoType.Jop);
			_infoJopText.text = jopInfo.Item1;
			_unLockJopObj.SetActive(jopInfo.Item2 == false ? true : false);

			Tuple<string, bool> bodySizeInfo = GetTextPartnerInfo(_selectedProfile.PartnerLevel, PartnerInfoType.BodySize);
			_infoSizeText.text = bodySizeInfo.Item1;
			_unLockSizeObj.SetActive(bodySizeInfo.Item2 == false ? true : false);

			// Next/Pre/Select Button
			var profilesCount = _partnerProfiles.Length;
			// Next is disabled on the last profile. For example, with 3 profiles at index 2, 3
			// equals 2 + 1, so the button is disabled. The else branch may read index + 1 because
			// it only runs when a next profile exists.
			_nextBtn.interactable = !(profilesCount == _profileIndex + 1);
			if (!_nextBtn.interactable)
				_newMark.SetActive(false);
			else
				_newMark.SetActive(_partnerVm.CheckNextNewPartner(_partnerProfiles[_profileIndex + 1].PartnerIndex));

			_previousBtn.interactable = !(_profileIndex == 0);
			// A profile that is already selected cannot be selected again.
			_selectBtn.interactable = !_selectedProfile.Selected;
		}

		private void SetPassiveSkillInfo()
		{
			PassiveSkillDeSpawnPool();

			// Spawns one passive item per passive entry and passes it the entry's index and the
			// partner level.
			for (int i = 0; i < _skillDesc.Passive.Length; ++i)
			{
				var skill = _skillPool.Spawn(_passivePrefeb, _passiveScrollContent);
				skill.gameObject.SetActive(true);
				skill.SetLocalPositionZ(0);

				var skillVc = skill.GetComponent<PartnerSkillPassiveItemViewController>();
				skillVc.SetInfo(_skillDesc.Passive[i], i, _selectedProfile.PartnerLevel, false);
			}
		}

		private void SetActiveSkillList()
		{
			ActiveSkillDeSpawnPool();

			_activeImg.spriteName = ResourceHelper.GetPartnerActiveSkillName(_skillDesc.Active.Item.SkillId);
			_activeName.text = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("PartnerSkillName_{0}", _skillDesc.Active.Item.SkillId), eTextCategory.Partner);
			_activeLevel.text = "Lv " + _skillDesc.Active.Level;

			// Spawns one buff row per active buff. Each row gets the whole skill description plus
			// its buff index, not the buff itself.
			for (int i = 0; i < _skillDesc.Active.Buffs.Length; ++i)
			{
				var skill = _skillPool.Spawn(_activeOrAutoPrefeb, _activeScrollContent);
				skill.gameObject.SetActive(true);
				skill.SetLocalPositionZ(0);

				var skillVc = skill.GetComponent<PartnerSkillItemViewController>();
				skillVc.SetInfo(ePartnerSkillType.ActiveSkill, _skillDesc, i, false);
			}
		}

		private void SetAutoSkillList()
		{
			AutoDeSpawnPool();

			_autoImg.spriteName = ResourceHelper.GetPartnerAutoSkillName(_skillDesc.Auto.SkillId);
			_autoName.text = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("PartnerSkillName_{0}", _skillDesc.Auto.SkillId), eTextCategory.Partner);

			// An auto skill level of 0 shows the partner level it requires
			// (Auto.Item.PartnerLevel) instead of a current level.
			if (_skillDesc.Auto.Level == 0)
			{
				_autoLvObj.SetActive(false);
				_autoCondLvObj.SetActive(true);
				_autoCondLvObj.GetComponentInChildren<Text>().text = "Lv " + _skillDesc.Auto.Item.PartnerLevel;
			}
			else
			{
				_autoCondLvObj.SetActive(false);
				_autoLvObj.SetActive(true);
				_autoLvObj.GetComponentInChildren<Text>().text = "Lv " + _skillDesc.Auto.Level;
			}

			// The lock overlay follows Unlocked on its own, separately from the level branch
			// above.
			_autoLockObj.SetActive(!_skillDesc.Auto.Unlocked);

			for (int i = 0; i < _skillDesc.Auto.Buffs.Length; ++i)
			{
				var skill = _skillPool.Spawn(_activeOrAutoPrefeb, _autoScrollContent);
				skill.gameObject.SetActive(true);
				skill.SetLocalPositionZ(0);

				var skillVc = skill.GetComponent<PartnerSkillItemViewController>();
				skillVc.SetInfo(ePartnerSkillType.AutoSkill, _skillDesc, i, false);
			}
		}

		private void AllDespawn()
		{
			PassiveSkillDeSpawnPool();
			ActiveSkillDeSpawnPool();
			AutoDeSpawnPool();
		}

		private void PassiveSkillDeSpawnPool()
		{
			// Children are collected into a list first because despawning moves them under the
			// pool's transform. That would change childCount and the child indices during a direct
			// loop.
			var childs = new List<Transform>(_passiveScrollContent.childCount);
			for (int i = 0; i < _passiveScrollContent.childCount; ++i)
				childs.Add(_passiveScrollContent.GetChild(i));
			foreach (var trans in childs)
				_skillPool.Despawn(trans, _skillPool.transform);
		}

		private void ActiveSkillDeSpawnPool()
		{
			var childs = new List<Transform>(_activeScrollContent.childCount);
			for (int i = 0; i < _activeScrollContent.childCount; ++i)
				childs.Add(_activeScrollContent.GetChild(i));
			foreach (var trans in childs)
				_skillPool.Despawn(trans, _skillPool.transform);
		}

		private void AutoDeSpawnPool()
		{
			var childs = new List<Transform>(_autoScrollContent.childCount);
			for (int i = 0; i < _autoScrollContent.childCount; ++i)
				childs.Add(_autoScrollContent.GetChild(i));
			foreach (var trans in childs)
				_skillPool.Despawn(trans, _skillPool.transform);
		}

		/// <summary>
		/// Publishes a message that turns the partner main screen's interactions back on, resets
		/// the page, plays the button sound and pops this view.
		/// </summary>
		public void ButtonClose()
		{
			MessageBroker.Default.Publish(new ActivePartnerMainInteraction()
			{
				isPartnerClick = true,
				isMainmenu = true,
				isPartnerbowl = true,
				isPartnerOtion = false,
				isPullView = true,
				isInfo = true
			});

			_profileIndex = 0;

			BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

			FlowNavigationHelper.Pop(this);
		}

		public void ButtonBlind()
		{
			ButtonClose();
		}

		/// <summary>
		/// Clears the new icon of the profile being left, then moves forward. Going past the last
		/// profile is prevented by SetPartnerInfo disabling _nextBtn there.
		/// </summary>
		public void ButtonNext()
		{
			var profilesCount = _partnerProfiles.Length;
			if (profilesCount > 1)
			{
				_partnerVm.SetPartnerDisableNewIcon(_partnerProfiles[_profileIndex].PartnerIndex);

				++_profileIndex;

				Init();
			}
		}

		/// <summary>
		/// Going back does not clear any new icon.
		/// </summary>
		public void ButtonPrevious()
		{
			if (_profileIndex > 0)
			{
				--_profileIndex;

				Init();
			}
		}

		public void ButtonSelectPartner()
		{
			StartCoroutine(RecieveResultChangePartner());
		}

		/// <summary>
		/// The hardware back key behaves like the close button.
		/// </summary>
		public override void OnBackKey()
		{
			ButtonClose();
		}

		/// <summary>
		/// Yields the request object so the coroutine resumes once the request completes. On
		/// failure nothing changes and the select button stays enabled.
		/// </summary>
		private IEnumerator RecieveResultChangePartner()
		{
			var waitFor = _partnerVm.RequestPartnerChange(_selectedProfile.PartnerIndex);
			yield return waitFor; // wait next callback

			if (waitFor.IsSuccess())
			{
				// Disabled right away so the now-selected partner cannot be requested again before
				// Init refreshes the view.
				_selectBtn.interactable = false;

				// 파트너 교체중임을 알림
				MessageBroker.Default.Publish(default(Partner3DObjectViewController.ChangePartnerMessage));

				BF_Singleton<BF_Sound>.Instance.JustStopNowBgm();
				// The theme music is taken from the view model's selected partner after the
				// change, not from _selectedProfile.
				BF_Singleton<BF_Sound>.Instance.PlayBgm("BGM_Theme_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);

				// Reloads from the first profile so the refreshed profile data and button states
				// show.
				_profileIndex = 0;

				Init();
			}
		}
	}
}
