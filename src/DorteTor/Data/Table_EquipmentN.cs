/*
 * Declares serializable row structs for achievement groups, daily missions and achievements; they
 * hold only public fields and no behavior.
 */
namespace DorteTor.Data
{
	/// <summary>
	/// System.Serializable lets Unity's serializer read and write these public fields.
	/// </summary>
	[System.Serializable]
	public struct tb_MissionAchieveGroup {
		public int Index; 
		public string MissionGroupInfo; 
		public int RepeatInfo; 
		public int Contents;
		public int CondType;
		public int CondIndex;
		public int SubCondType;
		public int SubCondValue;
		public int ActionType;
	}

	[System.Serializable]
	public struct tb_MissionDailyN {
		public int Index; 
		public int MinLevel;
		public int MaxLevel; 
		public int GroupType; 
		public int ListCount; 
		public int GroupRate; 
		public string MissionInfo; 
		public int CompleteType;
		public int Contents; 
		public int CondType; 
		public int CondIndex; 
		public int SubCondType; 
		public int SubCondValue; 
		public int Action;
		public int TargetCount; 
		/// <summary>
		/// Copying a row struct copies only the array references, so two copies still share the
		/// same RewardIndex and RewardCount arrays.
		/// </summary>
		public int[] RewardIndex; 
		public int[] RewardCount; 
		public double MissionFishRate;
	}

	[System.Serializable]
	public struct tb_MissionAchieveN {
		public int Index; 
		public string MissionInfo; 
		public int RefectInfo; 
		public int CondEnd;
		public int CondIndex;
		public int ActionCount; 
		public int[] Reward1Index; 
		public int[] Reward1Count; 
		public double MissionFishRate;
	}
}
