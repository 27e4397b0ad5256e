/*
 * Enumerations for the fishing game: fight events, delayed steps, camera motors, the grades of a
 * cast or brake, tutorial contents and daily mission completion. Most values carry no explicit
 * number, so each one's integer is its position in the list.
 */
namespace BaseFrame
{
	public enum eFightingEvent
	{
		None,
		Fever_notice,
		Fever_start,
		Fever_result,
		Fever_end,
		RunAway_warning,
		RunAway_start,
		RunAway_pinMove,
		RunAway_pinStop,
		RunAway_brake_npcAni,
		RunAway_brake_arrow,
		RunAway_brake,
		RunAway_end,
	}

	public enum eCoroutineType
	{
		InvokeFishingPrepareDelay,
		InvokeFishing_Sunglasses,
		InvokeFishing_Sunglasses_Give,
		InvokeFishing_Sunglasses_Info,
		InvokeFishingHiFive_1,
		InvokeFishingHiFive_2,
		InvokeFishingHiFive_3,
		InvokeFishingHiFive_end,
		InvokeCastReady,
		/// <summary>
		/// FF_RodLine asks for this step half a second after the line lands in water, and only
		/// while the game is still casting.
		/// </summary>
		InvokeSetBiteReady,
		InvokeSetBiteAction,
		InvokeSetBiting,
		InvokeCameraStrikeMoveComplete,
		InvokeCameraPredationMoveComplete,
		InvokeHideWhiteFadeEffect,
		InvokeCompleteFeverResult,
		InvokeCompleteRunAwayWarning,
		InvokeCompleteRunAwayStart,
		InvokeCompleteRunAwayPinStop,
		InvokeCompleteRunAwayBrakeNpcAni,
	}

	// 카메라 모터 번호 (BF_Camera의 Motors 순서)
	public enum eCameraAni
	{
		TopView,
		TopView_2,
		Fighting,
		FishGroggy,
		FishCatch,
		FishCatch_2,
		Predation_1,
		Predation_2,
		Predation_3,
	}

	public enum eCameraType
	{
		Fenvitec_FireTailFlash,
	}

	public enum eBrakeResult
	{
		Miss,
		Good,
		Perfect,
	}

	public enum eCastResult
	{
		/// <summary>
		/// Unlike eBrakeResult, the default value here means that no cast result has been given.
		/// </summary>
		None,
		Miss,
		Good,
		Perfect,
	}

	// 컨텐츠 튜토리얼 번호 (contents_type, ContentsType 열)
	public enum eContentsTutorialType
	{
		None = 0,
	}

	// 일일 미션 CompleteType 열: 0 일반, 1 전체 완료 보상
	public enum eDaily_All_Complete_type
	{
		None = 0,
		Complete = 1,
	}
}
