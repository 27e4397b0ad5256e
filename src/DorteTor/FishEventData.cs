/*
 * Runs timed fish events during a fight. Each UpdateFishEvent call advances the timers. At a
 * global interval, CheckFishEventCondition first tests the fish's own condition rows: HP percent,
 * distance or tension must fall inside a min–max band, then a probability roll decides. If no
 * event is active after that, it makes a weighted pick from the fish's event group. SetFishEvent
 * loads the chosen event row and fills the ability map that FishData.GetTotalFishAbility reads
 * back through GetFishEventAbility. It also applies per-type setup and swaps the fish icon for the
 * event icon. Init must run before anything that touches inGame, and InitFishEvent(tb_Fish) once
 * per fish.
 */
using System.Collections.Generic;
using BaseFrame;
using DorteTor.Data;
using UnityEngine;

namespace DorteTor
{
    public class FishEventData
    {
        private FF_InGame_Ui                                                                                inGame;
        private eFishEventType                                                                              fishEventType;
        private eFishStatusType                                                                             fishStatusType;
        /// <summary>
        /// Keyed by condition group id from the fish row; one condition row per group.
        /// </summary>
        private Dictionary<int, tb_FishEventCondition>                                                      dicTbFishEventCondition;
        private Dictionary<int, bool>                                                                       normalEventConditionActiveHistory; // FishEventConditionData.tsv : FishEventGroup 별 한번씩만 이벤트 적용
        private List<tb_FishEventGroupCondition>                                                            tbFishEventGroupConditionList;
        private List<tb_FishEventGroupCondition>                                                            fishEventGroupConditionList;
        /// <summary>
        /// Per-event weights for the group roll; one slot per column of the group table's AddRate,
        /// FishEventRate and FishEventIndex arrays.
        /// </summary>
        private int[]                                                                                       fishEventGroupRate;
        private tb_FishEventListEx                                                                          tbFishEvent;
        private Dictionary<BF_Enum.eFishAbilityType, float>                                                 dicFishEventAbility;
        /// <summary>
        /// Counts up to the global FISH_EVENT_CHECK_TIME and restarts at zero after each check.
        /// </summary>
        private float                                                                                       checkEventTime;                 // 조건 체크 확인 시간
        /// <summary>
        /// Seconds since the current event started; compared with maxEventTime and shown on the
        /// time bar.
        /// </summary>
        private float                                                                                       flowEventTime;                  // 이벤트 유지 시간
        /// <summary>
        /// Duration of the current event, drawn between the row's MinTime and MaxTime before
        /// SetFishEvent is called.
        /// </summary>
        private float                                                                                       maxEventTime;                   // 이벤트 최대 유지 시간
        private int                                                                                         eventIndex;
        /// <summary>
        /// HP added per recovery tick, worked out in SetFishEvent from the total recovery and the
        /// event length.
        /// </summary>
        private float                                                                                       fishHpRecoveryValue;
        private float                                                                                       flowEventHpRecoveryTime;
        /// <summary>
        /// Damage per Runaway tick, taken as a fraction of the fish's current HP and recomputed
        /// after every tick.
        /// </summary>
        private float                                                                                       runawayDamageValue;
        private float                                                                                       flowEventRunawayTime;
        /// <summary>
        /// Resurrection events fired for the current fish, capped by the fish row's
        /// ResurrectionCount and reset by InitFishEvent(tb_Fish).
        /// </summary>
        private int                                                                                         resurrectionCount;

        /// <summary>
        /// Set to true when a Jumping or ResetCombo event starts; this class never clears them.
        /// </summary>
        public bool                                                                                         isEnableJumpMotionForFishEventJumping;
        public bool                                                                                         isEnableJumpMotionForFishEventResetCombo;

        /// <summary>
        /// Multiplier stack count read by FishData.GetTotalFishAbility; each stack applies the
        /// angry abilities once more.
        /// </summary>
        public int                                                                                          angryStackCount;
        /// <summary>
        /// Filled by the first Angry event of a fish and kept, even through InitFishEvent(), until
        /// InitFishEvent(tb_Fish) clears it.
        /// </summary>
        public Dictionary<BF_Enum.eFishAbilityType, float>                                                  dicFishEventAngryAbility;

        /// <summary>
        /// True when the running event came from a fish condition row, false when it came from the
        /// group roll; only group-roll events let condition checks keep running during the event.
        /// </summary>
        private bool isNormalConditionEvent;

