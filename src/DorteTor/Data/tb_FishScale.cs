/*
 * Serializable fish-scale row with a static int-keyed dictionary; keys are whatever int is used
 * when rows are added, not necessarily Index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_FishScale: BaseTable
    {
        public int Index;					//인덱스
		public int Length;					//길이
		public float FightingScale;					//전투물고기크기
		public float ResultScale;					//그물깊이
		public int WaterParticleIndex;					//수면 파티클 인덱스

		public static Dictionary<int, tb_FishScale>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		public static tb_FishScaleManager Manager = new tb_FishScaleManager();
    }
	

	// 매니저   
	public class tb_FishScaleManager : Dictionary<int, tb_FishScale>
	{
		/// <summary>
		/// A missing key returns null; check before reading FightingScale or ResultScale.
		/// </summary>
		public tb_FishScale GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}
