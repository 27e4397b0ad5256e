/*
 * Defines a row that holds a description and separate Android and iOS strings, kept in a static
 * dictionary keyed by int whose index lookup gives null when the key is absent.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_ExternalUrl : BaseTable
    {
        #region Base Data
        public int Index;
        public string Info;
        /// <summary>
        /// A value for each platform; the reader picks Android or Ios itself.
        /// </summary>
        public string Android;
        public string Ios;
        #endregion

        #region Static Method and variable
        public static Dictionary<int, tb_ExternalUrl>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_ExternalUrlManager Manager = new tb_ExternalUrlManager();
        #endregion
    }

    public class tb_ExternalUrlManager : Dictionary<int, tb_ExternalUrl>
    {
        public tb_ExternalUrl GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}
