/*
 * Row type for tutorial intro screens, holding story, maker, animation names and two float delays.
 * The rows are stored in a static dictionary keyed by int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_TutorialIntro : BaseTable
	{
		public int Index;
		public int StoryId;
		public int TutorialChapterIndex;
		public int MakerId;
		public String BgAni;
		public String NpcAni;
		public int NpcFace;
		/// <summary>
		/// These two delays are the only float fields.
		/// </summary>
		public float DelayStoryText;
		public float DelayNextButton;

		public tb_TutorialIntro() { }

		//attribute
		public static Dictionary<int, tb_TutorialIntro>.ValueCollection Objects
		{
			// A live view of Manager's values.
			get { return Manager.Values; }
		}

		public static tb_TutorialIntroManager Manager = new tb_TutorialIntroManager();
	}

	public class tb_TutorialIntroManager : Dictionary<int, tb_TutorialIntro>
	{
		public tb_TutorialIntroManager() { }

		public tb_TutorialIntro GetItemByIndex(int index)
		{
			// Returns null when the key is missing.
			return ContainsKey(index) ? this[index] : null;
		}
	}

}
