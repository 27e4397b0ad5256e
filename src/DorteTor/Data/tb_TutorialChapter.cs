/*
 * Row type for tutorial chapter steps. Each row names a story, its animations and target object,
 * and the condition type and count that lead to NextStepGroupIndex. The rows are kept in a static
 * int-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_TutorialChapter : BaseTable
	{
		public int Index;
		public int StoryId;
		public int TutorialChapterIndex;
		public int StepGroupIndex;
		public int LastStory;
		public int ChatImageId;
		public string ChatImageAni;
		public string NpcAni;
		public int NpcFace;
		public int TutorialObjectType;
		public string TutorialObjectName;
		public string TutorialObjectAni;
		/// <summary>
		/// NextStepConditionType and NextStepConditionCount go with NextStepGroupIndex, which names
		/// the step group that follows.
		/// </summary>
		public int NextStepConditionType;
		public int NextStepConditionCount;
		public int NextStepGroupIndex;

		public tb_TutorialChapter() { }

		//attribute
		public static Dictionary<int, tb_TutorialChapter>.ValueCollection Objects
		{
			// A live view over Manager's values, not a copy.
			get { return Manager.Values; }
		}

		public static tb_TutorialChapterManager Manager = new tb_TutorialChapterManager();
	}

	public class tb_TutorialChapterManager : Dictionary<int, tb_TutorialChapter>
	{
		public tb_TutorialChapterManager() { }

		public tb_TutorialChapter GetItemByIndex(int index)
		{
			// Returns null instead of throwing for an absent key.
			return ContainsKey(index) ? this[index] : null;
		}
	}

}
