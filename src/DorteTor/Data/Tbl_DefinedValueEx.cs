/*
 * Defines a row that names a global variable and carries three integer fields for it, together
 * with a static int-keyed store searched by index, which returns null when no row has that key.
 */
using System;
using System.Collections.Generic;

namespace DorteTor.Data
{
    [Serializable]
    public class tb_Definedvalue : BaseTable
    {
        #region Base Data
        public int Index;
        public string GlobalVariableName;
        public int Field1;
        public int Field2;
        public int Field3;
        #endregion
        #region Static Method and variable
        public static Dictionary<int, tb_Definedvalue>.ValueCollection Objects { get { return Manager.Values; } }
        public static tb_DefinedvalueManager Manager = new tb_DefinedvalueManager();
        #endregion
    }

    public class tb_DefinedvalueManager : Dictionary<int, tb_Definedvalue>
    {
        public tb_Definedvalue GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}