        public void Init(FF_InGame_Ui _inGame)
        {
            // Only the first non-null view is kept; later calls do not replace it.
            if (null == inGame)
                inGame = _inGame;
        }

        public FishEventData()
        {
            dicTbFishEventCondition             = new Dictionary<int, tb_FishEventCondition>();
            normalEventConditionActiveHistory   = new Dictionary<int, bool>();     // FishEventConditionData.tsv : FishEventGroup 별 한번씩만 이벤트 적용
            // The rate array length comes from the first group-condition row, so the raw table
            // must hold at least one entry or the List indexer throws.
            var tbFishEventGroupConditionRaw = TableData.Instance.GetFishEventGroupConditionRaw();
            tbFishEventGroupConditionList       = new List<tb_FishEventGroupCondition>();
            foreach (var item in tbFishEventGroupConditionRaw)
            {
                tbFishEventGroupConditionList.Add(item.Value);
            }
            fishEventGroupRate                  = new int[tbFishEventGroupConditionList[0].AddRate.Length];
            fishEventGroupConditionList         = new List<tb_FishEventGroupCondition>();
            dicFishEventAbility                 = new Dictionary<BF_Enum.eFishAbilityType, float>();
            dicFishEventAngryAbility            = new Dictionary<BF_Enum.eFishAbilityType, float>();
        }

        /// <summary>
        /// Ends any running event and returns the UI to the fish icon; it does not clear the
        /// condition maps or the angry state.
        /// </summary>
        public void InitFishEvent()
        {
            fishEventType                   = eFishEventType.None;
            dicFishEventAbility.Clear();

            for (int i = 0; i < fishEventGroupRate.Length; i++)
            {
                fishEventGroupRate[i]       = 0;
            }

            checkEventTime                  = 0.0f;
            flowEventTime                   = 0.0f;
            maxEventTime                    = 0.0f;
            isNormalConditionEvent          = false;

            inGame.fishInfo.fishIconObj.SetActive(true);
            inGame.fishInfo.fishEventParent.SetActive(false);
        }

        public void InitFishEvent(tb_Fish _tbFish)
        {
            InitFishEvent();

            dicTbFishEventCondition.Clear();
            normalEventConditionActiveHistory.Clear();

            // Only positive group ids are used. A repeated id makes Dictionary.Add throw, so each
            // id must appear once per fish.
            for (int i = 0; i < _tbFish.ConditionEventGroup.Length; i++)
            {
                if (0 < _tbFish.ConditionEventGroup[i])
                {
                    normalEventConditionActiveHistory.Add(_tbFish.ConditionEventGroup[i], false);

                    var _tbFishEventCondition   = TableData.Instance.GetFishEventCondition(_tbFish.ConditionEventGroup[i]);
                    dicTbFishEventCondition.Add(_tbFish.ConditionEventGroup[i], _tbFishEventCondition);
                }
            }

            fishEventGroupConditionList.Clear();

            // These rows only shift the group-roll weights; they never start an event themselves.
            for (int i = 0; i < _tbFish.EventRateChange.Length; i++)
            {
                if (0 < _tbFish.EventRateChange[i])
                {
                    var _tbFishEventGroupcondition  = TableData.Instance.GetFishEventGroupCondition(_tbFish.EventRateChange[i]);
                    fishEventGroupConditionList.Add(_tbFishEventGroupcondition);
                }
            }

            angryStackCount = 0;
            dicFishEventAngryAbility.Clear();

            resurrectionCount               = 0;
        }

        public eFishEventType GetFishEventType()
        {
            return fishEventType;
        }

        public bool IsFishEventType(eFishEventType _eFishEventType)
        {
            return (fishEventType == _eFishEventType) ? true : false;
        }

