/*
 * Result subtype adding one method that returns a PlayerStats object.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
	using Com.Google.Android.Gms.Common.Api;
	using UnityEngine;

	public interface Stats_LoadPlayerStatsResult : Result
	{
		PlayerStats getPlayerStats();
	}
}
