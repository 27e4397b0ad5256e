/*
 * Adds to the partner info store a lookup by partner and info type, and one by key.
 */
using System;
using System.Linq;

namespace DorteTor.Data
{
    public class tb_PartnerInfoManager : System.Collections.Generic.Dictionary<int, tb_PartnerInfo>
    {
        public tb_PartnerInfo GetPartnerInfoTypeData(int partnerIndex, int infoType)
        {
            // Throws if no row, or more than one row, matches both values.
            return this.Values.Single(x => x.PartnerMatch == partnerIndex && x.InfoType == infoType);
        }

        public tb_PartnerInfo GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}
