/*
 * Declares a row of character level data, mostly integer stat columns, plus a static dictionary
 * store keyed by int that holds tb_CharacterInfoEx values. Objects and Manager work on that one
 * store, and its index lookup returns null for an absent key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_CharacterInfo : BaseTable
    {
        #region Base Data
        public int Index;
        public int Level;
        public int Exp;
        public int TotalExp;
        public int GetCoin;

        /// <summary> 낚싯대 묶음 갯수 </summary>
        public int MaxFishingHook;

        public int Atk;
        public int Str;
        public int CriRate;
        public int CriDmg;
        public int AddDmg;
        public int FeverDmg;
        public int FeverCriRate;
        public int FeverCriDmg;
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
        public int FeverGaugeDecResit;
        public int ResurrectionRateDec;
        public int HpRecoveryDec;
        public int NormalFeverIncrease;
        public int HighFeverIncrease;
        public int DamageIncrease;
        public int DragLength;
        public int FinalPinDmgIncrease;

        #endregion

        #region Static Method and variable
        /// <summary>
        /// A live view over Manager.Values, not a copy, so rows added to Manager later also show up
        /// here.
        /// </summary>
        public static Dictionary<int, tb_CharacterInfoEx>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_CharacterInfoManager Manager = new tb_CharacterInfoManager();
        #endregion
    }

    public class tb_CharacterInfoManager : Dictionary<int, tb_CharacterInfoEx>
    {
        public tb_CharacterInfoEx GetItemByIndex(int index)
        {
            // ContainsKey guards the indexer, which would throw KeyNotFoundException for a missing
            // key; a miss here yields null instead.
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}
