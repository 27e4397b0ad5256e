namespace BaseFrame
{
	/// <summary>
	/// 스테이지 하나의 포식자 레이더 설정. 배열은 레이더 종류(eRadarType) 순서.
	/// </summary>
	public class PredatorRadarData
	{
		public int stageIndex;
		public bool active;
		public BF_Enum.eRadarType radarType = BF_Enum.eRadarType.Normal;
		public BF_Enum.eRadarCostType selectRadarCostType = BF_Enum.eRadarCostType.Default;	// 선택한 레이더의 지불 방식
		public BF_Enum.eRadarCostType[] radarCostType = new BF_Enum.eRadarCostType[(int)BF_Enum.eRadarType.Max];
		public int[] failCount = new int[(int)BF_Enum.eRadarType.Max];
	}
}
