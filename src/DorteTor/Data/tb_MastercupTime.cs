using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
    /// <summary>
    /// The schedule for a tournament. Each numbered TimeN list is paired with MastercupIdN.
    /// </summary>
    [System.Serializable]
    public class tb_MastercupTime: BaseTable
    {
        public int Index;					// 인덱스
		/// <summary>
		/// Per the note, a time past the last entry makes the time lookup return -1, and the UI
		/// then shows the preparing state.
		/// </summary>
		public string[] Time1;					// 복수 리스트. 마스터컵 진행 시기입니다. MastercupTime테이블의 Time는 파일 열기를 할 때, 연도와 일(0~31)이 초기화됩니다. 마지막에 있는 값 이후의 값이 나오면 시간을 리턴하는 함수는 -1을 리턴하며 UI는 "대회 준비중" 로 표시됩니다. MatsercupType은 각 시간대에 열리는 대회 종류설정
		public int MastercupId1;					// 각 마스터컵의 종류 와 기간을 참조할 마스터컵 ID. 1 = 봄. 2 = 여름 ...
		public string[] Time2;					// 복수 리스트. 마스터컵 진행 시기입니다. MastercupTime테이블의 Time는 파일 열기를 할 때, 연도와 일(0~31)이 초기화됩니다. 마지막에 있는 값 이후의 값이 나오면 시간을 리턴하는 함수는 -1을 리턴하며 UI는 "대회 준비중" 로 표시됩니다. MatsercupType은 각 시간대에 열리는 대회 종류설정
		public int MastercupId2;					// 각 마스터컵의 종류 와 기간을 참조할 마스터컵 ID
		public string[] Time3;					// 복수 리스트. 마스터컵 진행 시기입니다. MastercupTime테이블의 Time는 파일 열기를 할 때, 연도와 일(0~31)이 초기화됩니다. 마지막에 있는 값 이후의 값이 나오면 시간을 리턴하는 함수는 -1을 리턴하며 UI는 "대회 준비중" 로 표시됩니다. MatsercupType은 각 시간대에 열리는 대회 종류설정
		public int MastercupId3;					// 각 마스터컵의 종류 와 기간을 참조할 마스터컵 ID
		public string[] Time4;					// 복수 리스트. 마스터컵 진행 시기입니다. MastercupTime테이블의 Time는 파일 열기를 할 때, 연도와 일(0~31)이 초기화됩니다. 마지막에 있는 값 이후의 값이 나오면 시간을 리턴하는 함수는 -1을 리턴하며 UI는 "대회 준비중" 로 표시됩니다. MatsercupType은 각 시간대에 열리는 대회 종류설정
		public int MastercupId4;					// 각 마스터컵의 종류 와 기간을 참조할 마스터컵 ID

		public static Dictionary<int, tb_MastercupTime>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}
		/// <summary>
		/// One shared static store for all callers.
		/// </summary>
		public static tb_MastercupTimeManager Manager = new tb_MastercupTimeManager();
    }
	

	// 매니저   
	public class tb_MastercupTimeManager : Dictionary<int, tb_MastercupTime>
	{
		/// <summary>
		/// Returns null for an unknown index.
		/// </summary>
		public tb_MastercupTime GetItemByIndex(int index)
		{
			return this.ContainsKey(index) == true ? this[index] : null;
		}
	}
}