        /// <summary>
        /// Each entry whose value lies in its band rolls its own chance, and the first success with
        /// a positive MaxTime replaces any running event and stops the loop. Outside the band, an
        /// entry's used-flag is cleared so it can fire again.
        /// </summary>
        private void CheckFishEventCondition()
        {
            eFishEventConditionType conditionType    = eFishEventConditionType.None;
            float conditionCompareValue               = 0.0f;
            float randomValue                       = 0.0f;
            foreach (KeyValuePair<int, tb_FishEventCondition> tbFishEventCondition in dicTbFishEventCondition)
            {
                // For a type other than the three below, the compare value carried over from the
                // previous entry, or 0, is used.
                conditionType = (eFishEventConditionType)tbFishEventCondition.Value.CondType;

                // 컨디션 타입에 따른 기준이 되는 값 뽑아낸 후 셋팅
                if (conditionType == eFishEventConditionType.FishHp)
                {
                    // Percent of max HP, e.g. 30 of 120 HP gives 25; the group rows below compare
                    // raw HP instead.
                    conditionCompareValue = (inGame.fish.nowHp / inGame.fish.maxHp) * 100.0f;
                }
                else if (conditionType == eFishEventConditionType.Distance)
                {
                    conditionCompareValue = inGame.fish.nowDistance;
                }

                if (conditionType == eFishEventConditionType.TensionValue)
                    conditionCompareValue = inGame.tensionBar.nowTensionValue;

                // 최대값과 최소값 사이로 충족되는 컨디션일 때 이벤트 발생
                if (tbFishEventCondition.Value.MinValue <= conditionCompareValue && conditionCompareValue <= tbFishEventCondition.Value.MaxValue)
                {
                    // Leaves the whole method, so later entries, the death check and the group
                    // roll are all skipped on this check.
                    if (normalEventConditionActiveHistory[tbFishEventCondition.Key])   // 데이터에 따라 이벤트 발동 기록이 있으면 리턴 (FishEventConditionData.tsv : FishEventGroup 별 한번씩만 이벤트 적용)
                        return;

                    var isResurrection = false;

                    var tbFishEvent = TableData.Instance.GetFishEventList(tbFishEventCondition.Value.FishEventIndex);
                    if (tbFishEvent.EventType == (int)eFishEventType.Resurrection)
                    {
                        isResurrection = true;
                    }

                    // Ordinary events are marked used before the roll, so a failed roll still uses
                    // up the group until its value leaves the band.
                    if (false == isResurrection)
                    {
                        normalEventConditionActiveHistory[tbFishEventCondition.Key] = true;
                    }

                    var fishEventRate = tbFishEventCondition.Value.FishEventRate;

                    if (true == isResurrection)
                    {
                        // Resurrection chance adds the fish's ResurrectionRate ability and
                        // subtracts the player's ResurrectionRateDec, e.g. 0.3 + 0.1 − 0.05 =
                        // 0.35.
                        fishEventRate = tbFishEventCondition.Value.FishEventRate + BF_DataManager.Instance.fishData.GetTotalFishAbility(BF_Enum.eFishAbilityType.ResurrectionRate) - inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.ResurrectionRateDec);
                    }

                    randomValue = BF_Util.RandomRange(0.0f, 1.0f);
                    // The rate is compared with a value drawn between 0 and 1, so a rate of 0.35
                    // means about a 35% chance.
                    if (randomValue < fishEventRate)                   // 설정 퍼센트 확률을 뚫었음.
                    {
                        if (0.0f < tbFishEventCondition.Value.MaxTime)
                        {
                            if (true == isResurrection)
                            {
                                normalEventConditionActiveHistory[tbFishEventCondition.Key] = true;

                                // After the fish's ResurrectionCount has been used up, a won roll
                                // starts nothing.
                                if (resurrectionCount < inGame.fish.tbFish.ResurrectionCount)
                                {
                                    resurrectionCount++;                    // 부활 카운트 증가
                                }
                                else
                                {
                                    return;
                                }
                            }

                            // Stops the pending icon shrink from a previous event before this one
                            // resets the state.
                            inGame.fishInfo.CancelInvokeFishEventIconDeduction();

                            // Resetting first clears the old event's abilities and timers before
                            // the new row is applied.
                            InitFishEvent();
                            maxEventTime = BF_Util.RandomRange(tbFishEventCondition.Value.MinTime, tbFishEventCondition.Value.MaxTime);
                            SetFishEvent(tbFishEventCondition.Value.FishEventIndex, true);
                            break;
                        }        
                    }
                    else
                    {
                        if (true == isResurrection)
                        {
                            normalEventConditionActiveHistory[tbFishEventCondition.Key] = true;
                        }
                    }
                }
                else
                {
                    normalEventConditionActiveHistory[tbFishEventCondition.Key] = false;               // 재활성화
                }
            }

            // A dead fish ends any event except Resurrection, which is the one that may bring it
            // back.
            if (true == inGame.fish.IsDie() && fishEventType != eFishEventType.Resurrection)
            {
                InitFishEvent();
                return;
            }

