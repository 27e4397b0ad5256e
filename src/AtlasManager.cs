/*
 * Maps the AtlasType enum to SpriteAtlas assets assigned in the inspector, finding each entry by
 * the enum member's name, and picks the right partner skill or buff atlas for a skill type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BaseFrame;

public class AtlasManager : SingletonMonoBehaviour<AtlasManager>
{
  [Serializable]
  public class AtlasObject
  {
    public string Key;
    public UnityEngine.U2D.SpriteAtlas Atlas;
  }

  public enum AtlasType
  {
    Item,
    CoinShop,
    Shop,
    PartnerItem,

    PartnerPassiveSkill,
    PartnerActiveSkill,
    PartnerActiveSkillBuff,
    PartnerAutoSkill,
    PartnerAutoSkillBuff,

    PartnerBuff,
  }

  public List<AtlasObject> AtlasList;

  public UnityEngine.U2D.SpriteAtlas GetAtlas(
    AtlasType type
  )
  {
    // The enum name is matched against Key, so AtlasType.Shop needs an entry with Key "Shop". With
    // no match, Find returns null and the .Atlas access throws, so every requested type needs an
    // entry.
    return AtlasList.Find(x => x.Key == type.ToString()).Atlas;
  }

  public UnityEngine.U2D.SpriteAtlas GetPartnerSkillAtlas(
    BF_Enum.ePartnerSkillType skillType
  )
  {
    if (skillType == BF_Enum.ePartnerSkillType.ActiveSkill)
      return GetAtlas(AtlasType.PartnerActiveSkill);

    if (skillType == BF_Enum.ePartnerSkillType.AutoSkill)
      return GetAtlas(AtlasType.PartnerAutoSkill);

    // Any skill type other than ActiveSkill or AutoSkill falls through to the passive atlas.
    return GetAtlas(AtlasType.PartnerPassiveSkill);
  }

  public UnityEngine.U2D.SpriteAtlas GetPartnerSkillBuffAtlas(
    BF_Enum.ePartnerSkillType skillType
  )
  {
    if (skillType == BF_Enum.ePartnerSkillType.ActiveSkill)
      return GetAtlas(AtlasType.PartnerActiveSkillBuff);

    // Every type except ActiveSkill, passive included, gets the auto-skill buff atlas.
    return GetAtlas(AtlasType.PartnerAutoSkillBuff);
  }
}
