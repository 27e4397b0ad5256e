/*
 * Keeps the player's account values in memory. Level and experience are reactive properties that
 * views can observe; nickname, tier and bag slots are plain fields. Per-stage records, stars,
 * rewards, retry counts and radar rates come in through UpdateStageExtra from the stage select
 * response and are keyed by stage index. Predator radar settings are made on first read and edited
 * in place. Abilities add the level table, equipped items and set bonuses together. Only the last
 * played stage list index goes to player prefs.
 */
using System.Collections.Generic;
using DorteTor;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;
using UniRx;

namespace BaseFrame
{
	/// <summary>
	/// 플레이어 계정 정보(레벨, 경험치, 닉네임, 티어, 가방 칸)와 스테이지별 정보(기록, 재도전, 레이더).
	/// </summary>
	public class PlayerData
	{
		private const string KEY_LAST_PLAY_STAGE_LIST_INDEX = "KEY_LAST_PLAY_STAGE_LIST_INDEX";

		public readonly IntReactiveProperty PlayerLevel = new IntReactiveProperty(0);
		public readonly IntReactiveProperty PlayerExp = new IntReactiveProperty(0);		// 누적 경험치
		public readonly IntReactiveProperty PlayerMaxExp = new IntReactiveProperty(0);	// 현재 레벨의 필요 경험치

		public string nickName = string.Empty;
		public int tier;

		private int inventorySlotCount;
		/// <summary>
		/// How many times slots were bought, which is also the index into the table of added slot
		/// counts.
		/// </summary>
		private int inventorySlotAddTimes;

		private tb_Stage tbStage;
		private readonly Dictionary<int, StageSelectService.StageExtraInfo> stageExtras = new Dictionary<int, StageSelectService.StageExtraInfo>();
		private readonly Dictionary<int, int> retryCounts = new Dictionary<int, int>();
		private readonly Dictionary<int, PredatorRateInfo> radarRates = new Dictionary<int, PredatorRateInfo>();
		private readonly Dictionary<int, PredatorRadarData> predatorRadars = new Dictionary<int, PredatorRadarData>();

		#region 레벨, 경험치
		public void SetPlayerLevel(int _level)
		{
			PlayerLevel.Value = _level;
			// The level row's Exp becomes the maximum; a level with no row in the table gives 0.
			var info = tb_CharacterInfo.Manager.GetItemByIndex(_level);
			PlayerMaxExp.Value = info != null ? info.Exp : 0;
		}

		public void SetPlayerTotalExp(int _totalExp)
		{
			PlayerExp.Value = _totalExp;
		}

		/// <summary>
		/// 현재 레벨에서 모은 경험치. 레벨 행의 TotalExp는 그 레벨이 시작하는 누적 경험치다.
		/// </summary>
		public int GetNowPlayerExp()
		{
			var info = tb_CharacterInfo.Manager.GetItemByIndex(PlayerLevel.Value);
			// Without a row for the level, the whole accumulated total is returned.
			if (info == null) return PlayerExp.Value;
			// For example, a total of 350 at a level whose row starts at TotalExp 300 gives 50. A
			// total below the row's start is clamped to 0.
			int exp = PlayerExp.Value - info.TotalExp;
			return exp < 0 ? 0 : exp;
		}

		public void SetUserNickName(string _nickName)
		{
			nickName = _nickName;
		}

		public void SetPlayerTier(int _tier)
		{
			tier = _tier;
		}

		public int GetPlayerTier()
		{
			return tier;
		}
		#endregion

