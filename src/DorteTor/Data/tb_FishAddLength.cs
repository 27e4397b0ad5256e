/*
 * Serializable row type with a shared static int-keyed dictionary of its rows; Objects and
 * GetItemByIndex both read that one dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_FishAddLength: BaseTable
    {
        public int Index;					//인덱스
		public int GroupIndex;					//추가 길이 인덱스
		public int Percent;					//획득 될 확률
		public int Rarity;					//등급
		public int TransformRate;					//변신 확률

		public static Dictionary<int, tb_FishAddLength>.ValueCollection Objects
		{
			// Returns the dictionary's live value view, so it is empty until rows are added to
			// Manager.
			get { return Manager.Values; }
		}
		public static tb_FishAddLengthManager Manager = new tb_FishAddLengthManager();
    }
	

	// 매니저   
	public class tb_FishAddLengthManager : Dictionary<int, tb_FishAddLength>
	{
		public tb_FishAddLength GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}
