/*
 * Serializable row linking a mission group and target count to a GooglePoint value, held in a
 * static int-keyed dictionary with a null-returning lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_MissionGoogleAchieve: BaseTable
    {
        public int Index;					//인덱스
		public string MissionInfo;					//이름
		public int GroupIndex;					//미션그룹 인덱스
		public int TargetCount;					//목표치
		public int GooglePoint;

		public static Dictionary<int, tb_MissionGoogleAchieve>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// Starts empty; Objects and GetItemByIndex see rows only after they are added here.
		/// </summary>
		public static tb_MissionGoogleAchieveManager Manager = new tb_MissionGoogleAchieveManager();
    }
	

	// 매니저   
	public class tb_MissionGoogleAchieveManager : Dictionary<int, tb_MissionGoogleAchieve>
	{
		public tb_MissionGoogleAchieve GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}
