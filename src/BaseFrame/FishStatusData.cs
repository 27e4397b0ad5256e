/*
 * Tracks up to five timed status effects on the fish in play, one slot per status type. Each slot
 * holds the table index of the effect now running, or 0 when it is empty. SetReserveFishStatus
 * looks up a status definition and hands it to SetFishStatus. SetFishStatus rolls the chance with
 * partner skill buffs and fish and player abilities applied; on success it sets the slot's damage
 * and duration, shows it through inGame.fishInfo and may chain further statuses. UpdateFishStatus
 * has to run every frame to tick periodic damage on slot 1 and to clear slots whose duration has
 * run out. Init must come first, because setting, clearing and damaging a status all go through
 * inGame.
 */
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using BF_Enum = BaseFrame.BF_Enum;
using Data = DorteTor.Data;

namespace BaseFrame
{
    public class FishStatusData
    {
        /// <summary>
        /// Game scene set once by Init; it supplies the fish, its info panel and the player's
        /// abilities.
        /// </summary>
        private FF_InGame_Ui inGame;

        /// <summary>
        /// For each status type, the table index of the running effect, with 0 meaning none.
        /// IsPlayFishStatusType and UpdateFishStatus treat any positive value as active.
        /// </summary>
        private int[] statusList;
        /// <summary>
        /// For each status type, the damage dealt per tick, with partner buff increases already
        /// included.
        /// </summary>
        private int[] statusDamage;

        /// <summary>
        /// Time since the last periodic damage tick; only slot 1 uses it.
        /// </summary>
        private float[] checkStatusTime;
        /// <summary>
        /// Elapsed time of the running effect, compared with maxStatusTime to decide when it
        /// expires.
        /// </summary>
        private float[] flowStatusTime;
        private float[] maxStatusTime;

        public FishStatusData()
        {
            // Every array has length 5, so any status type used as an index must be 0 to 4.
            this.statusList = new int[5];
            this.statusDamage = new int[5];
            this.flowStatusTime = new float[5];
            this.maxStatusTime = new float[5];
            this.checkStatusTime = new float[5];
        }

        public void Init(FF_InGame_Ui _inGame)
        {
            // The first non-null scene is kept, and later calls are ignored.
            if(this.inGame == null)
            {
                this.inGame = _inGame;
            }
        }

        public void InitFishStatus()
        {
            // Clears all five slots, including slot 0, which UpdateFishStatus never ticks.
            for (int i = 0; i < 5; i++)
            {
                InitFishStatus(i);
            }
        }

        public void InitFishStatus(int _statusType)
        {
            this.statusDamage[_statusType] = 0;
            this.flowStatusTime[_statusType] = 0.0f;
            this.maxStatusTime[_statusType] = 0.0f;
            this.checkStatusTime[_statusType] = 0.0f;
            // Besides resetting the data, this hides the status in the fish info panel with a
            // value of 0.
            this.inGame.fishInfo.SetStatusInfo(_statusType, false, 0.0f);
            this.statusList[_statusType] = 0;
        }

        public bool IsPlayFishStatusType(eFishStatusType _eFishStatusType)
        {
            return 0 < this.statusList[(int)_eFishStatusType];
        }

        /// <summary>
        /// Does nothing once the fish is dead. The slot is marked before the roll and cleared again
        /// if the roll fails, unless an effect of that type was already running, which is kept.
        /// </summary>
        public void SetReserveFishStatus(int _statusIndex, eFishStatusBuffType _buffType = eFishStatusBuffType.None)
        {
            if (this.inGame.fish.IsDie())
                return;

            var item = TableData.Instance.GetStatusEffectDef(_statusIndex);

            // Damage is saved as well because SetFishStatus overwrites the slot's damage before it
            // rolls. Without this, a failed roll would leave the old effect running with the new
            // damage.
            int prevStatus = this.statusList[item.StatusEffectType];
            int prevDamage = this.statusDamage[item.StatusEffectType];
            // Written before the roll because SetFishStatus signals failure only by zeroing this
            // slot, which the check below reads.
            this.statusList[item.StatusEffectType] = _statusIndex;
            SetFishStatus(_statusIndex, _buffType);
            if (0 < prevStatus && this.statusList[item.StatusEffectType] == 0)
            {
                this.statusList[item.StatusEffectType] = prevStatus;
                this.statusDamage[item.StatusEffectType] = prevDamage;
            }
        }