		#region 능력치
		/// <summary>
		/// 플레이어 레벨 능력치 + 장착 아이템 + 세트 보너스.
		/// </summary>
		public float GetTotalAbility(BF_Enum.eAbilityType _abilityType)
		{
			var itemData = BF_DataManager.Instance.itemData;
			float ability = 0f;

			var info = tb_CharacterInfo.Manager.GetItemByIndex(PlayerLevel.Value);
			if (info != null)
			{
				ability = GetCharacterAbility(info, _abilityType);
				// Only the level's base value is scaled down for percent-type abilities; item and
				// set values are added as they are.
				if (itemData.CheckPercentAbilityType(_abilityType))
					ability /= BF_Define.ABILITY_DIVISION_VALUE;
			}

			var inventory = GameIoc.InventoryViewModel;
			// Each equipped item adds its own value for this ability type.
			foreach (var equip in inventory.GetEquipItemList())
			{
				ability += inventory.GetHaveItemAbility(equip, (int)_abilityType);
			}

			return ability + itemData.GetItemSetAbility(_abilityType);
		}

		/// <summary>
		/// 릴 속도 보너스 비율. 이 테이블들에는 속도 능력치 열이 없어 0이다.
		/// </summary>
		public float GetReelSpeed()
		{
			return 0f;
		}

		/// <summary>
		/// Maps an ability type to its column in the level row. Types without a case give 0.
		/// </summary>
		private static int GetCharacterAbility(tb_CharacterInfo c, BF_Enum.eAbilityType _abilityType)
		{
			switch (_abilityType)
			{
				case BF_Enum.eAbilityType.Atk: return c.Atk;
				case BF_Enum.eAbilityType.Str: return c.Str;
				case BF_Enum.eAbilityType.CriRate: return c.CriRate;
				case BF_Enum.eAbilityType.CriDamage: return c.CriDmg;
				case BF_Enum.eAbilityType.AddDamage: return c.AddDmg;
				case BF_Enum.eAbilityType.FeverDamage: return c.FeverDmg;
				case BF_Enum.eAbilityType.FeverCriRate: return c.FeverCriRate;
				case BF_Enum.eAbilityType.FeverCriDamage: return c.FeverCriDmg;
				case BF_Enum.eAbilityType.RareRate: return c.RareRate;
				case BF_Enum.eAbilityType.BigFishRate: return c.BigFishRate;
				case BF_Enum.eAbilityType.LineLength: return c.LineLength;
				case BF_Enum.eAbilityType.Elasticity: return c.Elasticity;
				case BF_Enum.eAbilityType.AddExpRate: return c.AddExpIncrease;
				case BF_Enum.eAbilityType.AddCoinRate: return c.AddCoinIncrease;
				case BF_Enum.eAbilityType.GrowthTimeDec: return c.GrowthTimeDec;
				case BF_Enum.eAbilityType.AccuracyRate: return c.AccuracyRate;
				case BF_Enum.eAbilityType.BleedingRateDecResit: return c.BleedingRateDecResit;
				case BF_Enum.eAbilityType.StunRateDecResit: return c.StunRateDecResit;
				case BF_Enum.eAbilityType.SlowRateDecResit: return c.SlowRateDecResit;
				case BF_Enum.eAbilityType.WeakRateDecResit: return c.WeakRateDecResit;
				case BF_Enum.eAbilityType.BleedingTimeDecResit: return c.BleedingTimeDecResit;
				case BF_Enum.eAbilityType.StunTimeDecResit: return c.StunTimeDecResit;
				case BF_Enum.eAbilityType.SlowTimeDecResit: return c.SlowTimeDecResit;
				case BF_Enum.eAbilityType.WeakTimeDecResit: return c.WeakTimeDecResit;
				case BF_Enum.eAbilityType.FeverGaugeDecResit: return c.FeverGaugeDecResit;
				case BF_Enum.eAbilityType.ResurrectionRateDec: return c.ResurrectionRateDec;
				case BF_Enum.eAbilityType.HpRecoveryDec: return c.HpRecoveryDec;
				case BF_Enum.eAbilityType.NormalFeverInc: return c.NormalFeverIncrease;
				case BF_Enum.eAbilityType.HighFeverInc: return c.HighFeverIncrease;
				case BF_Enum.eAbilityType.DamageInc: return c.DamageIncrease;
				case BF_Enum.eAbilityType.DragLength: return c.DragLength;
				case BF_Enum.eAbilityType.FinalPinDamageInc: return c.FinalPinDmgIncrease;
			}
			return 0;
		}
		#endregion

