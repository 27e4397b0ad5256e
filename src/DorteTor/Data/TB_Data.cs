/*
 * Defines the partner tables: the partner itself, buffs, cheers, fish bowls, fishing, info, items,
 * level-up notices, active, auto and passive skills with their buffs, and per-level status. Each
 * row class is serializable, derives from BaseTable and keeps one static Manager whose live Values
 * view is Objects, so all code shares one int-keyed map per table. tb_PartnerBuff,
 * tb_PartnerCheer, tb_PartnerItem, tb_PartnerStatus and the skill tables declare Objects over a
 * matching Ex type, so enumerating them yields that type and not the row class. Stats with the
 * same name are not always the same number type, for example CritRate is double in tb_PartnerBuff
 * but int in tb_PartnerCheer and tb_PartnerItem.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// One partner definition. The six Basic…Id fields line up in order with the HAIR_ID to ARM_ID
    /// columns of the header, even though their names add the Basic prefix.
    /// </summary>
    [System.Serializable]
    public class tb_Partner : BaseTable
    {
        //INDEX NAME PASSIVE_SKILL ACTIVE_SKILL ACTIVE_SKILL_BUFF AUTO_SKILL AUTO_SKILL_BUFF CHEER HAIR_ID CLOTH_ID FACE_ID HAT_ID UPPER_ID ARM_ID
        public int Index;
        public string Name;
        /// <summary>
        /// The skill and cheer columns are int arrays, null until assigned. Nothing here makes
        /// ActiveSkill and ActiveSkillBuff, or AutoSkill and AutoSkillBuff, the same length, so
        /// reading a pair by one position needs a bounds check on both.
        /// </summary>
        public int[] PassiveSkill;
        public int[] ActiveSkill;
        public int[] ActiveSkillBuff;
        public int[] AutoSkill;
        public int[] AutoSkillBuff;
        public int[] Cheer;
        public int BasicHairId;
        public int BasicClothId;
        public int BasicFaceId;
        public int BasicHatId;
        public int BasicUpperId;
        public int BasicArmId;
       
        /// <summary>
        /// Live view of tb_PartnerManager's values with no copy. A foreach over it throws
        /// InvalidOperationException if rows are added or removed during the loop.
        /// </summary>
        public static Dictionary<int, tb_Partner>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerManager Manager = new tb_PartnerManager();
    }

    public class tb_PartnerManager : Dictionary<int, tb_Partner>
    {
        /// <summary>
        /// Returns null instead of throwing KeyNotFoundException when the key is absent. The key is
        /// the dictionary key, and nothing here ties it to the row's Index field.
        /// </summary>
        public tb_Partner GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }


    /// <summary>
    /// Buff row with unlock costs followed by stat bonuses. Rate and multiplier stats such as
    /// CritRate, CritDmg, FeverDmg, RareRate and Elasticity are double here, while Atk, Str,
    /// AddDmg, LineLength and the cost fields stay int.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerBuff : BaseTable
    {
        //INDEX BUFF_ICON BUFF_TIME BUFF_COOLTIME BUFF_COST_TYPE BUFF_COST_COUNT BUFF_UNLOCK_LV BUFF_UNLOCK_MONEY_TYPE BUFF_UNLOCK_MONEY_PRICE BUFF_UNLOCK_ITEM COUPLE_BUFF_CHECK MATCH_COUPLE_RING_ID ATK STR CRIT_RATE CRIT_DMG ADD_DMG FEVER_DMG FEVER_CRIT_RATE FEVER_CRIT_DMG RARE_RATE BIG_FISH_RATE LINE_LENGTH ELASTICITY ADD_GET_EXP ADD_GET_COIN GROWTH_TIME ACCURACY_RATE BLEEDING_RATE_DEC_RESIT STUN_RATE_DEC_RESIT SLOW_RATE_DEC_RESIT WEAK_RATE_DEC_RESIT BLEEDING_TIME_DEC_RESIT STUN_TIME_DEC_RESIT SLOW_TIME_DEC_RESIT WEAK_TIME_DEC_RESIT FEVER_POINT_DEC_RESIT LANDING_DEC_RESIT RESITENERATIVE_POWER_DEC NORMAL_FEVER_POINT_INCREASE HIGH_FEVER_POINT_INCREASE DAMAGE_INCREASE FISH_DRAG_LENGTH FINAL_PIN_DMG_INCREASE
        public int Index;
        public int BuffIcon;
        public int BuffTime;
        public int BuffCooltime;
        public int BuffCostType;
        public int BuffCostCount;
        public int BuffUnlockLv;
        public int BuffUnlockMoneyType;
        public int BuffUnlockMoneyPrice;
        public int BuffUnlockItem;
        public int CoupleBuffCheck;
        public int MatchCoupleRingId;
        public int Atk;
        public int Str;
        /// <summary>
        /// Adding this double to the int CritRate of tb_PartnerCheer or tb_PartnerItem gives a
        /// double, so storing the sum in an int field needs an explicit cast that drops the
        /// fraction, turning 2.7 into 2.
        /// </summary>
        public double CritRate;
        public double CritDmg;
        public int AddDmg;
        public double FeverDmg;
        public double FeverCritRate;
        public double FeverCritDmg;
        public double RareRate;
        public double BigFishRate;
        public int LineLength;
        public double Elasticity;
        public double AddGetExp;
        public double AddGetCoin;
        public double GrowthTime;
        public double AccuracyRate;
        public double BleedingRateDecResit;
        public double StunRateDecResit;
        public double SlowRateDecResit;
        public double WeakRateDecResit;
        public double BleedingTimeDecResit;
        public double StunTimeDecResit;
        public double SlowTimeDecResit;
        public double WeakTimeDecResit;
        public double FeverPointDecResit;
        public double LandingDecResit;
        public double ResitenerativePowerDec;
        public double NormalFeverPointIncrease;
        public double HighFeverPointIncrease;
        public double DamageIncrease;
        public double FishDragLength;
        public double FinalPinDmgIncrease;

        /// <summary>
        /// Yields tb_PartnerBuffEx entries, because tb_PartnerBuffManager is declared over that
        /// type. A loop that asks for tb_PartnerBuff gets the Ex objects.
        /// </summary>
        public static Dictionary<int, tb_PartnerBuffEx>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerBuffManager Manager = new tb_PartnerBuffManager();
    }

    public class tb_PartnerBuffManager : Dictionary<int, tb_PartnerBuffEx>
    {
        /// <summary>
        /// Returns the stored tb_PartnerBuffEx for the key, or null when the key is absent, so
        /// callers get the Ex type directly.
        /// </summary>
        public tb_PartnerBuffEx GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }

    /// <summary>
    /// One cheer level for one partner: a cost, five material slots, each a type, id and count, and
    /// then stat bonuses. The slots are flat fields Material1 to Material5 rather than an array, so
    /// code that walks them has to name each of the five in turn.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerCheer : BaseTable
    {
        //INDEX CHEER_ID CHEER_ICON PARTNER_IDX CHEER_LV CHEER_COST_TYPE CHEER_COST_COUNT CHEER_MATERIAL1_TYPE CHEER_MATERIAL1_ID CHEER_MATERIAL1_COUNT CHEER_MATERIAL2_TYPE CHEER_MATERIAL2_ID CHEER_MATERIAL2_COUNT CHEER_MATERIAL3_TYPE CHEER_MATERIAL3_ID CHEER_MATERIAL3_COUNT CHEER_MATERIAL4_TYPE CHEER_MATERIAL4_ID CHEER_MATERIAL4_COUNT CHEER_MATERIAL5_TYPE CHEER_MATERIAL5_ID CHEER_MATERIAL5_COUNT ATK STR CRIT_RATE CRIT_DMG ADD_DMG FEVER_DMG FEVER_CRIT_RATE FEVER_CRIT_DMG RARE_RATE BIG_FISH_RATE LINE_LENGTH ELASTICITY ADD_EXP_INCREASE ADD_COIN_INCREASE GROWTH_TIME_DEC ACCURACY_RATE BLEEDING_RATE_DEC_RESIT STUN_RATE_DEC_RESIT SLOW_RATE_DEC_RESIT WEAK_RATE_DEC_RESIT BLEEDING_TIME_DEC_RESIT STUN_TIME_DEC_RESIT SLOW_TIME_DEC_RESIT WEAK_TIME_DEC_RESIT FEVER_POINT_DEC_RESIT LANDING_DEC_RESIT RESITENERATIVE_POWER_DEC NORMAL_FEVER_POINT_INCREASE HIGH_FEVER_POINT_INCREASE DAMAGE_INCREASE FISH_DRAG_LENGTH FINAL_PIN_DMG_INCREASE
        public int Index;
        public int CheerId;
        public int CheerIcon;
        public int PartnerIdx;
        public int CheerLv;
        public int CheerCostType;
        public int CheerCostCount;
        public int CheerMaterial1Type;
        public int CheerMaterial1Id;
        public int CheerMaterial1Count;
        public int CheerMaterial2Type;
        public int CheerMaterial2Id;
        public int CheerMaterial2Count;
        public int CheerMaterial3Type;
        public int CheerMaterial3Id;
        public int CheerMaterial3Count;
        public int CheerMaterial4Type;
        public int CheerMaterial4Id;
        public int CheerMaterial4Count;
        public int CheerMaterial5Type;
        public int CheerMaterial5Id;
        public int CheerMaterial5Count;
        public int Atk;
        public int Str;
        /// <summary>
        /// The stat fields here are int, unlike the double rates of tb_PartnerBuff, so a fractional
        /// rate cannot be stored in them.
        /// </summary>
        public int CritRate;
        public int CritDmg;
        public int AddDmg;
        public int FeverDmg;
        public int FeverCritRate;
        public int FeverCritDmg;
        public int RareRate;
        public int BigFishRate;
        public int LineLength;
        public int Elasticity;
        public int AddExpIncrease;
        public int AddCoinIncrease;
        public int GrowthTimeDec;
        public int AccuracyRate;
        public int BleedingRateDecResit;
        public int StunRateDecResit;
        public int SlowRateDecResit;
        public int WeakRateDecResit;
        public int BleedingTimeDecResit;
        public int StunTimeDecResit;
        public int SlowTimeDecResit;
        public int WeakTimeDecResit;
        public int FeverPointDecResit;
        public int LandingDecResit;
        public int ResitenerativePowerDec;
        public int NormalFeverPointIncrease;
        public int HighFeverPointIncrease;
        public int DamageIncrease;
        public int FishDragLength;
        /// <summary>
        /// FinalPinDmgIncrease is the only double among this table's stat fields; every other stat
        /// here is int.
        /// </summary>
        public double FinalPinDmgIncrease;
        /// <summary>
        /// CheerAnimation and EventName follow the last column of the header list and stay null
        /// until assigned.
        /// </summary>
        public string CheerAnimation;
        public string EventName;

        /// <summary>
        /// Yields tb_PartnerCheerEx entries, the type tb_PartnerCheerManager holds, not
        /// tb_PartnerCheer.
        /// </summary>
        public static Dictionary<int, tb_PartnerCheerEx>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerCheerManager Manager = new tb_PartnerCheerManager();
    }

    /// <summary>
    /// Fish bowl rows. Finding rows by FishBowlId, MatchPartner or a level tested against LvMin and
    /// LvMax takes a scan of Objects, because the manager looks up only by its int key.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerFishBowl : BaseTable
    {
        //Index FishBowlId ResourceId MatchPartner FishbowlModel CondFishPoint DropTypeMatch LvMin LvMax
        public int Index;
        public int FishBowlId;
        public int ResourceId;
        public int MatchPartner;
        public int FishbowlModel;
        public int CondFishPoint;
        public int DropTypeMatch;
        public int LvMin;
        public int LvMax;

        public static Dictionary<int, tb_PartnerFishBowl>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerFishBowlManager Manager = new tb_PartnerFishBowlManager();
    }

    public class tb_PartnerFishBowlManager : Dictionary<int, tb_PartnerFishBowl>
    {
        /// <summary>
        /// Returns null for an unknown key rather than throwing, so callers must check the result
        /// before reading fields.
        /// </summary>
        public tb_PartnerFishBowl GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }

    /// <summary>
    /// Links a FishBowlId to an AddFishId and an AddPoint. Only the dictionary key has to be
    /// unique, so several rows can carry the same FishBowlId, and collecting them means filtering
    /// Objects.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerFishBowlAdd : BaseTable
    {
        //INDEX FishBowlId AddFishId AddPoint
        public int Index;
        public int FishBowlId;
        public int AddFishId;
        public int AddPoint;

        public static Dictionary<int, tb_PartnerFishBowlAdd>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerFishBowlAddManager Manager = new tb_PartnerFishBowlAddManager();
    }

    public class tb_PartnerFishBowlAddManager : Dictionary<int, tb_PartnerFishBowlAdd>
    {
        public tb_PartnerFishBowlAdd GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }
    
    /// <summary>
    /// FishId is an int array, so one row can name several fish ids, while MaxHookMultiple and
    /// RatioAdd are single values for the whole row.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerFishing : BaseTable
    {
        //INDEX STAGE_INDEX FISH_ID MAX_HOOK_MULTIPLE RATIO_ADD
        public int Index;
        public int StageIndex;
        public int[] FishId;
        public int MaxHookMultiple;
        public int RatioAdd;
        /// <summary>
        /// Stays over tb_PartnerFishing itself, unlike the Ex-based tables in this file.
        /// </summary>
        public static Dictionary<int, tb_PartnerFishing>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerFishingManager Manager = new tb_PartnerFishingManager();
    }
    
    /// <summary>
    /// Plain four-column row. PartnerMatch, InfoType and PartnerLvCond are only reachable by
    /// scanning Objects, since the manager is keyed by int key alone.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerInfo : BaseTable
    {
        //INDEX PARTNER_MATCH INFO_TYPE PARTNER_LV_COND
        public int Index;
        public int PartnerMatch;
        public int InfoType;
        public int PartnerLvCond;

        public static Dictionary<int, tb_PartnerInfo>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerInfoManager Manager = new tb_PartnerInfoManager();
    }
    
    /// <summary>
    /// Partner item row. ItemType and ItemPartsType are typed as PartnerItemType and
    /// PartnerPartsType, so tests compare against enum members and not raw ints, while every stat
    /// field here is int.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerItem : BaseTable
    {
        // INDEX ITEM_SALES_POSSIBLE ITEM_TYPE ITEM_PARTS_TYPE ITEM_ICON RESOURCE_ID RARITY BUY_COIN_INDEX BUY_COST SALES_COST_INDEX SALES_COST ITEM_STACK PARTNER_MATCH GET_EXP REMAIN_TIME ATK STR CRIT_RATE CRIT_DMG ADD_DMG FEVER_DMG FEVER_CRIT_RATE FEVER_CRIT_DMG RARE_RATE BIG_FISH_RATE LINE_LENGTH ELASTICITY ADD_EXP_INCREASE ADD_COIN_INCREASE GROWTH_TIME_DEC ACCURACY_RATE BLEEDING_RATE_DEC_RESIT STUN_RATE_DEC_RESIT SLOW_RATE_DEC_RESIT WEAK_RATE_DEC_RESIT BLEEDING_TIME_DEC_RESIT STUN_TIME_DEC_RESIT SLOW_TIME_DEC_RESIT WEAK_TIME_DEC_RESIT FEVER_POINT_DEC_RESIT RESURRECTION_RATE_DEC RESITENERATIVE_POWER_DEC NORMAL_FEVER_POINT_INCREASE HIGH_FEVER_POINT_INCREASE DAMAGE_INCREASE FISH_DRAG_LENGTH FINAL_PIN_DMG_INCREASE VIEW_ON_OFF
        public int Index;
        public int ItemSalesPossible;
        /// <summary>
        /// An enum field can still hold a number that matches no named member, so a switch over it
        /// should keep a default branch.
        /// </summary>
        public PartnerItemType ItemType;
        public PartnerPartsType ItemPartsType;
        public int ItemIcon;
        public int ResourceId;
        public int Rarity;
        public int BuyCoinIndex;
        public int BuyCost;
        public int SalesCostIndex;
        public int SalesCost;
        public int ItemStack;
        public int PartnerMatch;
        public int GetExp;
        public int RemainTime;
        public int Atk;
        public int Str;
        public int CritRate;
        public int CritDmg;
        public int AddDmg;
        public int FeverDmg;
        public int FeverCritRate;
        public int FeverCritDmg;
        public int RareRate;
        public int BigFishRate;
        public int LineLength;
        public int Elasticity;
        public int AddExpIncrease;
        public int AddCoinIncrease;
        public int GrowthTimeDec;
        public int AccuracyRate;
        public int BleedingRateDecResit;
        public int StunRateDecResit;
        public int SlowRateDecResit;
        public int WeakRateDecResit;
        public int BleedingTimeDecResit;
        public int StunTimeDecResit;
        public int SlowTimeDecResit;
        public int WeakTimeDecResit;
        public int FeverPointDecResit;
        public int ResurrectionRateDec;
        public int ResitenerativePowerDec;
        public int NormalFeverPointIncrease;
        public int HighFeverPointIncrease;
        public int DamageIncrease;
        public int FishDragLength;
        public int FinalPinDmgIncrease;
        public int ViewOnOff;
        public string EventName;
        
        /// <summary>
        /// Yields tb_PartnerItemEx entries from tb_PartnerItemManager, not tb_PartnerItem.
        /// </summary>
        public static Dictionary<int, tb_PartnerItemEx>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerItemManager Manager = new tb_PartnerItemManager();
    }
    
    public class tb_PartnerItemManager : Dictionary<int, tb_PartnerItemEx>
    {
        /// <summary>
        /// Returns the tb_PartnerItemEx for the key, or null when it is missing.
        /// </summary>
        public tb_PartnerItemEx GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }

    /// <summary>
    /// Level-up notice row. Minlevel and Maxlevel are plain ints, and picking the notice for a
    /// level means scanning Objects and comparing against both, because the lookup goes by key
    /// only.
    /// </summary>
    [System.Serializable]
    public class tb_Partnerlevelupnoti : BaseTable
    {
        //INDEX STORY_ID NPC_ANI NPC_FACE MINLEVEL MAXLEVEL
        public int Index;
        public int StoryId;
        public string NpcAni;
        public int NpcFace;
        public int Minlevel;
        public int Maxlevel;

        public static Dictionary<int, tb_Partnerlevelupnoti>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerlevelupnotiManager Manager = new tb_PartnerlevelupnotiManager();
    }

    public class tb_PartnerlevelupnotiManager : Dictionary<int, tb_Partnerlevelupnoti>
    {
        public tb_Partnerlevelupnoti GetItemByIndex(int index)
        {
            return ContainsKey(index) ? this[index] : null;
        }
    }
    
    /// <summary>
    /// Active skill level row with a cost, five material slots, effect values and stat bonuses.
    /// SkillId and SkillLv are separate fields, so the row for one level of one skill is found by
    /// matching both while scanning Objects, not from the dictionary key.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerSkillActive : BaseTable
    {
        //INDEX SKILL_ID SKILL_LV PARTNER_IDX SKILL_TYPE SKILL_COST_TYPE SKILL_COST_COUNT SKILL_MATERIAL1_TYPE SKILL_MATERIAL1_ID SKILL_MATERIAL1_COUNT SKILL_MATERIAL2_TYPE SKILL_MATERIAL2_ID SKILL_MATERIAL2_COUNT SKILL_MATERIAL3_TYPE SKILL_MATERIAL3_ID SKILL_MATERIAL3_COUNT SKILL_MATERIAL4_TYPE SKILL_MATERIAL4_ID SKILL_MATERIAL4_COUNT SKILL_MATERIAL5_TYPE SKILL_MATERIAL5_ID SKILL_MATERIAL5_COUNT SKILL_MATCHGAME ICON SKILL_STATUSEFFECT SKILL_STATUSEFFECT2 DAMAGE TIME  FEVER_COST ATK STR CRIT_RATE CRIT_DMG ADD_DMG FEVER_DMG FEVER_CRIT_RATE FEVER_CRIT_DMG RARE_RATE BIG_FISH_RATE LINE_LENGTH ELASTICITY ADD_EXP_INCREASE ADD_COIN_INCREASE GROWTH_TIME_DEC ACCURACY_RATE BLEEDING_RATE_DEC_RESIT STUN_RATE_DEC_RESIT SLOW_RATE_DEC_RESIT WEAK_RATE_DEC_RESIT BLEEDING_TIME_DEC_RESIT STUN_TIME_DEC_RESIT SLOW_TIME_DEC_RESIT WEAK_TIME_DEC_RESIT FEVER_POINT_DEC_RESIT RESURRECTION_RATE_DEC RESITENERATIVE_POWER_DEC NORMAL_FEVER_POINT_INCREASE HIGH_FEVER_POINT_INCREASE DAMAGE_INCREASE FISH_DRAG_LENGTH FINAL_PIN_DMG_INCREASE
        public int Index;
        public int SkillId;
        public int SkillLv;
        public int PartnerIdx;
        public int SkillType;
        public int SkillCostType;
        public int SkillCostCount;
        public int SkillMaterial1Type;
        public int SkillMaterial1Id;
        public int SkillMaterial1Count;
        public int SkillMaterial2Type;
        public int SkillMaterial2Id;
        public int SkillMaterial2Count;
        public int SkillMaterial3Type;
        public int SkillMaterial3Id;
        public int SkillMaterial3Count;
        public int SkillMaterial4Type;
        public int SkillMaterial4Id;
        public int SkillMaterial4Count;
        public int SkillMaterial5Type;
        public int SkillMaterial5Id;
        public int SkillMaterial5Count;
        public int SkillMatchgame;
        public int Icon;
        /// <summary>
        /// Spelled SkillStatuseffect here but SkillStatusEffect in tb_PartnerSkillAuto, so code
        /// shared by both tables must use each table's own field name.
        /// </summary>
        public int SkillStatuseffect;
        public int SkillStatuseffect2;
        public int Damage;
        public int Time;
        public int FeverCost;
        public int Atk;
        public int Str;
        public int CritRate;
        public int CritDmg;
        public int AddDmg;
        public int FeverDmg;
        public int FeverCritRate;
        public int FeverCritDmg;
        public int RareRate;
        public int BigFishRate;
        public int LineLength;
        public int Elasticity;
        public int AddExpIncrease;
        public int AddCoinIncrease;
        public int GrowthTimeDec;
        public int AccuracyRate;
        public int BleedingRateDecResit;
        public int StunRateDecResit;
        public int SlowRateDecResit;
        public int WeakRateDecResit;
        public int BleedingTimeDecResit;
        public int StunTimeDecResit;
        public int SlowTimeDecResit;
        public int WeakTimeDecResit;
        public int FeverPointDecResit;
        public int ResurrectionRateDec;
        public int ResitenerativePowerDec;
        public int NormalFeverPointIncrease;
        public int HighFeverPointIncrease;
        public int DamageIncrease;
        public int FishDragLength;
        public int FinalPinDmgIncrease;
        public string EventName;
        
        /// <summary>
        /// Yields tb_PartnerSkillActiveEx entries, the type stored by tb_PartnerSkillActiveManager.
        /// </summary>
        public static Dictionary<int, tb_PartnerSkillActiveEx>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerSkillActiveManager Manager = new tb_PartnerSkillActiveManager();
    }
    
    /// <summary>
    /// Buff row for a skill. StatuseffectDamageTimeInc is float while the other increase fields are
    /// int, so only that increase can carry a fraction.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerSkillActiveBuff : BaseTable
    {
        //INDEX SKILL_ID TARGER_SKILL_ID COND_SKILL_LV PARTNER_IDX  ICON DAMAGE_INC_PER STATUSEFFECT_DAMAGE_INC STATUSEFFECT_DAMAGE_RATIO_INC STATUSEFFECT_DAMAGE_TIME_INC STATUSEFFECT_ADD_ID ACTIVEBUFFSKILL_EFFECT_INC
        public int Index;
        public int SkillId;
        public int TargerSkillId;
        public int CondSkillLv;
        public int PartnerIdx;
        public int Icon;
        public int DamageIncPer;
        public int StatuseffectDamageInc;
        public int StatuseffectDamageRatioInc;
        public float StatuseffectDamageTimeInc;
        public int StatuseffectAddId;
        public int ActivebuffskillEffectInc;
        public string EventName;

        /// <summary>
        /// Yields tb_PartnerSkillActiveBuffEx entries rather than tb_PartnerSkillActiveBuff.
        /// </summary>
        public static Dictionary<int, tb_PartnerSkillActiveBuffEx>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerSkillActiveBuffManager Manager = new tb_PartnerSkillActiveBuffManager();
    }
    
    /// <summary>
    /// Auto skill level row. It adds SkillPartnerLv and the float pair SkillTimeMin and
    /// SkillTimeMax to the layout of tb_PartnerSkillActive and has no FeverCost field.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerSkillAuto : BaseTable
    {
        //INDEX SKILL_ID SKILL_LV PARTNER_IDX SKILL_PARTNER_LV SKILL_TYPE SKILL_COST_TYPE SKILL_COST_COUNT SKILL_MATERIAL1_TYPE SKILL_MATERIAL1_ID SKILL_MATERIAL1_COUNT SKILL_MATERIAL2_TYPE SKILL_MATERIAL2_ID SKILL_MATERIAL2_COUNT SKILL_MATERIAL3_TYPE SKILL_MATERIAL3_ID SKILL_MATERIAL3_COUNT SKILL_MATERIAL4_TYPE SKILL_MATERIAL4_ID SKILL_MATERIAL4_COUNT SKILL_MATERIAL5_TYPE SKILL_MATERIAL5_ID SKILL_MATERIAL5_COUNT SKILL_TIME_MIN SKILL_TIME_MAX ICON SKILL_STATUSEFFECT SKILL_STATUSEFFECT2 DAMAGE TIME ATK STR CRIT_RATE CRIT_DMG ADD_DMG FEVER_DMG FEVER_CRIT_RATE FEVER_CRIT_DMG RARE_RATE BIG_FISH_RATE LINE_LENGTH ELASTICITY ADD_EXP_INCREASE ADD_COIN_INCREASE GROWTH_TIME_DEC ACCURACY_RATE BLEEDING_RATE_DEC_RESIT STUN_RATE_DEC_RESIT SLOW_RATE_DEC_RESIT WEAK_RATE_DEC_RESIT BLEEDING_TIME_DEC_RESIT STUN_TIME_DEC_RESIT SLOW_TIME_DEC_RESIT WEAK_TIME_DEC_RESIT FEVER_POINT_DEC_RESIT RESURRECTION_RATE_DEC RESITENERATIVE_POWER_DEC NORMAL_FEVER_POINT_INCREASE HIGH_FEVER_POINT_INCREASE DAMAGE_INCREASE FISH_DRAG_LENGTH FINAL_PIN_DMG_INCREASE 
        public int Index;
        public int SkillId;
        public int SkillLv;
        public int PartnerIdx;
        public int SkillPartnerLv;
        public int SkillType;
        public int SkillCostType;
        public int SkillCostCount;
        public int SkillMaterial1Type;
        public int SkillMaterial1Id;
        public int SkillMaterial1Count;
        public int SkillMaterial2Type;
        public int SkillMaterial2Id;
        public int SkillMaterial2Count;
        public int SkillMaterial3Type;
        public int SkillMaterial3Id;
        public int SkillMaterial3Count;
        public int SkillMaterial4Type;
        public int SkillMaterial4Id;
        public int SkillMaterial4Count;
        public int SkillMaterial5Type;
        public int SkillMaterial5Id;
        public int SkillMaterial5Count;
        /// <summary>
        /// Both bounds are float, so any value drawn between them is fractional unless it is
        /// rounded.
        /// </summary>
        public float SkillTimeMin;
        public float SkillTimeMax;
        public int Icon;
        public int SkillStatusEffect;
        public int SkillStatusEffect2;
        public int Damage;
        public int Time;
        public int Atk;
        public int Str;
        public int CritRate;
        public int CritDmg;
        public int AddDmg;
        public int FeverDmg;
        public int FeverCritRate;
        public int FeverCritDmg;
        public int RareRate;
        public int BigFishRate;
        public int LineLength;
        public int Elasticity;
        public int AddExpIncrease;
        public int AddCoinIncrease;
        public int GrowthTimeDec;
        public int AccuracyRate;
        public int BleedingRateDecResit;
        public int StunRateDecResit;
        public int SlowRateDecResit;
        public int WeakRateDecResit;
        public int BleedingTimeDecResit;
        public int StunTimeDecResit;
        public int SlowTimeDecResit;
        public int WeakTimeDecResit;
        public int FeverPointDecResit;
        public int ResurrectionRateDec;
        public int ResitenerativePowerDec;
        public int NormalFeverPointIncrease;
        public int HighFeverPointIncrease;
        public int DamageIncrease;
        public int FishDragLength;
        public int FinalPinDmgIncrease;
        public string EventName;

        /// <summary>
        /// Yields tb_PartnerSkillAutoEx entries from tb_PartnerSkillAutoManager.
        /// </summary>
        public static Dictionary<int, tb_PartnerSkillAutoEx>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerSkillAutoManager Manager = new tb_PartnerSkillAutoManager();
    }
    
    /// <summary>
    /// Buff row for an auto skill. It has the fields of tb_PartnerSkillActiveBuff plus MinTimeDe
    /// and MaxTimeDe, both float, placed before DamageIncPer.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerSkillAutoBuff : BaseTable
    {
        //INDEX SKILL_ID TARGER_SKILL_ID COND_SKILL_LV PARTNER_IDX  ICON MIN_TIME_DE MAX_TIME_DE DAMAGE_INC_PER STATUSEFFECT_DAMAGE_INC STATUSEFFECT_DAMAGE_RATIO_INC STATUSEFFECT_DAMAGE_TIME_INC STATUSEFFECT_ADD_ID ACTIVEBUFFSKILL_EFFECT_INC
        public int Index;
        public int SkillId;
        public int TargerSkillId;
        public int CondSkillLv;
        public int PartnerIdx;
        public int Icon;
        public float MinTimeDe ;
        public float MaxTimeDe;
        public int DamageIncPer;
        public int StatuseffectDamageInc;
        public int StatuseffectDamageRatioInc;
        public float StatuseffectDamageTimeInc;
        public int StatuseffectAddId;
        public int ActivebuffskillEffectInc;
        public string EventName;

        /// <summary>
        /// Yields tb_PartnerSkillAutoBuffEx entries rather than tb_PartnerSkillAutoBuff.
        /// </summary>
        public static Dictionary<int, tb_PartnerSkillAutoBuffEx>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerSkillAutoBuffManager Manager = new tb_PartnerSkillAutoBuffManager();
    }
    
    /// <summary>
    /// Passive skill level row. SkillCondLvl and Icon come before the cost fields, following the
    /// header's column order, and there are no effect, damage or time fields as in the active and
    /// auto skill tables.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerSkillPassive : BaseTable
    {
        //INDEX SKILL_ID SKILL_LV PARTNER_IDX SKILL_COND_LVL ICON SKILL_COST_TYPE SKILL_COST_COUNT SKILL_MATERIAL1_TYPE SKILL_MATERIAL1_ID SKILL_MATERIAL1_COUNT SKILL_MATERIAL2_TYPE SKILL_MATERIAL2_ID SKILL_MATERIAL2_COUNT SKILL_MATERIAL3_TYPE SKILL_MATERIAL3_ID SKILL_MATERIAL3_COUNT SKILL_MATERIAL4_TYPE SKILL_MATERIAL4_ID SKILL_MATERIAL4_COUNT SKILL_MATERIAL5_TYPE SKILL_MATERIAL5_ID SKILL_MATERIAL5_COUNT ATK STR CRIT_RATE CRIT_DMG ADD_DMG FEVER_DMG FEVER_CRIT_RATE FEVER_CRIT_DMG RARE_RATE BIG_FISH_RATE LINE_LENGTH ELASTICITY ADD_EXP_INCREASE ADD_COIN_INCREASE GROWTH_TIME_DEC ACCURACY_RATE BLEEDING_RATE_DEC_RESIT STUN_RATE_DEC_RESIT SLOW_RATE_DEC_RESIT WEAK_RATE_DEC_RESIT BLEEDING_TIME_DEC_RESIT STUN_TIME_DEC_RESIT SLOW_TIME_DEC_RESIT WEAK_TIME_DEC_RESIT FEVER_POINT_DEC_RESIT RESURRECTION_RATE_DEC RESITENERATIVE_POWER_DEC NORMAL_FEVER_POINT_INCREASE HIGH_FEVER_POINT_INCREASE DAMAGE_INCREASE FISH_DRAG_LENGTH FINAL_PIN_DMG_INCREASE
        public int Index;
        public int SkillId;
        public int SkillLv;
        public int PartnerIdx;
        public int SkillCondLvl;
        public int Icon;
        public int SkillCostType;
        public int SkillCostCount;
        public int SkillMaterial1Type;
        public int SkillMaterial1Id;
        public int SkillMaterial1Count;
        public int SkillMaterial2Type;
        public int SkillMaterial2Id;
        public int SkillMaterial2Count;
        public int SkillMaterial3Type;
        public int SkillMaterial3Id;
        public int SkillMaterial3Count;
        public int SkillMaterial4Type;
        public int SkillMaterial4Id;
        public int SkillMaterial4Count;
        public int SkillMaterial5Type;
        public int SkillMaterial5Id;
        public int SkillMaterial5Count;
        public int Atk;
        public int Str;
        public int CritRate;
        public int CritDmg;
        public int AddDmg;
        public int FeverDmg;
        public int FeverCritRate;
        public int FeverCritDmg;
        public int RareRate;
        public int BigFishRate;
        public int LineLength;
        public int Elasticity;
        public int AddExpIncrease;
        public int AddCoinIncrease;
        public int GrowthTimeDec;
        public int AccuracyRate;
        public int BleedingRateDecResit;
        public int StunRateDecResit;
        public int SlowRateDecResit;
        public int WeakRateDecResit;
        public int BleedingTimeDecResit;
        public int StunTimeDecResit;
        public int SlowTimeDecResit;
        public int WeakTimeDecResit;
        public int FeverPointDecResit;
        public int ResurrectionRateDec;
        public int ResitenerativePowerDec;
        public int NormalFeverPointIncrease;
        public int HighFeverPointIncrease;
        public int DamageIncrease;
        public int FishDragLength;
        public int FinalPinDmgIncrease;
        public string EventName;

        /// <summary>
        /// Yields tb_PartnerSkillPassiveEx entries, the type tb_PartnerSkillPassiveManager holds.
        /// </summary>
        public static Dictionary<int, tb_PartnerSkillPassiveEx>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerSkillPassiveManager Manager = new tb_PartnerSkillPassiveManager();
    }
    
    /// <summary>
    /// Per-level status row for a partner. PartnerIdx and PartnerLevel are fields, not the key, so
    /// the row for a partner at a level is found by scanning Objects for both.
    /// </summary>
    [System.Serializable]
    public class tb_PartnerStatus : BaseTable
    {
        //INDEX PARTNER_IDX PARTNER_LEVEL EXP TOTAL_EXP ATK STR CRIT_RATE CRIT_DMG ADD_DMG FEVER_DMG FEVER_CRIT_RATE FEVER_CRIT_DMG RARE_RATE BIG_FISH_RATE LINE_LENGTH ELASTICITY ADD_EXP_INCREASE ADD_COIN_INCREASE GROWTH_TIME_DEC ACCURACY_RATE BLEEDING_RATE_DEC_RESIT STUN_RATE_DEC_RESIT SLOW_RATE_DEC_RESIT WEAK_RATE_DEC_RESIT BLEEDING_TIME_DEC_RESIT STUN_TIME_DEC_RESIT SLOW_TIME_DEC_RESIT WEAK_TIME_DEC_RESIT FEVER_POINT_DEC_RESIT RESURRECTION_RATE_DEC RESITENERATIVE_POWER_DEC NORMAL_FEVER_POINT_INCREASE HIGH_FEVER_POINT_INCREASE DAMAGE_INCREASE FISH_DRAG_LENGTH FINAL_PIN_DMG_INCREASE PARTNER_GET_SP PARTNER_FISHING_EFFECT1_TYPE PARTNER_FISHING_EFFECT1_PER PARTNER_FISHING_EFFECT2_TYPE PARTNER_FISHING_EFFECT2_PER ITEM_TYPE ITEM_INDEX ITEM_COUNT
        public int Index;
        public int PartnerIdx;
        public int PartnerLevel;
        public int Exp;
        public int TotalExp;
        public int Atk;
        public int Str;
        public int CritRate;
        public int CritDmg;
        public int AddDmg;
        public int FeverDmg;
        public int FeverCritRate;
        public int FeverCritDmg;
        public int RareRate;
        public int BigFishRate;
        public int LineLength;
        public int Elasticity;
        public int AddExpIncrease;
        public int AddCoinIncrease;
        public int GrowthTimeDec;
        public int AccuracyRate;
        public int BleedingRateDecResit;
        public int StunRateDecResit;
        public int SlowRateDecResit;
        public int WeakRateDecResit;
        public int BleedingTimeDecResit;
        public int StunTimeDecResit;
        public int SlowTimeDecResit;
        public int WeakTimeDecResit;
        public int FeverPointDecResit;
        public int ResurrectionRateDec;
        public int ResitenerativePowerDec;
        public int NormalFeverPointIncrease;
        public int HighFeverPointIncrease;
        public int DamageIncrease;
        public int FishDragLength;
        public int FinalPinDmgIncrease;
        /// <summary>
        /// PartnerGetSp is the only double in this row, and every other number here is int.
        /// </summary>
        public double PartnerGetSp;
        /// <summary>
        /// The two fishing effects are flat type and percent pairs, Effect1 and Effect2, rather
        /// than arrays.
        /// </summary>
        public int PartnerFishingEffect1Type;
        public int PartnerFishingEffect1Per;
        public int PartnerFishingEffect2Type;
        public int PartnerFishingEffect2Per;
        public int ItemType;
        public int ItemIndex;
        public int ItemCount;
        
        /// <summary>
        /// Yields tb_PartnerStatusEx entries from tb_PartnerStatusManager, not tb_PartnerStatus.
        /// </summary>
        public static Dictionary<int, tb_PartnerStatusEx>.ValueCollection Objects
        {
            get
            {
                return Manager.Values;
            }
        }
        public static tb_PartnerStatusManager Manager = new tb_PartnerStatusManager();
    }
}
