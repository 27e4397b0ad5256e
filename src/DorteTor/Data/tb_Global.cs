/*
 * Serializable global-setting row kept in a static int-keyed dictionary shared across the process,
 * with a null-returning lookup by key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_Global: BaseTable
    {
        public int Index;					//인덱스
		public float DefaultValue;					// 기본으로 적용 되어있는 값 기본단위1000 E.g.기본값이 7퍼인 경우 70
		public int IsPercent;					// % 표시유무

		public static Dictionary<int, tb_Global>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// Created empty by the static initializer; Objects reads it on each access.
		/// </summary>
		public static tb_GlobalManager Manager = new tb_GlobalManager();
    }
	

	// 매니저   
	public class tb_GlobalManager : Dictionary<int, tb_Global>
	{
		public tb_Global GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}
