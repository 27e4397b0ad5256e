/*
 * Adds a lookup by item index, which scans every row, and a by-key lookup that returns null on a
 * miss.
 */
using System.Linq;

namespace DorteTor.Data
{
    public class tb_SupplyBoxManager : System.Collections.Generic.Dictionary<int, tb_SupplyBox>
    {
        public tb_SupplyBox GetItemByItemIndex(int itemIndex)
        {
            // Throws unless exactly one row matches.
            return this.Values.Single(x => x.ItemIndex == itemIndex);
        }

        public tb_SupplyBox GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}
