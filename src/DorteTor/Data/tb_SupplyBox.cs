/*
 * Row type for supply boxes, with rate-type and drop-index arrays, kept in a static Manager
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_SupplyBox : BaseTable
	{
		public int Index;
		public int ItemIndex;
		public int[] RateType;
		public int[] DropIndex;

		public tb_SupplyBox() { }

		//attribute
		public static Dictionary<int, tb_SupplyBox>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}

		public static tb_SupplyBoxManager Manager = new tb_SupplyBoxManager();
	}

}
