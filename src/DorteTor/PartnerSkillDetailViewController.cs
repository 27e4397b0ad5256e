/*
 * Drives a popup that shows one partner skill, either the active or the auto skill, along with its
 * buff list, a detail panel, and the buttons that unlock or enhance them. Show reads the skill
 * type, buff flag and buff index from its parameters, then Setup picks the matching skill
 * description and draws it. SetupSkill draws the skill icon and rebuilds the buff items from the
 * shared spawn pool. Setup then opens either the skill detail panel or one buff's panel; clicking
 * the skill icon or a buff item switches panels. A successful unlock or enhance request redraws
 * the affected part of the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
	/// <summary>
	/// 파트너 스킬 상세 팝업
	/// 선택한 스킬과 버프의 정보, 해금, 강화 UI를 관리하는 스크립트
	/// </summary>
	public class PartnerSkillDetailViewController : PopupViewController
	{
		#region SerializeField
		/// <summary>
		/// Scene references for the header area: the skill icon with its lock and level badges,
		/// plus the scroll content that receives one spawned item per buff.
		/// </summary>
		[SerializeField] private SkillGroup _skillBind;
		/// <summary>
		/// Detail panel references. The skill-only widgets (levels, abilities, cost, materials) sit
		/// under SkillGroup, and the buff-only text sits under BuffGroup; the two are toggled
		/// against each other.
		/// </summary>
		[SerializeField] private SkillExplainGroup _explainBind;
		/// <summary>
		/// Command buttons. Each unlock or enhance button has a pair of possible/impossible
		/// backgrounds, and exactly one of each pair is switched on to match the button's
		/// interactable state.
		/// </summary>
		[SerializeField] private CommandGroup _commandBind;
	
		/// <summary>
		/// One pool serves both the buff items under BuffScrollContent and the material rows under
		/// MaterialScrollContent; both are despawned back under the pool's own transform.
		/// </summary>
		[SerializeField] private PathologicalGames.SpawnPool _pool;
	
		/// <summary>
		/// Second close target; its handler does the same as the Close button.
		/// </summary>
		[SerializeField] private Button _blindBtn;
		#endregion
		
		/// <summary>
		/// Skill icon button with extra badges. LockObject shows while the skill is locked,
		/// LevelObj shows once the level is above 0, and CondLevelObj shows at level 0 with the
		/// required partner level.
		/// </summary>
		[Serializable]
		private class SkillStateImageButton : ImageButton
		{
			public GameObject LockObject;
			public GameObject LevelObj;
			public GameObject CondLevelObj;
		}
		
		/// <summary>
		/// Inspector-bound references for the selected skill's header and its buff list.
		/// </summary>
		[Serializable]
		private class SkillGroup
		{
			public Text Type;
			public Text Name;
			public SkillStateImageButton Skill;
			public GameObject SkillSelectObj;
			public Transform BuffScrollContent;
			public GameObject BuffPrefeb;
		}
		
		/// <summary>
		/// Inspector-bound references for the detail panel shared by the skill view and the buff
		/// view.
		/// </summary>
		[Serializable]
		private class SkillExplainGroup
		{
			public AtlasImage Thumbnail;
			public GameObject LockObject;
			public Text Level;
			public Text Name;
			public Text Explain;
			
			// 액티브 스킬
			public GameObject SkillGroup;
			public Text CurrentLevel;
			public Text CurrentAbility;
			public Text NextLevel;
			public Text NextAbility;
			public GameObject ConsumeObject;
			public AtlasImage ConsumeIcon;
			public Text ConsumeAmount;
			public Transform MaterialScrollContent;
			public GameObject MaterialPrefeb;
		
			// 버프 스킬
			public GameObject BuffGroup;
			public Text BuffAbility;
			public GameObject LockExplainObject;
			
			public Text LockExplain;
			public GameObject UnLockTextObj;			// 잠금해제 되지 않아서 잠금해제 가능 텍스트
			public GameObject MaxLevelTextObj;			// 강화 끝나서 최대로 레벨 텍스트
			public GameObject UnlockBtbObj;
			public GameObject SkillUpkBtbObj;
		}
		
		/// <summary>
		/// Inspector-bound command buttons with the background objects that show each one as
		/// enabled or dimmed.
		/// </summary>
		[Serializable]
		private class CommandGroup
		{
			public Button Close;
			public Button SkillEnhance; // 액티브 스킬 강화 버튼 dim 주려면 setactive 해야 해서 버튼 컴퍼넌트로 가져옴
			public GameObject _EnhancePossibleBg;
			public GameObject _EnhanceImpossibleBg;
			public TextButton SkillUnlock;
			public GameObject _unLockPossibleBg;
			public GameObject _unlockImpossibleBg;
			public TextButton BuffUnlock;
			public GameObject _buffPossibleBg;
			public GameObject _buffImpossibleBg;
			public Text BuffUnlockText;
		}
		
		/// <summary>
		/// Fetched from the IoC container on every Setup; used for requests, the partner level and
		/// the skill data.
		/// </summary>
		private PartnerViewModel _partnerVm; // 파트너 뷰 모델
		/// <summary>
		/// Holds both the Active and the Auto skill of the partner; request calls read from it
		/// directly by skill type.
		/// </summary>
		private PartnerSkillDesc _skillDesc; // 파트너 스킬 정보
		/// <summary>
		/// Index into _selectedSkillDesc.Buffs of the buff currently shown. It also equals the
		/// child index of that buff's item, because SetupBuffList spawns buffs in array order into
		/// an emptied content transform.
		/// </summary>
		private int _selectArrayIndex;

		/// <summary>
		/// Buff item currently highlighted. It is cleared on Setup, its highlight is turned off
		/// before another selection is made, and it is refreshed after a buff unlock succeeds.
		/// </summary>
		private PartnerSkillInfoItemViewController _preSelectVc;
		
		/// <summary>
		/// Chooses Active or Auto data, atlases, sprite name helpers and localization keys
		/// throughout the class.
		/// </summary>
		private BF_Enum.ePartnerSkillType _skillType;
		/// <summary>
		/// True while the buff panel is meant to be shown. SetupSkillExplain resets it to false
		/// before toggling the panel groups.
		/// </summary>
		private bool _isBuff;
			
		/// <summary>
		/// Either _skillDesc.Active or _skillDesc.Auto, as chosen in Setup; every display method
		/// reads from it.
		/// </summary>
		private PartnerCommonSkillDesc _selectedSkillDesc;

		#region UnityCallback
		/// <summary>
		/// Wires all button listeners once. The skill unlock and skill enhance buttons share one
		/// handler, because both request the next skill level.
		/// </summary>
		private void Awake()
		{
			_commandBind.Close.onClick.AddListener(() => {
				BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
				this.Pop();
			});

			_commandBind.SkillUnlock.Button.onClick.AddListener(ButtonSkillEnhance);
			_commandBind.SkillEnhance.onClick.AddListener(ButtonSkillEnhance);
			
			_commandBind.BuffUnlock.Button.onClick.AddListener(ButtonBuffEnhance);

			_skillBind.Skill.Button.onClick.AddListener(SetupSkillExplain);
			
			_blindBtn.onClick.AddListener(ButtonBlind);
		}
		
		#endregion
		
		/// <summary>
		/// Entry point when the popup opens. "skill_type" defaults to None, "buff" to false and
		/// "select_index" to 0.
		/// </summary>
		public override void Show(Parameters parameters)
		{
			base.Show(parameters);

			_skillType = parameters.GetValueOrDefault<BF_Enum.ePartnerSkillType>("skill_type", BF_Enum.ePartnerSkillType.None, true);
			_isBuff = parameters.GetValueOrDefault<bool>("buff", false, false);
			_selectArrayIndex = parameters.GetValueOrDefault<int>("select_index", 0, false);
			
			Setup();
		}

		/// <summary>
		/// 출력 조작
		/// </summary>
		private void Setup()
		{
			// Re-resolving the view model and clearing the previous selection here lets a reused
			// popup instance start fresh on each Show.
			_partnerVm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();
			_preSelectVc = null;

			_skillDesc = _partnerVm.GetPartnerSkill();
			// Any type other than ActiveSkill, None included, falls back to the Auto skill.
			_selectedSkillDesc = _skillType == BF_Enum.ePartnerSkillType.ActiveSkill ? _skillDesc.Active : _skillDesc.Auto;
			
			// 스킬인지 버프인지에 따라서 ui 구분
			SetupSkill();

			// SetupSkill has just respawned the buff items synchronously, so child
			// _selectArrayIndex of BuffScrollContent is the item for Buffs[_selectArrayIndex]. It
			// is highlighted and then passed in as the new selection.
			if (_isBuff)
			{
				PartnerSkillInfoItemViewController button =
					_skillBind.BuffScrollContent.GetChild(_selectArrayIndex).GetComponent<PartnerSkillInfoItemViewController>();
				button.SetSelectObj(true);
				SetupBuffExplain(_selectArrayIndex, button);
			}
			else
			{
				SetupSkillExplain();
			}
		}
		
		/// <summary>
		/// 액티브 or 패시브 스킬UI 출력
		/// </summary>
		private void SetupSkill()
		{
			// 선택한 스킬
			_skillBind.Skill.Image.atlas = AtlasManager.Instance.GetPartnerSkillAtlas(_skillType);
			// Active and auto skills use different sprite name helpers inside the atlas picked for
			// the skill type.
			_skillBind.Skill.Image.spriteName = _skillType == BF_Enum.ePartnerSkillType.ActiveSkill ? ResourceHelper.GetPartnerActiveSkillName(_selectedSkillDesc.SkillId) : ResourceHelper.GetPartnerAutoSkillName(_selectedSkillDesc.SkillId);
			// The lock badge mirrors Unlocked, independent of the level badges below.
			_skillBind.Skill.LockObject.SetActive(!_selectedSkillDesc.Unlocked);

			// 액티브 패시브 텍스트 확인
			_skillBind.Type.text = _skillType == BF_Enum.ePartnerSkillType.ActiveSkill ? BF_Localization.Instance.GetText("PartnerSkill_Active", eTextCategory.Partner) : BF_Localization.Instance.GetText("PartnerSkill_Auto", eTextCategory.Partner);
			
			// 스킬 레벨이 0인 경우 해금 조건 레벨과 스킬레벨 0 텍스트 뿌려줌
			if (_selectedSkillDesc.Level == 0)
			{
				// At level 0 the badge shows the unlock requirement taken from Item.PartnerLevel;
				// for example, a requirement of 10 shows "Lv 10" instead of the skill level.
				_skillBind.Skill.LevelObj.SetActive(false);
				_skillBind.Skill.CondLevelObj.SetActive(true);
				_skillBind.Skill.CondLevelObj.GetComponentInChildren<Text>().text = "Lv " + _selectedSkillDesc.Item.PartnerLevel;
			}
			else
			{
				_skillBind.Skill.LevelObj.SetActive(true);
				_skillBind.Skill.CondLevelObj.SetActive(false);
				_skillBind.Skill.LevelObj.GetComponentInChildren<Text>().text = "Lv " + _selectedSkillDesc.Level;
			}
			
			// Rebuilding the buff list here means every redraw after an enhance also refreshes the
			// buff items' unlocked state.
			SetupBuffList(_selectedSkillDesc.Buffs);
		}

		/// <summary>
		/// 버프 스킬 목록 만들기
		/// </summary>
		private void SetupBuffList(PartnerSkillBuffDesc[] buffs)
		{
			// 생성된 버프리스트 스킬 디스폰
			BuffSkillDeSpawnPool();

			// Each buff item receives its array index, so a click reports back which buff to show;
			// the click is routed to SetupBuffExplain.
			for (int i = 0; i < buffs.Length; i++)
			{
                var spawn = _pool.Spawn(_skillBind.BuffPrefeb, _skillBind.BuffScrollContent);
                spawn.gameObject.SetActive(true);
                // Items are spawned under a UI parent; forcing local Z to 0 keeps them on the
                // canvas plane.
                spawn.SetLocalPositionZ(0);

                var viewController = spawn.GetComponent<PartnerSkillInfoItemViewController>();
                var spriteName = _skillType == BF_Enum.ePartnerSkillType.ActiveSkill ?ResourceHelper.GetPartnerActiveSkillBuffName(buffs[i].SkillId) : ResourceHelper.GetPartnerAutoSkillBuffName(buffs[i].SkillId);
                viewController.Set(_skillType, i, buffs[i].ConditionLevel.ToString(), spriteName, buffs[i].Unlocked);
                viewController.onClick = SetupBuffExplain;
            }
		}
		
		/// <summary>
		/// 공통 스킬 설명창 ui
		/// </summary>
		/// <param name="skillName"></param>
		/// <param name="skillLevel"></param>
		/// <param name="skillExplain"></param>
		/// <param name="atlas"></param>
		/// <param name="spriteName"></param>
		/// <param name="isUnlock"></param>
		private void SetupSkillCommonExplain(string skillName, string skillLevel, string skillExplain, UnityEngine.U2D.SpriteAtlas atlas, string spriteName, bool isUnlock)
		{
			// Shared by the skill and buff panels. It fills name, level, description and
			// thumbnail, then shows the unlock button while the item is locked and the enhance
			// button once it is unlocked.
			_explainBind.Name.text = skillName;
			_explainBind.Level.text = skillLevel;
			_explainBind.Explain.text = skillExplain;
			_explainBind.Thumbnail.atlas = atlas;
			_explainBind.Thumbnail.spriteName = spriteName;
			// Unlock and enhance are mutually exclusive here, so exactly one of these two buttons
			// is visible after this call.
			_commandBind.SkillUnlock.Button.gameObject.SetActive(!isUnlock);
			_commandBind.SkillEnhance.gameObject.SetActive(isUnlock);
			_explainBind.LockExplainObject.SetActive(!isUnlock);
		}
		
		/// <summary>
		/// 선택한 스킬 설명창 ui
		/// </summary>
		private void SetupSkillExplain()
		{
			// Leaving the buff view removes the highlight from the buff item selected last.
			if (_preSelectVc != null) _preSelectVc.SetSelectObj(false);

			_skillBind.SkillSelectObj.SetActive(true);
			// Must be set before the group toggles below, so the skill group is shown and the buff
			// group hidden.
			_isBuff = false;
			
			// 생성된 재료 목록 스킬 디스폰
			MaterialDeSpawnPool();
			
			// 버프 샐렉트 이미지를 끝다
			for (int i = 0; i < _skillBind.BuffScrollContent.childCount; i++)
			{
                // Every buff item loses its highlight, including the one Setup highlighted
                // directly when _preSelectVc was still null.
                var spawn = _skillBind.BuffScrollContent.GetChild(i);
                var viewController = spawn.GetComponent<PartnerSkillInfoItemViewController>();
                viewController.SetSelectObj(false);
            }
			
			// 정보 변수
			string name = BF_Localization.Instance.GetText(string.Format("PartnerSkillName_{0}", _selectedSkillDesc.SkillId), eTextCategory.Partner);
			string explain = BF_Localization.Instance.GetText(string.Format("PartnerSkilldesc_{0}", _selectedSkillDesc.SkillId), eTextCategory.Partner);
			string level;
			
			// Level 0 shows a localized locked label instead of "Lv 0".
			if (_selectedSkillDesc.Level == 0)
			{
				level = BF_Localization.Instance.GetText("Partner_Skill_Lv_Locked", eTextCategory.Partner);
			}
			else
			{
				level = "Lv " + _selectedSkillDesc.Level;
			}
			
			var atlas = AtlasManager.Instance.GetPartnerSkillAtlas(_skillType);
			var spriteName = _skillType == BF_Enum.ePartnerSkillType.ActiveSkill ?ResourceHelper.GetPartnerActiveSkillName(_selectedSkillDesc.SkillId) : ResourceHelper.GetPartnerAutoSkillName(_selectedSkillDesc.SkillId);
			SetupSkillCommonExplain(name, level, explain, atlas, spriteName, _selectedSkillDesc.Unlocked);
			
			// 스킬 상세 보기 버튼에는 버프 그룹 끔, 버프 보기 버튼에는 스킬 상세 끔
			_explainBind.SkillGroup.SetActive(!_isBuff);
			_explainBind.BuffGroup.SetActive(_isBuff);
			
			// 미해금 상태일 때 미해금 텍스트 
			_explainBind.UnLockTextObj.SetActive(!_selectedSkillDesc.Unlocked);
			
			// 해금상태일 때
			if (_selectedSkillDesc.Unlocked)
			{
				// Fills current level and abilities, and next level and abilities or the max text.
				SetSkillStatusInfo();

				var hasNextLevel = _selectedSkillDesc.NextItem != null;
				// Short-circuit: at max level SetMaterialList is not called, so no material rows
				// are spawned and hasMaterials is false.
				var hasMaterials = hasNextLevel && SetMaterialList();
				// 강화가 끝날 때 최대로 레벨 텍스트, 소비아이템 컴포넌트 끄기
				_explainBind.MaxLevelTextObj.SetActive(hasNextLevel == false);				
				
				// The cost is read from NextItem, the same cost the label shows.
				var isEnoughConsume = hasNextLevel && GameIoc.PlayerViewModel.CompareConsumeItemCount(_selectedSkillDesc.NextItem.CostType, _selectedSkillDesc.NextItem.CostAmount);

				
				// The cost row and enhance button area are hidden at max level, where there is
				// nothing to pay for.
				_explainBind.ConsumeObject.SetActive(hasNextLevel);
				_explainBind.SkillUpkBtbObj.SetActive(hasNextLevel);
				if (hasNextLevel)
				{
					_explainBind.ConsumeAmount.text = _selectedSkillDesc.NextItem.CostAmount.GetThousandCommaText();
					_explainBind.ConsumeIcon.spriteName = ResourceHelper.ItemSpriteName(_selectedSkillDesc.NextItem.CostType);
				}
				
				// The enhance button is enabled only when a next level exists, the currency covers
				// NextItem.CostAmount, and every material count meets its need.
				bool isActiveState = (isEnoughConsume && hasNextLevel && hasMaterials) ? true : false;
				_commandBind.SkillEnhance.interactable = isActiveState;

				if (isActiveState)
				{
					// 강화 버튼 상태에 따라 버튼 색깔 변경
					_commandBind._EnhancePossibleBg.SetActive(true);
					_commandBind._EnhanceImpossibleBg.SetActive(false);
				}
				else
				{
					_commandBind._EnhancePossibleBg.SetActive(false);
					_commandBind._EnhanceImpossibleBg.SetActive(true);
				}
			}
			else
			{
				// 미해금 상태일 때 강화에 대한 내용이 없기 때문에 빈상태로 ui 출력
				_explainBind.CurrentAbility.text = string.Empty;
				// Current level and ability are blanked because a locked skill has no current
				// stage; only the next stage is shown below.
				_explainBind.CurrentLevel.text = string.Empty;
				
				_explainBind.MaxLevelTextObj.SetActive(false);

				int partnerLevel = _partnerVm.GetPartnerLevel();
				// Unlock is allowed once the partner level reaches the next stage's requirement;
				// for example, a requirement of 20 with partner level 18 gives false and the
				// unlock button is dimmed.
				bool isState = _selectedSkillDesc.NextItem.PartnerLevel <= partnerLevel;

				var partnerName = BF_Localization.Instance.GetText(
					string.Format("PartnerName_{0}",_skillDesc.PartnerIndex), eTextCategory.Partner);
				
				// Builds "<condition text>: <partner name> Lv <required level>" from the partner
				// index and the next stage's partner level.
				_explainBind.LockExplain.text = BF_Localization.Instance.GetText(
					"PartnerDescription_BuffUnlockCondition", eTextCategory.Partner) + ": " + partnerName + " Lv " + _selectedSkillDesc.NextItem.PartnerLevel;
				
				_commandBind.SkillUnlock.Button.interactable = isState;
				
				
				if (isState)
				{
					_commandBind._unLockPossibleBg.SetActive(true);
					_commandBind._unlockImpossibleBg.SetActive(false);
				}
				else
				{
					_commandBind._unLockPossibleBg.SetActive(false);
					_commandBind._unlockImpossibleBg.SetActive(true);
				}
				
				// 강화 소비 비용 관련 ui 끔
				_explainBind.ConsumeObject.SetActive(false);
				
				// 다음 단계에 강화 수치
				_explainBind.NextAbility.text = SkillAbilitiesToString(_selectedSkillDesc.NextItem);
				// 다음 단계에 강화 레벨
				_explainBind.NextLevel.text = "Lv " + _selectedSkillDesc.NextItem.SkillLevel;
			}
		}
		
		/// <summary>
		/// 현재 단계 능력정보, 다음 단계 능력정보, 강화단계
		/// </summary>
		private void SetSkillStatusInfo()
		{
			// 현재 강화 레벨 출력
			_explainBind.CurrentLevel.text = "Lv " + _selectedSkillDesc.Level;
			// 강화 수치 출력
			_explainBind.CurrentAbility.text = SkillAbilitiesToString(_selectedSkillDesc.Item);
				
			// 다음으로 강화할 레벨 정보에 대한 ui
			if (_selectedSkillDesc.NextItem != null)
			{
				// 다음 단계에 강화 수치
				_explainBind.NextAbility.text = SkillAbilitiesToString(_selectedSkillDesc.NextItem);
				// 다음 단계에 강화 레벨
				_explainBind.NextLevel.text = "Lv " + _selectedSkillDesc.NextItem.SkillLevel;
			}
			else
			{
				// At max level the next column repeats the current SkillLevel beside the localized
				// max text.
				_explainBind.NextAbility.text = BF_Localization.Instance.GetText("PartnerSkill_Reinforce_Max", eTextCategory.Partner);
   				// Uses Item.SkillLevel rather than the Level field that fills CurrentLevel.
   				_explainBind.NextLevel.text = "Lv " + _selectedSkillDesc.Item.SkillLevel;
			}
		}
		
		/// <summary>
		/// 강화에 사용되는 재료 정보 ui / 재료 하나에 대한 ui
		/// </summary>
		private bool SetMaterialList()
		{
			// Spawns one row per required material into MaterialScrollContent. The caller has
			// already cleared earlier rows with MaterialDeSpawnPool.
			var materials = _selectedSkillDesc.Materials;
			foreach (var material in materials)
			{
				// 재료 index로 재료명 설정. 다음 수치 설정.
				var spawn = _pool.Spawn(_explainBind.MaterialPrefeb, _explainBind.MaterialScrollContent);
				spawn.gameObject.SetActive(true);
				spawn.SetLocalPositionZ(0);
				
				var materialItem = spawn.GetComponent<PartnerSkillInfoMaterialItemViewController>();

				// 아이템 타입(파트너, 일반, 펫) / 재료 현재 수치 / 재료 n수치
				bool isPartnerMaterial = material.PartnerItem != null;
				// Each row gets the item type, whether the material is a partner item (PartnerItem
				// set), the item index, the current owned count and the needed amount, all as
				// display strings.
				materialItem.Set(material.ItemType, isPartnerMaterial, material.ItemIndex, GameIoc.PartnerViewModel.GetCurrentNumnberOfMaterials(material.ItemIndex, material.ItemType).ToString(), material.NeedAmount.ToString());
				
			}

			// Counts are queried again for the check. All returns true for an empty materials
			// list, so a level with no materials never blocks enhancing.
			return materials.All(x =>
				GameIoc.PartnerViewModel.GetCurrentNumnberOfMaterials(x.ItemIndex, x.ItemType) >= x.NeedAmount);
		}
		
		/// <summary>
		/// 버프에 대한 상세 스킬 ui
		/// </summary>
		/// <param name="selectArrayIndex"></param>
		/// <param name="preSelectVc"></param>
		private void SetupBuffExplain(int selectArrayIndex, PartnerSkillInfoItemViewController preSelectVc)
		{
			// Assigned as the onClick of every buff item. It removes the old highlight and hides
			// the skill icon's selection frame before recording the new item.
			if (_preSelectVc != null) _preSelectVc.SetSelectObj(false);

			_skillBind.SkillSelectObj.SetActive(false);
			
			_preSelectVc = preSelectVc;
			_selectArrayIndex = selectArrayIndex;
			
			// Index into the selected skill's Buffs array; it matches the buff item's spawn order.
			PartnerSkillBuffDesc data = _selectedSkillDesc.Buffs[_selectArrayIndex];
			
			string name = BF_Localization.Instance.GetText(string.Format("PartnerSkillName_{0}", data.SkillId), eTextCategory.Partner);
			string explain = BF_Localization.Instance.GetText(string.Format("PartnerSkilldesc_{0}", data.SkillId), eTextCategory.Partner);
			// Buffs always get the locked-level label in the shared level field, whether unlocked
			// or not.
			string level = BF_Localization.Instance.GetText("Partner_Skill_Lv_Locked", eTextCategory.Partner);
			var atlas = AtlasManager.Instance.GetPartnerSkillBuffAtlas(_skillType);
			var spriteName = _skillType == BF_Enum.ePartnerSkillType.ActiveSkill ?
             	ResourceHelper.GetPartnerActiveSkillBuffName(data.SkillId) :ResourceHelper.GetPartnerAutoSkillBuffName(data.SkillId);
			
			SetupSkillCommonExplain(name, level, explain, atlas, spriteName, data.Unlocked);
			// The buff unlock button shows only while the buff is locked. The shared call above
			// has also set the skill unlock/enhance buttons from data.Unlocked.
			_commandBind.BuffUnlock.Button.gameObject.SetActive(!data.Unlocked);
			
			// 생성된 재료 목록 디스폰
			MaterialDeSpawnPool();
			
			// 버프 상세 보기에는 스킬 상세 끔
			_explainBind.SkillGroup.SetActive(false);
			_explainBind.BuffGroup.SetActive(true);
			_explainBind.ConsumeObject.SetActive(false);
			_explainBind.LockExplainObject.SetActive(!data.Unlocked);
			_explainBind.BuffAbility.text = BuffAbilitiesToString(data);
			
			// 버프 강화버튼에 dim  표시 버튼 ui dim, setactive 처리
			bool isState = data.ConditionLevel <= _selectedSkillDesc.Level;
			
			// Already unlocked buffs get a disabled button, and the background pair below follows
			// this interactable value.
			_commandBind.BuffUnlock.Button.interactable = isState && !data.Unlocked;

			if (_commandBind.BuffUnlock.Button.interactable)
			{
				_commandBind._buffPossibleBg.SetActive(true);
				_commandBind._buffImpossibleBg.SetActive(false);
			}
			else
			{
				_commandBind._buffPossibleBg.SetActive(false);
				_commandBind._buffImpossibleBg.SetActive(true);
			}
			
			if (data.Unlocked)
			{
				// An unlocked buff's button label reads as completed and the extra explanation is
				// cleared.
				_commandBind.BuffUnlock.Label.text = BF_Localization.Instance.GetText("PartnerSkill_Reinforce_UnlockComplete", eTextCategory.Partner);
				_commandBind.BuffUnlockText.text = string.Empty;
			}
			else
			{
				// 버프 내용 UI 출력
				var text = BF_Localization.Instance.GetText("PartnerDescription_BuffUnlockCondition", eTextCategory.Partner);
 				string condSkillName = BF_Localization.Instance.GetText(string.Format("PartnerSkillName_{0}", _selectedSkillDesc.SkillId), eTextCategory.Partner);
				// The label becomes "<condition text>: <skill name> Lv <ConditionLevel>", naming
				// the parent skill, not the buff.
				text += ": " + condSkillName + " Lv " + data.ConditionLevel;
				_commandBind.BuffUnlock.Label.text = text;

				text = BF_Localization.Instance.GetText("Partner_Skill_Unlock_Effect_Explain", eTextCategory.Partner);
 				_commandBind.BuffUnlockText.text = text;
 			}
		}

		#region SkillReinforce
		/// <summary>
		/// 스킬에 대한 강화
		/// </summary>
		private void ButtonSkillEnhance()
		{
			// Shared by the skill unlock and skill enhance buttons; the request always targets the
			// next stage's SkillIndex.
			ReceiveResultForSkillEnhance();
		}
		
		/// <summary>
		/// 버프에 대한 강화
		/// </summary>
		private void ButtonBuffEnhance()
		{
			// Buff unlocking waits on a response object, so it runs as a coroutine on this
			// component.
			StartCoroutine(ReceiveResultForBuffEnhance());
		}
		
		/// <summary>
		/// 스킬에 대한 강화 request
		/// </summary>
		private void ReceiveResultForSkillEnhance()
		{
			if (_skillType == BF_Enum.ePartnerSkillType.ActiveSkill)
			{
				// On success, SetupSkill rebuilds the header and buff items, then
				// SetupSkillExplain redraws the detail panel and its materials.
				_partnerVm.RequestActiveSkillEnhance(_skillDesc.Active.NextItem.SkillIndex).OnSuccessContinueWith(() =>
				{
					SetupSkill();
					SetupSkillExplain();
				});
			}
			else if (_skillType == BF_Enum.ePartnerSkillType.AutoSkill)
			{
				_partnerVm.RequestAutoSkillEnhance(_skillDesc.Auto.NextItem.SkillIndex).OnSuccessContinueWith(() =>
				{
					SetupSkill();
					SetupSkillExplain();
				});
			}
		}
		
		/// <summary>
		/// 버프에 대한 강화 request
		/// 액티브 스킬, 패시브 스킬에 대해서 분할
		/// </summary>
		/// <returns></returns>
		private IEnumerator ReceiveResultForBuffEnhance()
		{
			// Holds whichever request matches the skill type; the coroutine yields on it until the
			// response arrives.
			DorteTor.Service.WaitForResponse waitFor = null;
			switch (_skillType)
			{
				case BF_Enum.ePartnerSkillType.ActiveSkill:
					// Active buff requests pass the current stage's SkillId from Item together
					// with the selected buff's SkillId.
					waitFor = _partnerVm.RequestActiveSkillBuffEnhance(_skillDesc.Active.Item.SkillId, _skillDesc.Active.Buffs[_selectArrayIndex].SkillId);
					break;
				case BF_Enum.ePartnerSkillType.AutoSkill:
					// Auto buff requests pass the auto skill's own SkillId together with the
					// selected buff's SkillId.
					waitFor = _partnerVm.RequestAutoSkillBuffEnhance(_skillDesc.Auto.SkillId, _skillDesc.Auto.Buffs[_selectArrayIndex].SkillId);	
					break;
			}

			yield return waitFor;

			// Only the selected buff item is redrawn, not the whole list. _preSelectVc must be the
			// item set by SetupBuffExplain for the same _selectArrayIndex.
			if (waitFor.IsSuccess())
			{
				switch (_skillType)
				{
					case BF_Enum.ePartnerSkillType.ActiveSkill:
						var spriteName =
							ResourceHelper.GetPartnerActiveSkillBuffName(_skillDesc.Active.Buffs[_selectArrayIndex].SkillId);
						_preSelectVc.Set(_skillType, _selectArrayIndex, _skillDesc.Active.Buffs[_selectArrayIndex].ConditionLevel.ToString(), spriteName, _skillDesc.Active.Buffs[_selectArrayIndex].Unlocked);
						// Re-selecting the refreshed item through its own button path updates the
						// detail panel for that buff.
						_preSelectVc.ButtonSelectObj();
						break;
					case BF_Enum.ePartnerSkillType.AutoSkill:
						var spriteNameauto =
							ResourceHelper.GetPartnerAutoSkillBuffName(_skillDesc.Auto.Buffs[_selectArrayIndex].SkillId);
						_preSelectVc.Set(_skillType, _selectArrayIndex, _skillDesc.Auto.Buffs[_selectArrayIndex].ConditionLevel.ToString(), spriteNameauto, _skillDesc.Auto.Buffs[_selectArrayIndex].Unlocked);
						_preSelectVc.ButtonSelectObj();
						break;
				}
			}
		}
		#endregion

		#region PoolManaging
		
		/// <summary>
		/// SetupBuffList()에 붙일 스킬 디스폰 함수
		/// </summary>
		private void BuffSkillDeSpawnPool()
		{
            // Children are copied into a list first, because despawning moves each one under the
            // pool's transform, and that would shift child indexes during a direct index walk.
            Transform total = _skillBind.BuffScrollContent;
            List<Transform> tempList = new List<Transform>(total.childCount);
            for (int i = 0; i < total.childCount; i++)
            {
                tempList.Add(total.GetChild(i));
            }

            foreach (var item in tempList)
            {
                _pool.Despawn(item, _pool.transform);
            }
		}
		/// <summary>
		/// SetMaterialList()에 붙일 디스폰 함수
		/// </summary>
		
		private void MaterialDeSpawnPool()
		{
			// Same copy-then-despawn pattern for the material rows, so SetMaterialList starts from
			// an empty content transform.
			Transform total = _explainBind.MaterialScrollContent;
			List<Transform> tempList = new List<Transform>(total.childCount);
			for (int i = 0; i < total.childCount; i++)
			{
				tempList.Add(total.GetChild(i));
            }

            foreach (var item in tempList)
            {
                _pool.Despawn(item, _pool.transform);
            }
		}
		#endregion
		
		#region StringInput
		/// <summary>
		/// 스킬 수치값에 대한 데이터 출력
		/// 산식이 다르기 때문에 스킬 종류에 따라서 분할
		/// </summary>
		/// <param name="skillDetail"></param>
		/// <returns></returns>
		private string SkillAbilitiesToString(PartnerSkillDetailDesc skillDetail)
		{
			// Active and auto texts use different localization key families and format arguments.
			// The auto versions put skillTimeMin and skillTimeMax first as {0} and {1}, ahead of
			// damage.
			if (_skillType == BF_Enum.ePartnerSkillType.ActiveSkill)
			{
				// A zero-damage skill is shown as a stat list built from its Abilities array, not
				// as a formatted description.
				if (skillDetail.damage == 0)
				{
					StringBuilder builder = new StringBuilder();

					// Despite its name, this is the last index whose value is positive; that line
					// gets no trailing newline. For example, [0, 5, 0, 3] gives indices 1 and 3,
					// so 3 is chosen and the text is "A +x\nB +y". If nothing is positive, it is
					// 0, which the loop never reaches.
					var first = skillDetail.Abilities.Select((v, i) => new IndexedValue<int, float>(i, v)).Where(x => x.Value > 0)
						.Select(x => x.Index).LastOrDefault();

					// Starts at 1, so index 0 is never listed; the array index doubles as the
					// eAbilityType value.
					for (int i = 1; i < skillDetail.Abilities.Length; i++)
					{
						float ability = skillDetail.Abilities[i];
						if (ability <= 0) continue;
						
						var abilityName = BF_DataManager.Instance.itemData.GetAbilityTypeName(i);
						// Display formatting of the raw value is delegated to item data, per
						// ability type.
						var value = BF_DataManager.Instance.itemData.GetDisplayAbility((BF_Enum.eAbilityType)i, ability);

						if (first == i)
						{
							builder.Append(abilityName + " +" + value);
						}
						else
						{
							builder.Append(abilityName + " +" + value + '\n');
						}
					}
					return builder.ToString();
				}
				else if (skillDetail.Statuseffect1 == 0 && skillDetail.Statuseffect2 == 0)
				{
					string explain = BF_Localization.Instance.GetText(
						string.Format("Partner_ActiveSkill_NoneStatusEffect_{0}", skillDetail.SkillIndex), eTextCategory.Partner);
					// Placeholder {0} receives the damage value.
					return string.Format(explain, skillDetail.damage);
				}
				else if (skillDetail.Statuseffect1 != 0 && skillDetail.Statuseffect2 == 0)
				{
					string explain = BF_Localization.Instance.GetText(
						string.Format("Partner_ActiveSkill_SingleStatusEffect_{0}", skillDetail.SkillIndex), eTextCategory.Partner);
					
					string statusName = BF_Localization.Instance.GetText(
						string.Format("StatusEffect_{0}", skillDetail.Statuseffect1), eTextCategory.StatusEffect);
					
					string statusExplain = BF_Localization.Instance.GetText(
						string.Format("StatusEffectDesc_{0}", skillDetail.Statuseffect1), eTextCategory.StatusEffect);
					
					return string.Format(explain, skillDetail.damage, statusName, statusExplain);
				}
				else if (skillDetail.Statuseffect1 != 0 && skillDetail.Statuseffect2 != 0)
				{
					string explain = BF_Localization.Instance.GetText(
						string.Format("Partner_ActiveSkill_DoubleStatusEffect_{0}", skillDetail.SkillIndex), eTextCategory.Partner);
					
					string statusName1 = BF_Localization.Instance.GetText(
						string.Format("StatusEffect_{0}", skillDetail.Statuseffect1), eTextCategory.StatusEffect);
					
					string statusExplain1 = BF_Localization.Instance.GetText(
						string.Format("StatusEffectDesc_{0}", skillDetail.Statuseffect1), eTextCategory.StatusEffect);
					
					string statusName2 = BF_Localization.Instance.GetText(
						string.Format("StatusEffect_{0}", skillDetail.Statuseffect2), eTextCategory.StatusEffect);
					
					string statusExplain2 = BF_Localization.Instance.GetText(
						string.Format("StatusEffectDesc_{0}", skillDetail.Statuseffect2), eTextCategory.StatusEffect);
					return string.Format(explain, skillDetail.damage, statusName1, statusExplain1, statusName2, statusExplain2);
				}
		
				return string.Empty;
			}
			else
			{
				// Same rules as the active branch: zero damage gives an ability list, with the
				// last positive index unterminated.
				if (skillDetail.damage == 0)
				{
					StringBuilder builder = new StringBuilder();

					var first = skillDetail.Abilities.Select((v, i) => new IndexedValue<int, float>(i, v)).Where(x => x.Value > 0)
						.Select(x => x.Index).LastOrDefault();

					for (int i = 1; i < skillDetail.Abilities.Length; i++)
					{
						var ability = skillDetail.Abilities[i];
						if (ability <= 0) continue;

						var abilityName = BF_DataManager.Instance.itemData.GetAbilityTypeName(i);
						var value = BF_DataManager.Instance.itemData.GetDisplayAbility((BF_Enum.eAbilityType)i, ability);

						if (first == i)
						{
							builder.Append(abilityName + " +" + value);
						}
						else
						{
							builder.Append(abilityName + " +" + value + '\n');
						}
					}
					return builder.ToString();
				}
				else if (skillDetail.Statuseffect1 == 0 && skillDetail.Statuseffect2 == 0)
				{
					string explain = BF_Localization.Instance.GetText(
						string.Format("Partner_AutoSkill_NoneStatusEffect_{0}", skillDetail.SkillIndex), eTextCategory.Partner);
					// Auto descriptions take min time, max time, then damage.
					return string.Format(explain, skillDetail.skillTimeMin, skillDetail.skillTimeMax, skillDetail.damage);
				}
				else if (skillDetail.Statuseffect1 != 0 && skillDetail.Statuseffect2 == 0)
				{
					string explain = BF_Localization.Instance.GetText(
						string.Format("Partner_AutoSkill_SingleStatusEffect_{0}", skillDetail.SkillIndex), eTextCategory.Partner);
					string statusName = BF_Localization.Instance.GetText(
						string.Format("StatusEffect_{0}", skillDetail.Statuseffect1), eTextCategory.StatusEffect);
					
					string statusExplain = BF_Localization.Instance.GetText(
						string.Format("StatusEffectDesc_{0}", skillDetail.Statuseffect1), eTextCategory.StatusEffect);
					
					// Two more arguments for the single status effect's name and description,
					// after the three shared ones.
					return string.Format(explain, skillDetail.skillTimeMin, skillDetail.skillTimeMax, skillDetail.damage, statusName, statusExplain);
				}
				else if (skillDetail.Statuseffect1 != 0 && skillDetail.Statuseffect2 != 0)
				{
					string explain = BF_Localization.Instance.GetText(
						string.Format("Partner_AutoSkill_DoubleStatusEffect_{0}", skillDetail.SkillIndex), eTextCategory.Partner);
					string statusName1 = BF_Localization.Instance.GetText(
						string.Format("StatusEffect_{0}", skillDetail.Statuseffect1), eTextCategory.StatusEffect);
					
					string statusExplain1 = BF_Localization.Instance.GetText(
						string.Format("StatusEffectDesc_{0}", skillDetail.Statuseffect1), eTextCategory.StatusEffect);
					
					string statusName2 = BF_Localization.Instance.GetText(
						string.Format("StatusEffect_{0}", skillDetail.Statuseffect2), eTextCategory.StatusEffect);
					
					string statusExplain2 = BF_Localization.Instance.GetText(
						string.Format("StatusEffectDesc_{0}", skillDetail.Statuseffect2), eTextCategory.StatusEffect);
					// Seven arguments: time range, damage, then the name and description of each
					// effect.
					return string.Format(explain, skillDetail.skillTimeMin, skillDetail.skillTimeMax, skillDetail.damage, statusName1, statusExplain1, statusName2, statusExplain2);
				}
		
				return string.Empty;
			}
			
		}
		
		/// <summary>
		/// 버프 수치값에 대한 데이터 출력
		/// 산식이 다르기 때문에 스킬 종류에 따라서 분할
		/// </summary>
		/// <param name="partnerBuffDesc"></param>
		/// <returns></returns>
		private string BuffAbilitiesToString(PartnerSkillBuffDesc partnerBuffDesc)
		{
			// Each positive entry in Abilities is one buff effect, keyed by its index as an active
			// or auto buff ability type, whose enum name forms the localization key.
			if (_skillType == BF_Enum.ePartnerSkillType.ActiveSkill)
			{
				StringBuilder abilities = new StringBuilder();
				// The last positive index, as in SkillAbilitiesToString; it ends the text without
				// a trailing newline.
				var first = partnerBuffDesc.Abilities.Select((v, i) => new IndexedValue<int, float>(i, v)).Where(x => x.Value > 0)
					.Select(x => x.Index).LastOrDefault();

				for (int i = 1; i < partnerBuffDesc.Abilities.Length; i++)
				{
					var ability = partnerBuffDesc.Abilities[i];
					if (ability <= 0) continue;

					string text;
					// For the status-effect-unlock entry, the value itself is the status effect id
					// that builds the effect's name and description keys.
					if (i == (int)BF_Enum.eActiveBuffAbilityType.StatusEffectUnLock)
					{
						string statusName = BF_Localization.Instance.GetText(
							string.Format("StatusEffect_{0}", ability), eTextCategory.StatusEffect);
					
						string statusExplain = BF_Localization.Instance.GetText(
							string.Format("StatusEffectDesc_{0}", ability), eTextCategory.StatusEffect);

						text = string.Format(BF_Localization.Instance.GetText(
							string.Format("Partner_Skill_ActiveBuff_{0}", (BF_Enum.eActiveBuffAbilityType)i), eTextCategory.Partner), statusName, statusExplain);
					}
					else if (i == (int)BF_Enum.eActiveBuffAbilityType.subtractSpawnReduction || i == (int)BF_Enum.eActiveBuffAbilityType.ignoreFreezeChance)
					{
						// These two types show the raw value.
						text = string.Format(BF_Localization.Instance.GetText(
							string.Format("Partner_Skill_ActiveBuff_{0}", (BF_Enum.eActiveBuffAbilityType)i), eTextCategory.Partner), ability);
					}
					else
					{
						// All other active buff types are stored as fractions and shown as
						// percentages; for example, 0.15 becomes 15 in the format.
						text = string.Format(BF_Localization.Instance.GetText(
							string.Format("Partner_Skill_ActiveBuff_{0}", (BF_Enum.eActiveBuffAbilityType)i), eTextCategory.Partner), ability * 100);
					}

					if (first == i)
					{
						abilities.Append(text);
					}
					else
					{
						abilities.Append(text + '\n');
					}
				}
			
				return abilities.ToString();
			}
			else
			{	
				StringBuilder abilities = new StringBuilder();
				var first = partnerBuffDesc.Abilities.Select((v, i) => new IndexedValue<int, float>(i, v)).Where(x => x.Value > 0)
					.Select(x => x.Index).LastOrDefault();

				for (int i = 1; i < partnerBuffDesc.Abilities.Length; i++)
				{
					var ability = partnerBuffDesc.Abilities[i];
					if (ability <= 0) continue;

					string text;
					// Same scheme for auto buffs, with the auto enum and the
					// "Partner_AutoSkill_AutoBuff_" key family.
					if (i == (int)BF_Enum.eAutoBuffAbilityType.StatusEffectUnLock)
					{
						string statusName = BF_Localization.Instance.GetText(
							string.Format("StatusEffect_{0}", ability), eTextCategory.StatusEffect);
					
						string statusExplain = BF_Localization.Instance.GetText(
							string.Format("StatusEffectDesc_{0}", ability), eTextCategory.StatusEffect);

						text = string.Format(BF_Localization.Instance.GetText(
							string.Format("Partner_AutoSkill_AutoBuff_{0}", (BF_Enum.eAutoBuffAbilityType)i), eTextCategory.Partner), statusName, statusExplain);
					}
					else if (i == (int)BF_Enum.eAutoBuffAbilityType.AutoIncreaseSpeed || i == (int)BF_Enum.eAutoBuffAbilityType.DecreaseSpawnReduction
						|| i == (int)BF_Enum.eAutoBuffAbilityType.IncreaseSpawnLucky || i == (int)BF_Enum.eAutoBuffAbilityType.IgnoreHidden)
					{
						// These four auto buff types show the raw value instead of a percentage.
						text = string.Format(BF_Localization.Instance.GetText(
							string.Format("Partner_AutoSkill_AutoBuff_{0}", (BF_Enum.eAutoBuffAbilityType)i), eTextCategory.Partner), ability);
					}
					else
					{
						// Remaining auto buff types are scaled by 100, as in the active branch.
						text = string.Format(BF_Localization.Instance.GetText(
							string.Format("Partner_AutoSkill_AutoBuff_{0}", (BF_Enum.eAutoBuffAbilityType)i), eTextCategory.Partner), ability * 100);
					}

					if (first == i)
					{
						abilities.Append(text);
					}
					else
					{
						abilities.Append(text + '\n');
					}
				}
			
				return abilities.ToString();
			}
		}
		#endregion

		/// <summary>
		/// 뒤로가기버튼 처리
		/// </summary>
		public void ButtonBlind()
		{
			// Same behaviour as the Close button: plays the UI click sound and pops this popup.
			BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
			this.Pop();
		}
	}
}
