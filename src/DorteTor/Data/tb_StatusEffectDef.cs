/*
 * Row type for status-effect definitions: an id, a type, a ratio, a duration and a long list of
 * stat adjustments. Manager and Objects are typed on tb_StatusEffectDefEx rather than this class,
 * so lookups through them return that type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_StatusEffectDef : BaseTable
	{
		public int Index;
		public string StatusEffectId;
		public int StatusEffectType;
		public int Ratio;
		/// <summary>
		/// Time is the only float field; StatusEffectId is the only string, and every other field
		/// is an int.
		/// </summary>
		public float Time;
		public int Damage;
		public int Dp;
		public int DpPer;
		public int Str;
		public int Dex;
		public int Hp;
		public int CritRateDec;
		public int CritDmgDec;
		public int AddDmgDec;
		public int FeverDmgDec;
		public int FeverCritRateDec;
		public int FeverCritDmgDec;
		public int ElasticityDec;
		public int EvasionRate;
		public int BleedingRateDec;
		public int StunRateDec;
		public int SlowRateDec;
		public int WeakRateDec;
		public int BleedingTimeDec;
		public int StunTimeDec;
		public int SlowTimeDec;
		public int WeakTimeDec;
		public int FeverPointDec;
		public int LandingDec;
		public int ResitenerativePower;
		public int NomalFeverPointDec;
		public int HighFeverPointDec;
		public int DamageDec;
		public int FishMoveSpeed;
		public int FinalPinDmgDec;

		public tb_StatusEffectDef() { }

		//attribute
		public static Dictionary<int, tb_StatusEffectDefEx>.ValueCollection Objects
		{
			// A live view of Manager's values, typed on the Ex class.
			get { return Manager.Values; }
		}

		public static tb_StatusEffectDefManager Manager = new tb_StatusEffectDefManager();
	}

	public class tb_StatusEffectDefManager : Dictionary<int, tb_StatusEffectDefEx>
	{
		public tb_StatusEffectDefManager() { }

		public tb_StatusEffectDefEx GetItemByIndex(int index)
		{
			// Returns null when the key is absent rather than throwing KeyNotFoundException.
			return ContainsKey(index) ? this[index] : null;
		}
	}

}
