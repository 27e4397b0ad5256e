/*
 * Row type for tension-damage pins: a group, an order and rate, and a line position and rotation.
 * The rows are stored in a static int-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Data
{
	[Serializable]
	public class tb_TensionDamage : BaseTable
	{
		public int Index;
		/// <summary>
		/// TableData filters tension rows by this value, matching it against a perfect count or
		/// against eTensionDamageTypes.IsLine.
		/// </summary>
		public int DamagePinGroup;
		public int PositionOrder;
		public int PositionRate;
		public float LinePositionX;
		public float LinePositionY;
		public float LineRotationZ;

		public tb_TensionDamage() { }

		//attribute
		public static Dictionary<int, tb_TensionDamage>.ValueCollection Objects
		{
			get { return Manager.Values; }
		}

		public static tb_TensionDamageManager Manager = new tb_TensionDamageManager();
	}

	public class tb_TensionDamageManager : Dictionary<int, tb_TensionDamage>
	{
		public tb_TensionDamageManager() { }

		public tb_TensionDamage GetItemByIndex(int index)
		{
			// Returns null when no row has the key.
			return ContainsKey(index) ? this[index] : null;
		}

	}

}
