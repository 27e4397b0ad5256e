/*
 * Defines one row of a table that links an item index to a content type and to shop, tab and stage
 * targets. Rows are stored in a static dictionary keyed by int and reached through Manager or its
 * Objects view.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using DG.Tweening;
using DorteTor.Data;

namespace DorteTor.Data
{
    [System.Serializable]
    public class tb_ContentsConnect : BaseTable
    {
        public int Index;
        public int ItemIndex;
        public int ConnectContentsType;
        public int ShopConnect;
        public int TapConnect;
        public int StageConnect;


        /// <summary>
        /// Objects is a live view of Manager's values, so rows added to Manager later also appear
        /// here.
        /// </summary>
        public static Dictionary<int, tb_ContentsConnect>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_ContentsConnectManager Manager = new tb_ContentsConnectManager();

    }

    public class tb_ContentsConnectManager : Dictionary<int, tb_ContentsConnect>
    {
        public tb_ContentsConnect GetItemByIndex(int index)
        {
            // A missing index returns null instead of throwing, so callers must check the result.
            return ContainsKey(index) ? this[index] : null;
        }
    }
}
