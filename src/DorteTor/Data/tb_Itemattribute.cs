/*
 * Serializable item-attribute row giving a reinforce-level range with repair values, stored in a
 * static int-keyed dictionary shared process-wide.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_Itemattribute: BaseTable
    {
        public int Index;					//인덱스
		public int ReinforceMin;					//레벨 최소
		public int ReinforceMax;					//레벨 최대
		public int RepairType;					//수리타입
		public int Durability;					//수리량

		public static Dictionary<int, tb_Itemattribute>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// The dictionary key is set when a row is added and need not equal the row's Index field.
		/// </summary>
		public static tb_ItemattributeManager Manager = new tb_ItemattributeManager();
    }
	

	// 매니저   
	public class tb_ItemattributeManager : Dictionary<int, tb_Itemattribute>
    {
        public tb_Itemattribute GetItemByIndex(int index)
        {
            return this.ContainsKey(index) == true ? this[index] : null;
        }
    }
}
