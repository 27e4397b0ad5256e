/*
 * Serializable mission-group row with an action index and two attribute values, stored in a static
 * dictionary keyed by int.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_MissionGroup: BaseTable
    {
        public int Index;					//인덱스
		public string MissionGroupInfo;					//이름
		public int ActionIndex;					//입력종류
		public int Attr1Value;					//세부항목
		public int Attr2Value;					//상세조건

		public static Dictionary<int, tb_MissionGroup>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		public static tb_MissionGroupManager Manager = new tb_MissionGroupManager();
    }
	

	// 매니저   
	public class tb_MissionGroupManager : Dictionary<int, tb_MissionGroup>
	{
		public tb_MissionGroup GetItemByIndex(int index)
		{
			// Returns null when the index is absent, so unknown group indexes need a null check.
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}
