/*
 * Serializable help row with a static int-keyed dictionary of rows and a lookup that returns null
 * for unknown keys.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_Help: BaseTable
    {
        public int Index;					//인덱스
		public string Name;					//이름
		public int HelpDetailCount;					//상세 정보 갯수

		public static Dictionary<int, tb_Help>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// Shared by every caller; Objects stays empty until rows are added here.
		/// </summary>
		public static tb_HelpManager Manager = new tb_HelpManager();
    }
	

	// 매니저   
	public class tb_HelpManager : Dictionary<int, tb_Help>
	{
		public tb_Help GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}
