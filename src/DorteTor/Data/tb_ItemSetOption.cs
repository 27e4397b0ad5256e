using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// A set bonus that activates once SetCount pieces of SetType are worn.
    /// </summary>
    [System.Serializable]
    public class tb_ItemSetOption: BaseTable
    {
        public int Index;					//인덱스
		public string SetName;					//세트 옵션 이름
		public int SetType;					//세트 아이템 타입
		public int SetCount;					//발동 갯수 갯수
		/// <summary>
		/// OptionAbilityCount tells how many of the five numbered type and value pairs are in use.
		/// </summary>
		public int OptionAbilityCount;					//옵션 총 갯수
		public int OptionAbilityType1;					//옵션 종류 1
		public int OptionAbilityValue1;					//옵션 값 1
		public int OptionAbilityType2;					//옵션 종류 2
		public int OptionAbilityValue2;					//옵션 값 2
		public int OptionAbilityType3;					//옵션 종류 3
		public int OptionAbilityValue3;					//옵션 값 3
		public int OptionAbilityType4;					//옵션 종류 4
		public int OptionAbilityValue4;					//옵션 값 4
		public int OptionAbilityType5;					//옵션 종류 5
		public int OptionAbilityValue5;					//옵션 값 5

		public static Dictionary<int, tb_ItemSetOptionEx>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// Manager stores tb_ItemSetOptionEx values.
		/// </summary>
		public static tb_ItemSetOptionManager Manager = new tb_ItemSetOptionManager();
    }
	

	// 매니저   
	public class tb_ItemSetOptionManager : Dictionary<int, tb_ItemSetOptionEx>
	{
		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public tb_ItemSetOptionEx GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}
