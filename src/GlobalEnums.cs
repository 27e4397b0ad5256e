// 서버 status 값
public enum MasterCupStatus
{
	PREPARING = 0,
	IN_PROGRESS = 1,
	IN_SETTLEMENT = 2,
	WAITING_RESULT = 3,
	END = 4,
}

public enum RankSeasonState
{
	NotStated,
	Ing,
	BeingSettled,
	End,
}

public enum RankRewardChartType
{
	None,
	FixedValue_FixedValue,
	PercentValue_PercentValue,
	FixedValue_PercentValue,
	PercentValue_FixedValue,
}

// 서버 rank_type 값 (MasterCupViewModel의 0~4와 같은 순서)
public enum eRankRewardCodeType
{
	None = 0,
	Fix_Fix = 1,
	Percent_Percent = 2,
	Fix_Percent = 3,
	Percent_Fix = 4,
}