		#region 가방 칸
		public void SetInventorySlotCount(int _count)
		{
			inventorySlotCount = _count;
		}

		public int GetInventorySlotCount()
		{
			return inventorySlotCount;
		}

		public void SetInventorySlotAddTimes(int _times)
		{
			inventorySlotAddTimes = _times;
		}

		public int GetInventorySlotAddTimes()
		{
			return inventorySlotAddTimes;
		}

		/// <summary>
		/// 구매 횟수 번째의 추가 칸 수만큼 늘린다 (표를 넘으면 마지막 값).
		/// </summary>
		public void AddInventorySlotCount()
		{
			var addCounts = BF_Define.ADD_INVENTORY_SLOT_COUNT;
			// The purchase count picks the entry, and the last entry is reused once the count
			// passes the table's end. With three entries, the third purchase and every later one
			// add the last entry's count.
			int idx = inventorySlotAddTimes < addCounts.Length ? inventorySlotAddTimes : addCounts.Length - 1;
			inventorySlotCount += addCounts[idx];
			// The count rises after the lookup, so the first purchase uses entry 0.
			inventorySlotAddTimes++;
		}

		public bool IsMaxInventorySlot()
		{
			// A count equal to the maximum already counts as full.
			return BF_Define.MAX_INVENTORY_SLOT_COUNT <= inventorySlotCount;
		}
		#endregion

		#region 스테이지
		public void SetStageData(tb_Stage _tbStage)
		{
			tbStage = _tbStage;
		}

		public tb_Stage GetTbStage()
		{
			return tbStage;
		}

		public void SaveLastPlayStageListIndex(int _listIndex)
		{
			BF_PlayerPrefs.SetInt(KEY_LAST_PLAY_STAGE_LIST_INDEX, _listIndex);
		}

		public int LoadLastPlayStageListIndex()
		{
			// When nothing has been saved, 0 is read.
			return BF_PlayerPrefs.GetInt(KEY_LAST_PLAY_STAGE_LIST_INDEX, 0);
		}

		/// <summary>
		/// 스테이지 선택 응답의 스테이지별 정보(기록, 별, 보상, 재도전, 레이더 확률)를 반영한다.
		/// </summary>
		public void UpdateStageExtra(StageSelectService.ResponseContext _res)
		{
			// A null response or a null list leaves all stage data unchanged.
			if (_res == null || _res.stage_extras == null) return;
			foreach (var extra in _res.stage_extras)
			{
				// The stage's previous entry is replaced whole. Retry counts and radar rates keep
				// their old values when the new entry leaves them null.
				stageExtras[extra.stage_idx] = extra;
				if (extra.retry_info != null) SetRetryCount(extra.stage_idx, extra.retry_info.count);
				if (extra.predator_rate != null) SetRadarRate(extra.stage_idx, extra.predator_rate);
			}
		}

		public List<FishWRPInfo> GetStageFishRecord(int _stageIndex)
		{
			StageSelectService.StageExtraInfo extra;
			if (stageExtras.TryGetValue(_stageIndex, out extra) && extra.fish_wrps != null) return extra.fish_wrps;
			// A stage without data gives a new empty list, so callers can count or search without
			// checking for null.
			return new List<FishWRPInfo>();
		}

		public int GetHaveFishHistoryCountForStage(int _stageIndex)
		{
			// A fish counts as caught when its recorded best length is above 0.
			return GetStageFishRecord(_stageIndex).FindAll(x => 0 < x.player_max_length).Count;
		}

		public bool GetHaveBossFishHistoryForStage(int _stageIndex)
		{
			return GetStageFishRecord(_stageIndex).Exists(x =>
			{
				if (x.player_max_length <= 0) return false;
				var tbFish = tb_Fish.Manager.GetItemByIndex(x.fish_idx);
				// A fish missing from the fish table does not count as a boss.
				return tbFish != null && tbFish.IsBoss();
			});
		}

		public int GetStageAchieveStartCount(int _stageIndex)
		{
			StageSelectService.StageExtraInfo extra;
			return stageExtras.TryGetValue(_stageIndex, out extra) ? extra.star_count : 0;
		}