            // The group roll runs only when no event is active, whether none was active or none
            // was just started above.
            if (eFishEventType.None == fishEventType)
            {
                foreach (var item in fishEventGroupConditionList)
                {
                    conditionType = (eFishEventConditionType)item.CondType;

                    // 컨디션 타입에 따른 기준이 되는 값 뽑아낸 후 셋팅
                    if (conditionType == eFishEventConditionType.FishHp)
                    {
                        conditionCompareValue = inGame.fish.nowHp;
                    }
                    else if (conditionType == eFishEventConditionType.Distance)
                    {
                        conditionCompareValue = inGame.fish.nowDistance;
                    }

                    if (conditionType == eFishEventConditionType.TensionValue)
                        conditionCompareValue = inGame.tensionBar.nowTensionValue;

                    // 최대값과 최소값 사이로 충족되는 컨디션일 때 클로벌 확률에 가중치 변경
                    if (item.MinValue <= conditionCompareValue && conditionCompareValue <= item.MaxValue)
                    {
                        // 타입 이벤트 변경 확률 Add
                        for (int i = 0; i < fishEventGroupRate.Length; i++)
                        {
                            // The first group-condition row in range sets the weight offsets; its
                            // values overwrite the slots instead of adding to them.
                            fishEventGroupRate[i] = item.AddRate[i];
                        }

                        break;
                    }
                }

                // 글로벌 그룹 계산(거리, hp, 긴장도에 따른 각 이벤트별 확률 가중치가 반영된 글로벌 확률)
                int fishGroupIndex                  = BF_DataManager.Instance.fishData.GetFishGroupEventIndex();
                var fishEventTable                  = TableData.Instance.GetFishEventGroup(fishGroupIndex);

                int maxProbability                  = 0;
                int randomProbability               = 0;

                int count                           = fishEventGroupRate.Length;  // 이벤트 총 갯수

                for (int i = 0; i < count; i++)
                {
                    // The base weights from the fish's group table are added, and a negative sum
                    // is raised to 0 so that slot cannot be picked.
                    fishEventGroupRate[i] += fishEventTable.FishEventRate[i];
                    fishEventGroupRate[i] = (fishEventGroupRate[i] < 0) ? 0 : fishEventGroupRate[i];

                    maxProbability += fishEventGroupRate[i];
                }

                // Worked example: weights [10, 0, 30] give a maximum of 40. A draw of 25 passes
                // the running totals 10 and 10 and stops at 40, so slot 2 is picked; slot 1 with
                // weight 0 can never be chosen.
                randomProbability = BF_Util.RandomRange(0, maxProbability);

                int probRange = 0;

                for (int i = 0; i < count; i++)
                {
                    probRange += fishEventGroupRate[i];

                    if (randomProbability < probRange)
                    {
                        // A chosen slot with no event index or no positive MaxTime starts nothing,
                        // and the roll still ends.
                        if (0 < fishEventTable.FishEventIndex[i]
                            && 0.0f < fishEventTable.MaxTime[i])
                        {
                            maxEventTime = BF_Util.RandomRange(fishEventTable.MinTime[i], fishEventTable.MaxTime[i]);
                            SetFishEvent(fishEventTable.FishEventIndex[i], false);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value as a fraction, e.g. a stored 20 gives 0.2. It gives 0 while no event
        /// runs or when the event has no entry for this type.
        /// </summary>
        public float GetFishEventAbility(BF_Enum.eFishAbilityType _eFishEventAbilityType)
        {
            float value = 0.0f;

            if (fishEventType != eFishEventType.None)
            {
                if(dicFishEventAbility.ContainsKey(_eFishEventAbilityType))
                    value = dicFishEventAbility[_eFishEventAbilityType];
            }

            return value / 100;
        }

        /// <summary>
        /// Same scaling as GetFishEventAbility; the angry values count only while some event is
        /// active.
        /// </summary>
        public float GetFishEventAngryAbility(BF_Enum.eFishAbilityType _eFishEventAbilityType)
        {
            float value = 0.0f;

            if (fishEventType != eFishEventType.None)
            {
                if (dicFishEventAngryAbility.ContainsKey(_eFishEventAbilityType))
                    value = dicFishEventAngryAbility[_eFishEventAbilityType];
            }

            return value / 100;
        }

        private void SetFishEvent(int _fishEventIndex, bool _isNormalConditionEvent)
        {
            isNormalConditionEvent              = _isNormalConditionEvent;
            eventIndex                          = _fishEventIndex;
            flowEventTime                       = 0.0f;

            tbFishEvent                         = TableData.Instance.GetFishEventList(eventIndex);
            fishEventType                       = (eFishEventType)tbFishEvent.EventType;

            // The ability map must be filled before the switch below, because HpRecovery and
            // Resurrection read it back through GetTotalFishAbility and GetFishEventAbility. If a
            // type repeats within the row, only its first value is kept.
            for (int i = 0; i < tbFishEvent.AbilityType_Normalized.Length; i++)
            {
                if (tbFishEvent.AbilityType_Normalized[i] != BF_Enum.eFishAbilityType.None)
                {
                    if (!dicFishEventAbility.ContainsKey(tbFishEvent.AbilityType_Normalized[i]))
                        dicFishEventAbility.Add(tbFishEvent.AbilityType_Normalized[i], tbFishEvent.AbilityValue_Normalized[i]);
                }
            }       
            
            switch(fishEventType)
            {
                case eFishEventType.Angry:
                    {
                        // Only the first Angry event of a fish fills this map; later Angry events
                        // leave it unchanged.
                        if (dicFishEventAngryAbility.Count == 0)
                        {
                            for (int i = 0; i < tbFishEvent.AbilityType_Normalized.Length; i++)
                            {
                                if (tbFishEvent.AbilityType_Normalized[i] != BF_Enum.eFishAbilityType.None)
                                {
                                    dicFishEventAngryAbility.Add(tbFishEvent.AbilityType_Normalized[i], tbFishEvent.AbilityValue_Normalized[i]);
                                }
                            }
                        }
                        
                    }
                    break;
                case eFishEventType.HpRecovery:
                    {
                        float recoveryHpValue               = BF_DataManager.Instance.fishData.GetTotalFishAbility(BF_Enum.eFishAbilityType.HpRecovery) * (1.0f - inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.HpRecoveryDec));
                        float fishStatusTime                = BF_App.Instance.GetGlobal(BF_Enum.eGlobal.FISH_STATUS_BLEEDING_OR_HPRECOVERY_CHECK_DURING_TIME);
                        // Spreads the total over the number of ticks, e.g. 300 HP over a 10 s
                        // event with 2 s ticks is 5 ticks of 60.
                        fishHpRecoveryValue                 = recoveryHpValue / (maxEventTime / fishStatusTime);
                        flowEventHpRecoveryTime             = 0.0f;
                    }
                    break;
                case eFishEventType.Jumping:
                    {
                        isEnableJumpMotionForFishEventJumping                   = true;
                    }
                    break;
                case eFishEventType.ResetCombo:
                    {
                        isEnableJumpMotionForFishEventResetCombo                = true;
                        inGame.tensionBar.SetComboCount(0);
                    }
                    break;
                case eFishEventType.Runaway:
                    {
                        float rate              = BF_App.Instance.GetGlobal(BF_Enum.eGlobal.FISH_HAVE_HP_DEC_RATE_FOR_FISH_EVENT_RUN_AWAY);
                        // The damage for the first tick is fixed now from current HP;
                        // UpdateFishEvent recomputes it after each tick.
                        runawayDamageValue      = inGame.fish.nowHp * rate;
                        flowEventRunawayTime    = 0.0f;
                    }
                    break;
                case eFishEventType.Resurrection:
                    {
                        // Restores a share of max HP taken from this event's own HpRecovery
                        // ability, e.g. max 1000 × 0.5 gives 500.
                        var recoveryHpValue     = inGame.fish.maxHp * GetFishEventAbility(BF_Enum.eFishAbilityType.HpRecovery);
                        inGame.SetFishResurrection(recoveryHpValue);
                    }
                    break;
                default:
                    break;
            }

            inGame.fishInfo.fishIconObj.SetActive(false);
            inGame.fishInfo.fishEventParent.SetActive(true);

            SetFishEventIcon();
            // Restores full size before the expand effect starts.
            inGame.fishInfo.fishEventParent.transform.localScale = Vector3.one;
            inGame.fishInfo.SetFishEventIconExpand();
        }

        /// <summary>
        /// Ends the event only when it is of the given type; any other running event is left alone.
        /// </summary>
        public void CancelFishEvent(eFishEventType _fishEventType)
        {
            if (IsFishEventType(_fishEventType))
                InitFishEvent();
        }

        public void UpdateFishEvent()
        {
            if (fishEventType == eFishEventType.None)
            {
                CheckUpdateFishEventCondition();
            }
            else
            {
                // Condition rows are checked during a group-roll event, so they can replace it; an
                // event started by a condition row blocks further checks until it ends.
                if (false == isNormalConditionEvent)
                    CheckUpdateFishEventCondition();

                flowEventTime += Time.deltaTime;

                if (IsFishEventType(eFishEventType.HpRecovery) && 0.0f < fishHpRecoveryValue)
                {
                    flowEventHpRecoveryTime += Time.deltaTime;

                    // A tick fires once the elapsed time passes the global tick length; the
                    // counter then restarts at zero, so leftover time is not carried over.
                    if (BF_App.Instance.GetGlobal(BF_Enum.eGlobal.FISH_STATUS_BLEEDING_OR_HPRECOVERY_CHECK_DURING_TIME) < flowEventHpRecoveryTime)
                    {
                        flowEventHpRecoveryTime = 0.0f;
                        SetHpRecoveryEffect();
                    }
                }
                else if (IsFishEventType(eFishEventType.Runaway) && 0.0f < runawayDamageValue)
                {
                    flowEventRunawayTime += Time.deltaTime;

                    if(BF_App.Instance.GetGlobal(BF_Enum.eGlobal.FISH_STATUS_BLEEDING_OR_HPRECOVERY_CHECK_DURING_TIME) < flowEventRunawayTime)
                    {
                        flowEventRunawayTime = 0.0f;
                        SetHpDamageEffect();
                        float rate = BF_App.Instance.GetGlobal(BF_Enum.eGlobal.FISH_HAVE_HP_DEC_RATE_FOR_FISH_EVENT_RUN_AWAY);
                        runawayDamageValue = inGame.fish.nowHp * rate;
                    }
                }

                SetFishEventTimeBar(flowEventTime);

                // Once past maxEventTime, only the icon shrink is triggered; the event state
                // itself is not reset here.
                if (maxEventTime < flowEventTime)
                {
                    inGame.fishInfo.SetFishEventIconReduction();
                }

            }
        }

        private void CheckUpdateFishEventCondition()
        {
            // The check timer is paused while a fighting event is running.
            if (inGame.GetFightingEvent() != eFightingEvent.None)
                return;

            checkEventTime                                          += Time.deltaTime;

            if (checkEventTime > BF_App.Instance.GetGlobal(BF_Enum.eGlobal.FISH_EVENT_CHECK_TIME))
            {
                checkEventTime                                      = 0.0f;
                CheckFishEventCondition();
            }
        }

        private void SetHpRecoveryEffect()
        {
            Transform effect = BF_PoolManager.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, "Effect_Recovery", true);
            effect.GetComponent<FF_InGame_EffectRecovery>().Init(inGame, (int)fishHpRecoveryValue);

            inGame.fish.AddFishHp(fishHpRecoveryValue);
        }

        private void SetHpDamageEffect()
        {
            Transform effect = BF_PoolManager.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, "Effect_EventDamage", true);
            effect.GetComponent<FF_InGame_EffectEventDamage>().Init(inGame, inGame.fish.maxHp, (int)runawayDamageValue);

            inGame.fish.AddFishDamage(runawayDamageValue);
        }

        public void SetFishEventIcon()
        {
            // The icon sprite name is built from the event type's numeric value.
            inGame.fishInfo.iconFishEvent.spriteName = string.Format("fishEvent_{0}", ((int)fishEventType));
        }

        private void SetFishEventTimeBar(float _flowEventTime)
        {
            float _current                          = _flowEventTime;
            // Fill is the elapsed share, e.g. 3 s of a 6 s event gives 0.5.
            float _amount                           = _current / maxEventTime;

            inGame.fishInfo.fishEventTimeBar.fillAmount       = _amount;
        }

        /// <summary>
        /// Returns 0 while no event runs, even if an old duration is still stored.
        /// </summary>
        public float GetMaxEventTime()
        {
            float maxTime           = 0.0f;
            if(fishEventType != eFishEventType.None)
                maxTime                 = maxEventTime;

            return maxTime; 
        }

        // 치트키 이벤트 강제 적용
        public void Cheat_SetFishEvent(int _testEventIndex)
        {
            // Forces an event with a fixed 2 s length, marked as a condition event, and only when
            // no event is running.
            if (eFishEventType.None == fishEventType)
            {
                maxEventTime = 2.0f;
                SetFishEvent(_testEventIndex, true);
            }
        }
    }
}
