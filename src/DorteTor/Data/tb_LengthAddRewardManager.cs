/*
 * Adds lookups to the length add reward store: one by percent, which scans all rows, and one by
 * int key.
 */
using System;
using System.Linq;
using Org.BouncyCastle.Security;

namespace DorteTor.Data
{
    public class tb_LengthAddRewardManager : System.Collections.Generic.Dictionary<int, tb_LengthAddReward>
    {
        public tb_LengthAddReward GetItemByPercent(int percent)
        {
            // Accepts 0 to 100 inclusive, so -1 or 101 throws.
            if (percent < 0 || 100 < percent)
                throw new InvalidParameterException("Invalid Percent Value " + percent);

            // Single throws unless exactly one row has this percent, so 50 fails when no row or
            // two rows carry it.
            return this.Values.Single(x => x.Percent == percent);
        }

        public tb_LengthAddReward GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}
