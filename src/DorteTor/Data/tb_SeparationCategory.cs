/*
 * Row type for the separation-category table, holding group and condition codes as ints. A static
 * dictionary keyed by int holds the rows, and Objects exposes its values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_SeparationCategory : BaseTable
	{
		public int Index;
		public int GroupIndex;
		public int SeparationConditionTable;
		public int SeparationConditionField;
		public int SeparationCode;

		public tb_SeparationCategory() { }

		//attribute
		public static Dictionary<int, tb_SeparationCategory>.ValueCollection Objects
		{
			// Reflects Manager directly, so it changes as rows are added or removed.
			get { return Manager.Values; }
		}

		public static tb_SeparationCategoryManager Manager = new tb_SeparationCategoryManager();
	}

	public class tb_SeparationCategoryManager : Dictionary<int, tb_SeparationCategory>
	{
		public tb_SeparationCategoryManager() { }

		public tb_SeparationCategory GetItemByIndex(int index)
		{
			// A missing key yields null rather than an exception.
			return ContainsKey(index) ? this[index] : null;
		}
	}

}
