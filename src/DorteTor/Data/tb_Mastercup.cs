using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// One tournament definition. Other tables refer to a tournament by MastercupId, so existing
    /// IDs must not be renumbered.
    /// </summary>
    [System.Serializable]
    public class tb_Mastercup: BaseTable
    {
        public int Index;					// 인덱스
		public int MastercupId;					// 마스터컵 ID입니다. 1부터 오름차순으로 ID별 시간 정리된 테이블이며, 다른테이블(Excel파일)의 MasterCup ID가 이 ID을 참조하고 있습니다. 그러므로 다른 번호를 사용해서는 안됩니다.
		public string Name;					// 마스터컵 이름
		/// <summary>
		/// Type 0 charges a fee of user level times the country value taken from Stage. Type 1
		/// charges a fixed fee.
		/// </summary>
		public int MastercupType;					// 마스터컵 타입입니다. 0. 일반 마스터컵의 신청비는 유저 레벨*(국가 값)만큼 납부합니다. 1. 특별대회는 고정 신청비를 납부합니다.
		/// <summary>
		/// A value of 0 means the tournament ends. A value of 1 means it keeps running until the
		/// next one starts.
		/// </summary>
		public int EndCheck;					// 종료 여부입니다. 이 값이 0이라면 끝이 있습니다. 1이라면 끝이 없습니다. 다음 토너먼트가 시작되지 않아도 현재의 토너먼트를 유지됩니다.
		public int MinLevel;					// 참여 가능 최소 레벨
		public int MaxLevel;					// 참여 가능 최대 레벨
		public int FishIndex;					// 최초 낚시 등장 물고기 idx
		public int Stage;					// 신청비 국가 값 및 현재 스테이지 설정
		public int CostIndex;					// 신청비 유형
		public int CostCount;					// 신청비 수량
		public int LimitTime;					// 토너먼트 제한시간(초)
		public string EventName;					// 이벤트 (할인 팝업 시작날짜 종료날짜 이벤트넣기. +1 하고 가야함 00시 00획으로 되어있어서 다음날 00시 00분하고, 휴일 포함이면 토요일 00시 00분이 되는데 토글 켰어도 휴일까지는 못 나오기 때문에 그 다음주 월요일까지 해서 넣기.)

		public static Dictionary<int, tb_Mastercup>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// One shared static store for all callers.
		/// </summary>
		public static tb_MastercupManager Manager = new tb_MastercupManager();
    }
	

	// 매니저   
	public class tb_MastercupManager : Dictionary<int, tb_Mastercup>
	{
		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public tb_Mastercup GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}
