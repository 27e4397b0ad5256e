/*
 * Declares serializable rows for sudden missions, plus two related tables that each carry a
 * StageIndex.
 */
namespace DorteTor.Data
{
	[System.Serializable]
	public struct tb_MissionSuddenN {
		public int Index; 
		public string MissionInfo; 
		public int Contents;
		public int CondType;
		public int CondIndex;
		public int SubCondType;
		public int SubCondValue;
		public int ActionType;
		public int TargetCount;
		public int[] RewardIndex; 
		public int[] RewardCount; 
	}

	[System.Serializable]
	public struct tb_MissionSuddenSecondN {
		public int Index; 
		public int StageIndex; 
		public int EndCheck;
		public int SuddenListRate;
		/// <summary>
		/// MissionIndex and MissionRate are separate arrays, and nothing here ties their lengths
		/// together.
		/// </summary>
		public int[] MissionIndex; 
		public int[] MissionRate;
	}

	[System.Serializable]
	public struct tb_MissionSuddenFirstRateN {
		public int Index; 
		public int StageIndex; 
		public int DefaultRate; 
		/// <summary>
		/// ChangeRate holds doubles, while DefaultRate is an int.
		/// </summary>
		public double[] ChangeRate;  
	}


}
