/*
 * Plain data holders that the partner view model fills from server responses and table records and
 * hands to the UI. Most pair a table record with per-user values such as level, unlock state,
 * counts or selection. The partner skill holder nests passive, active and auto skill holders,
 * which in turn hold detail, buff and material holders. The reactive fields let views observe gift
 * amounts, fishbowl progress and fishbowl selection while the view model updates the same objects
 * in place.
 */
using System;
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DorteTor
{
    using BaseFrame;

    /// <summary>
    /// One owned partner. Exp is the partner's running total, which the view model compares against
    /// the status row's TotalExp to get progress within the level. MaxExp is the exp span of the
    /// current level, copied from the status row's Exp. Selected marks the partner in use,
    /// NameCheck and NickName come straight from the server record, and IsNew drives the
    /// new-partner badge until it is cleared.
    /// </summary>
    public class PartnerDesc
    {
        public int PartnerIndex;
        public int Level;
        public int Exp;
        public int MaxExp;
        public bool Selected;
        public string NickName;
        public bool NameCheck;
        public bool IsNew;

        public tb_Partner Item;
    }

    /// <summary>
    /// One partner-inventory entry, pairing the server item (uid, table index, count) with its
    /// table record. Stackable records merge counts into one entry. IsNew is carried across
    /// inventory rebuilds by matching the item uid.
    /// </summary>
    public class PartnerItemPair
    {
        public PartnerInven Item;
        public tb_PartnerItemEx Record;
        public bool IsNew;

        public PartnerItemPair(PartnerInven item, tb_PartnerItemEx record, bool newIcon)
        {
            this.Item = item;
            this.Record = record;
            this.IsNew = newIcon;
        }
    }

    public class PartnerStatusInfo
    {
        public BaseFrame.BF_Enum.eAbilityType Type;
        public string Name;
        public float Value;
        public float ExtraValue;
    }

    /// <summary>
    /// One slot in the partner inventory grid. GiftAmount is the amount the player picked to give;
    /// only slots whose GiftAmount is above zero go into a gift request. Unlocked is true when a
    /// costume entry for the same table index is owned.
    /// </summary>
    public class PartnerItemSlotDesc
    {
        public tb_PartnerItemEx Item;
        public int HaveAmount;
        public IntReactiveProperty GiftAmount = new IntReactiveProperty(0);
        public bool Unlocked;
        public int Exp;
        public int ItemUId;
        public bool IsNew;
    }

    /// <summary>
    /// One costume table row for one partner, with ownership and equip state from the server.
    /// ViewOnoff comes from the table; only rows with value 1 are listed in the costume picker.
    /// </summary>
    public class PartnerCostumeDesc
    {
        public tb_PartnerItemEx Item;
        public PartnerItemType ItemType;
        public int PartnerIndex;
        public bool IsEquip;
        public bool Unlocked;
        public int ViewOnoff;

    }

    /// <summary>
    /// All skills of one partner, kept per partner index in the view model's skill dictionary and
    /// updated in place on each enhance.
    /// </summary>
    public class PartnerSkillDesc
    {
        public int PartnerIndex;

        public PartnerPassiveSkillDesc[] Passive;

        public PartnerCommonSkillDesc Active;

        public PartnerCommonSkillDesc Auto;
    }

    /// <summary>
    /// One material needed for the next upgrade. ItemType picks the table: partner item types fill
    /// PartnerItem and leave Item null, other types fill Item and leave PartnerItem null.
    /// </summary>
    public class PartnerMaterialDesc
    {
        public int NeedAmount;
        public tb_PartnerItemEx PartnerItem;
        public tb_ItemEx Item;
        public int ItemIndex;
        public int ItemType;
    }

    /// <summary>
    /// One passive skill. Level 0 means not yet learned, and then Item holds whatever the table
    /// gives for level 0, which can be null. NextItem is null at max level, and Materials is then
    /// an empty array.
    /// </summary>
    public class PartnerPassiveSkillDesc
    {
        public int SkillIndex;
        public int SkillId;
        public int Level;
        public bool Unlocked;
        public tb_PartnerSkillPassiveEx Item;
        public tb_PartnerSkillPassiveEx NextItem;
        public PartnerMaterialDesc[] Materials;
    }

    public class PartnerCommonSkillDesc
    {
        public int SkillIndex;
        public int SkillId;
        public int Level;
        public bool Unlocked;

        public PartnerSkillDetailDesc Item;
        public PartnerSkillDetailDesc NextItem;

        public PartnerSkillBuffDesc[] Buffs;
        public PartnerMaterialDesc[] Materials;
    }

    /// <summary>
    /// Flattens an active or an auto skill row into one shape so the UI can show either the same
    /// way.
    /// </summary>
    public class PartnerSkillDetailDesc
    {
        public int SkillIndex;
        public int SkillId;
        public int SkillLevel;
        public int PartnerLevel;

        public float[] Abilities;

        public int CostType;
        public int CostAmount;

        public int Statuseffect1;
        public int Statuseffect2;

        public int damage;
        public float skillTimeMin;
        public float skillTimeMax;

        public PartnerSkillDetailDesc(tb_PartnerSkillActiveEx skill)
        {
            // A null row, as a lookup for a missing level can give, leaves every field at its
            // default, so callers still get an object rather than null.
            if (skill == null) return;
            
            this.SkillIndex = skill.Index;
            this.SkillId = skill.SkillId;
            this.SkillLevel = skill.SkillLv;
            // Active rows carry no partner level requirement, so 0 is stored; only auto rows set
            // one.
            this.PartnerLevel = 0;
            this.Abilities = skill.Ability;
            this.CostType = skill.SkillCostType;
            this.CostAmount = skill.SkillCostCount;
            this.Statuseffect1 = skill.SkillStatuseffect;
            this.Statuseffect2 = skill.SkillStatuseffect2;
            this.damage = skill.Damage;
        }

        public PartnerSkillDetailDesc(tb_PartnerSkillAutoEx skill)
        {
            if (skill == null) return;
            
            this.SkillIndex = skill.Index;
            this.SkillId = skill.SkillId;
            this.SkillLevel = skill.SkillLv;
            // The partner level the auto skill needs; the view model compares it with the selected
            // partner's level to decide whether a first unlock is possible.
            this.PartnerLevel = skill.SkillPartnerLv;
            this.Abilities = skill.Ability;
            this.CostType = skill.SkillCostType;
            this.CostAmount = skill.SkillCostCount;
            this.Statuseffect1 = skill.SkillStatusEffect;
            this.Statuseffect2 = skill.SkillStatusEffect2;
            this.damage = skill.Damage;
            this.skillTimeMin = skill.SkillTimeMin;
            this.skillTimeMax = skill.SkillTimeMax;
        }
    }

    /// <summary>
    /// One buff attached to an active or auto skill. ConditionLevel is the skill level at which the
    /// buff can be unlocked; TimeMin and TimeMax are filled only for auto-skill buffs.
    /// </summary>
    public class PartnerSkillBuffDesc
    {
        public bool Unlocked;
        public int ConditionLevel;
        public int SkillId;
        public float TimeMin;
        public float TimeMax;
        public float[] Abilities;
    }

    public class PartnerProfileDesc
    {
        public int PartnerIndex;
        public bool Selected;
        public PartnerSkillDesc Skill;
        public int PartnerLevel;
        public string PartnerNickName;
    }

    /// <summary>
    /// One fishbowl for one partner. PointNormalize is Point divided by the table row's
    /// CondFishPoint, so 1 or more means the gift can be claimed; Item is the row chosen for the
    /// player's level.
    /// </summary>
    public class PartnerFishBowlDesc
    {
        public int FishBowlId;
        public int PartnerIndex;
        public int Point;
        public FloatReactiveProperty PointNormalize;
        public BoolReactiveProperty Selected;
        public tb_PartnerFishBowl Item;
    }

    /// <summary>
    /// One cheer for one partner. CheerLv 0 means locked; NextItem is null at max level and
    /// Materials is then empty.
    /// </summary>
    public class PartnerCheerDesc
    {
        public int PartnerIndex;
        public int CheerIndex;
        public int CheerId;
        public int CheerLv;
        public bool Selected;
        public bool Unlocked;
        public PartnerMaterialDesc[] Materials;

        public tb_PartnerCheerEx Item;
        public tb_PartnerCheerEx NextItem;
    }
}