		public bool IsStageRewardComplete(int _stageIndex)
		{
			StageSelectService.StageExtraInfo extra;
			return stageExtras.TryGetValue(_stageIndex, out extra) && extra.clear_rewarded != 0;
		}

		public void SetStageRewardComplete(int _stageIndex)
		{
			StageSelectService.StageExtraInfo extra;
			if (!stageExtras.TryGetValue(_stageIndex, out extra))
			{
				// A stage with no server entry gets a bare one to hold the flag. A later
				// UpdateStageExtra with that stage replaces it with the server's entry.
				extra = new StageSelectService.StageExtraInfo { stage_idx = _stageIndex };
				stageExtras[_stageIndex] = extra;
			}
			extra.clear_rewarded = 1;
		}

		public void SetRetryCount(int _stageIndex, int _count)
		{
			retryCounts[_stageIndex] = _count;
		}

		public int GetRetryCount(int _stageIndex)
		{
			int count;
			// A stage never set reports 0 retries.
			return retryCounts.TryGetValue(_stageIndex, out count) ? count : 0;
		}
		#endregion

		#region 포식자 레이더
		public void SetRadarRate(int _stageIndex, PredatorRateInfo _rate)
		{
			// A null rate is ignored, so the stage keeps its previous rate.
			if (_rate != null) radarRates[_stageIndex] = _rate;
		}

		/// <summary>
		/// 레이더 종류별 등장 확률 (0 Normal: rate_0, 1 Premium: rate_1).
		/// </summary>
		public int GetRadarRate(int _stageIndex, int _radarType)
		{
			PredatorRateInfo rate;
			// A stage with no rate gives 0 for every radar type.
			if (!radarRates.TryGetValue(_stageIndex, out rate)) return 0;
			// Any type other than Premium reads rate_0.
			return _radarType == (int)BF_Enum.eRadarType.Premium ? rate.rate_1 : rate.rate_0;
		}

		/// <summary>
		/// 저장된 설정 (처음이면 꺼진 설정을 만든다). 호출한 쪽이 고치면 그대로 반영된다.
		/// </summary>
		public PredatorRadarData GetPredatorRadar(int _stageIndex)
		{
			PredatorRadarData data;
			if (!predatorRadars.TryGetValue(_stageIndex, out data))
			{
				// The new entry is stored before it is returned, so later calls and the caller's
				// edits share the same object.
				data = new PredatorRadarData { stageIndex = _stageIndex };
				predatorRadars[_stageIndex] = data;
			}
			return data;
		}

		/// <summary>
		/// 설정 화면의 값을 복사해 저장한다. 선택한 레이더의 지불 방식이 selectRadarCostType이 된다.
		/// </summary>
		public void SetPredatorRadar(PredatorRadarData _data)
		{
			var data = GetPredatorRadar(_data.stageIndex);
			data.active = _data.active;
			data.radarType = _data.radarType;
			// Both arrays are copied element by element into the stored arrays. CopyTo throws when
			// a source array is longer than the stored one.
			_data.radarCostType.CopyTo(data.radarCostType, 0);
			_data.failCount.CopyTo(data.failCount, 0);
			// For example, with radarType 1, the cost type at index 1 becomes the selected one.
			data.selectRadarCostType = data.radarCostType[(int)data.radarType];
		}

		/// <summary>
		/// 켜 둔 레이더로 실패한 횟수.
		/// </summary>
		public void AddPredatorRadarFailCount(int _stageIndex)
		{
			var data = GetPredatorRadar(_stageIndex);
			// Failures count only while the radar is on, and only against the selected radar type.
			if (data.active) data.failCount[(int)data.radarType]++;
		}

		public void ResetPredatorRadarFailCount(int _stageIndex)
		{
			var data = GetPredatorRadar(_stageIndex);
			// Only the selected type's count is cleared, whether or not the radar is on; the other
			// types keep theirs.
			data.failCount[(int)data.radarType] = 0;
		}
		#endregion
	}
}
