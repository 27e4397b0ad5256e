/*
 * Serializable row pairing a mission index with an AchieveId string, kept in a static int-keyed
 * dictionary with a lookup that returns null for unknown keys.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_MissionPlatformAchieve: BaseTable
    {
        public int Index;					//인덱스
		public string MissionInfo;					//이름
		public int MissionIndex;					//미션그룹 인덱스
		/// <summary>
		/// This string field defaults to null on a row built with new until assigned.
		/// </summary>
		public string AchieveId;
		
		public static Dictionary<int, tb_MissionPlatformAchieve>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		public static tb_MissionPlatformAchieveManager Manager = new tb_MissionPlatformAchieveManager();
    }
	

	// 매니저   
	public class tb_MissionPlatformAchieveManager : Dictionary<int, tb_MissionPlatformAchieve>
	{
		public tb_MissionPlatformAchieve GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}
