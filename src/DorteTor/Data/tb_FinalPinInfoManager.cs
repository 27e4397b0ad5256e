/*
 * Int-keyed dictionary of tb_FinalPinInfoEx entries whose lookup returns null for an absent index
 * instead of throwing.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using DorteTor.Define;

namespace DorteTor.Data
{
    public class tb_FinalPinInfoManager : Dictionary<int, tb_FinalPinInfoEx>
    {
        public tb_FinalPinInfoEx GetItemByIndex(int index)
        {
            return this.ContainsKey(index) == true ? this[index] : null;
        }
    }
}
