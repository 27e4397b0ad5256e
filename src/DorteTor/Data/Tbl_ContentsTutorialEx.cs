/*
 * Declares two row types with the same columns, each with its own static store, plus a dictionary
 * store for the first type whose lookup returns null on a missing key. The two types share no
 * state: each has its own static Manager, so filling one leaves the other empty.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_Contentstutorial : BaseTable
    {
        #region Base Data
        public int Index;
        public int ContentsType;
        public int StoryId;
        public string NpcAni;
        public int NpcFace;
        #endregion
        #region Static Method and variable
        public static Dictionary<int, tb_Contentstutorial>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_ContentstutorialManager Manager = new tb_ContentstutorialManager();
        #endregion
    }

    public class tb_ContentstutorialManager : Dictionary<int, tb_Contentstutorial>
    {
        public tb_Contentstutorial GetItemByIndex(int index)
        {
            // A miss returns null rather than throwing.
            return this.ContainsKey(index) ? this[index] : null;
        }
    }

    [Serializable]
    public class tb_ContentstutorialContents : BaseTable
    {
        #region Base Data
        public int Index;
        public int ContentsType;
        public int StoryId;
        public string NpcAni;
        public int NpcFace;
        #endregion
        #region Static Method and variable
        public static Dictionary<int, tb_ContentstutorialContents>.ValueCollection Objects { get { return Manager.Values; } }
        /// <summary>
        /// This store is separate from tb_Contentstutorial.Manager, and rows in one do not appear
        /// in the other.
        /// </summary>
        public static tb_ContentstutorialContentsManager Manager = new tb_ContentstutorialContentsManager();
        #endregion
    }
}