        private void SetFishStatus(int _statusIndex, eFishStatusBuffType _buffType)
        {
            // Percentage increases summed over every unlocked buff of the partner skill; they stay
            // 0 for any other buff type.
            float fStatusDamageInc = 0.0f;
            float fStatusDamageRatioInc = 0.0f;
            float fStatusDamageTimeInc = 0.0f;

            if (_buffType == eFishStatusBuffType.Partner_Skill_Active || _buffType == eFishStatusBuffType.Partner_Skill_Auto)
            {
                var skillDesc = GameIoc.PartnerViewModel.GetPartnerSkill();
                switch (_buffType)
                {
                    case eFishStatusBuffType.Partner_Skill_Active:
                        Data.tb_PartnerSkillActiveBuffEx activeBuffEx = null;
                        foreach (var buffDesc in skillDesc.Active.Buffs)
                        {
                            if (buffDesc.Unlocked)
                            {
                                // Each unlocked buff's row is looked up by its skill id, and its
                                // three increases are added to the running totals.
                                activeBuffEx = Data.tb_PartnerSkillActiveBuff.Manager.GetItemBySkillId(buffDesc.SkillId);

                                fStatusDamageInc += activeBuffEx.StatuseffectDamageInc;
                                fStatusDamageRatioInc += activeBuffEx.StatuseffectDamageRatioInc;
                                fStatusDamageTimeInc += activeBuffEx.StatuseffectDamageTimeInc;
                            }
                        }
                        break;
                    case eFishStatusBuffType.Partner_Skill_Auto:
                        Data.tb_PartnerSkillAutoBuffEx autoBuffEx = null;
                        foreach (var buffDesc in skillDesc.Auto.Buffs)
                        {
                            if (buffDesc.Unlocked)
                            {
                                autoBuffEx = Data.tb_PartnerSkillAutoBuff.Manager.GetItemBySkillId(buffDesc.SkillId);

                                fStatusDamageInc += autoBuffEx.StatuseffectDamageInc;
                                fStatusDamageRatioInc += autoBuffEx.StatuseffectDamageRatioInc;
                                fStatusDamageTimeInc += autoBuffEx.StatuseffectDamageTimeInc;
                            }
                        }
                        break;
                }
            }

            Data.tb_StatusEffectDefEx item = TableData.Instance.GetStatusEffectDef(_statusIndex);

            // Damage is raised by a percentage and the increase is truncated. Damage 40 with a 25
            // total increase gives 40 + (int)10.0 = 50; damage 30 with 25 gives 30 + (int)7.5 =
            // 37.
            this.statusDamage[item.StatusEffectType] = item.Damage + (int)(item.Damage * (fStatusDamageInc / 100.0f));

            eFishStatusType fishStatusType = (eFishStatusType)item.StatusEffectType;
            // Chance in percent, raised by the buff percentage. For the four listed types it is
            // then scaled by 1 minus (fish reduction ability minus player resist ability): Ratio
            // 30, no buff, fish 0.2 and player 0.05 give 30 * 0.85 = 25.5. Any other type keeps
            // the buffed chance.
            float fStatusRatio = item.Ratio + (item.Ratio * (fStatusDamageRatioInc / 100.0f));
            switch (fishStatusType)
            {
                case eFishStatusType.Bleeding: fStatusRatio *= 1 - (BF_DataManager.Instance.fishData.GetTotalFishAbility(BF_Enum.eFishAbilityType.BleedingRateDec) - this.inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.BleedingRateDecResit)); break;
                case eFishStatusType.Stun: fStatusRatio *= 1 - (BF_DataManager.Instance.fishData.GetTotalFishAbility(BF_Enum.eFishAbilityType.StunRateDec) - this.inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.StunRateDecResit)); break;
                case eFishStatusType.Slow: fStatusRatio *= 1 - (BF_DataManager.Instance.fishData.GetTotalFishAbility(BF_Enum.eFishAbilityType.SlowRateDec) - this.inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.SlowRateDecResit)); break;
                case eFishStatusType.Weak: fStatusRatio *= 1 - (BF_DataManager.Instance.fishData.GetTotalFishAbility(BF_Enum.eFishAbilityType.WeakRateDec) - this.inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.WeakRateDecResit)); break;
            }

            // The effect lands when a roll between 0 and 100 falls below the chance; with 25.5, a
            // roll of 20 lands and a roll of 30 does not.
            float ran = BF_Util.RandomRange(0.0f, 100.0f);
            if (ran < fStatusRatio)
            {
                // Duration is the table time plus the flat buff increase, then scaled per type by
                // 1 minus (fish time reduction minus player resist). A type outside the four cases
                // keeps the slot's previous maxStatusTime.
                float fStatusTime = item.Time + fStatusDamageTimeInc;
                switch (fishStatusType)
                {
                    case eFishStatusType.Bleeding: this.maxStatusTime[item.StatusEffectType] = fStatusTime * (1 - (BF_DataManager.Instance.fishData.GetTotalFishAbility(BF_Enum.eFishAbilityType.StunTimeDec) - this.inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.StunTimeDecResit))); break;
                    // A stun that lands also cancels the fish's Angry event.
                    case eFishStatusType.Stun: this.maxStatusTime[item.StatusEffectType] = fStatusTime * (1 - (BF_DataManager.Instance.fishData.GetTotalFishAbility(BF_Enum.eFishAbilityType.StunTimeDec) - this.inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.StunTimeDecResit))); BF_DataManager.Instance.fishEventData.CancelFishEvent(DorteTor.eFishEventType.Angry); break;
                    case eFishStatusType.Slow: this.maxStatusTime[item.StatusEffectType] = fStatusTime * (1 - (BF_DataManager.Instance.fishData.GetTotalFishAbility(BF_Enum.eFishAbilityType.SlowTimeDec) - this.inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.SlowTimeDecResit))); break;
                    case eFishStatusType.Weak: this.maxStatusTime[item.StatusEffectType] = fStatusTime * (1 - (BF_DataManager.Instance.fishData.GetTotalFishAbility(BF_Enum.eFishAbilityType.WeakTimeDec) - this.inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.WeakTimeDecResit))); break;
                }

                if (fishStatusType == eFishStatusType.Bleeding)
                {
                    // 출혈의 경우 처치한뒤 데미지를 입는다. FF_InGame_Fish 참조
                }
                else
                {
                    // Each other type that lands deals one tick of its damage at once; later ticks
                    // come only from UpdateFishStatus, and only for slot 1.
                    SetStatusDamageEffect(item.StatusEffectType);
                }

                // Shows the status as active in the fish info panel.
                this.inGame.fishInfo.SetStatusInfo(item.StatusEffectType, true);

                // Runs only after a successful roll, so extra statuses from partner buffs chain
                // only from an effect that landed.
                SetFishStatusFromBuff(_buffType);
            }
            else
            {
                // Zeroing the slot is how SetReserveFishStatus learns that the roll failed.
                this.statusList[item.StatusEffectType] = 0;
            }
        }

        public void UpdateFishStatus()
        {
            // Starts at 1, so slot 0 is never ticked or expired here.
            for (int i = 1; i < this.statusList.Length; i++)
            {
                if (0 < this.statusList[i])
                {
                    // Only slot 1 deals periodic damage. With a global interval of 1.0 and frames
                    // of 0.4 s, the timer reaches 1.2 on the third frame, deals one tick and
                    // restarts at 0, dropping the 0.2 excess.
                    if (i == 1)
                    {
                        this.checkStatusTime[i] += UnityEngine.Time.deltaTime;
                        if (BF_App.Instance.GetGlobal(BF_Enum.eGlobal.FISH_STATUS_BLEEDING_OR_HPRECOVERY_CHECK_DURING_TIME) <= this.checkStatusTime[i])
                        {
                            this.checkStatusTime[i] = 0.0f;
                            SetStatusDamageEffect(i);
                        }
                    }

                    this.flowStatusTime[i] += UnityEngine.Time.deltaTime;
                    // Once elapsed time reaches the duration, the slot is fully reset; a
                    // maxStatusTime of 0 expires on the first update.
                    if (this.maxStatusTime[i] <= this.flowStatusTime[i])
                    {
                        InitFishStatus(i);
                        this.statusList[i] = 0;
                    }
                }
            }
        }

        private void SetStatusDamageEffect(int _statusType)
        {
            // A dead fish takes no further status damage and gets no damage effect.
            if (this.inGame.fish.IsDie())
                return;

            // A pooled damage effect is spawned and given the fish's max HP and this slot's damage
            // before that damage is applied to the fish.
            var effect = BF_PoolManager.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, "Effect_StatusDamage");      
            effect.GetComponent<FF_InGame_EffectStatusDamage>().Init(this.inGame, this.inGame.fish.maxHp, this.statusDamage[_statusType]);

            this.inGame.fish.AddFishDamage(this.statusDamage[_statusType]);
        }

        private void SetFishStatusFromBuff(eFishStatusBuffType _buffType)
        {
            // Only partner skill buffs can add statuses: each unlocked buff with a positive
            // StatuseffectAddId applies that status.
            if (_buffType == eFishStatusBuffType.Partner_Skill_Active || _buffType == eFishStatusBuffType.Partner_Skill_Auto)
            {
                var skillDesc = GameIoc.PartnerViewModel.GetPartnerSkill();
                switch (_buffType)
                {
                    case eFishStatusBuffType.Partner_Skill_Active:
                        Data.tb_PartnerSkillActiveBuffEx activeBuffEx = null;
                        foreach (var buffDesc in skillDesc.Active.Buffs)
                        {
                            if (buffDesc.Unlocked)
                            {
                                activeBuffEx = Data.tb_PartnerSkillActiveBuff.Manager.GetItemBySkillId(buffDesc.SkillId);

                                if (0 < activeBuffEx.StatuseffectAddId)
                                {
                                    // Called without a buff type, so the chained status gets no
                                    // partner increases and cannot chain again, which ends the
                                    // recursion.
                                    SetReserveFishStatus(activeBuffEx.StatuseffectAddId);
                                }
                            }                                       
                        }
                        break;
                    case eFishStatusBuffType.Partner_Skill_Auto:
                        Data.tb_PartnerSkillAutoBuffEx autoBuffEx = null;
                        foreach (var buffDesc in skillDesc.Auto.Buffs)
                        {
                            if (buffDesc.Unlocked)
                            {
                                autoBuffEx = Data.tb_PartnerSkillAutoBuff.Manager.GetItemBySkillId(buffDesc.SkillId);

                                if (0 < autoBuffEx.StatuseffectAddId)
                                {
                                    SetReserveFishStatus(autoBuffEx.StatuseffectAddId);
                                }
                            }                                       
                        }
                        break;
                }
            }
        }
    }
}
