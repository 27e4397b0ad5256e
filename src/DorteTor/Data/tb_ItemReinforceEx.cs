using System.Collections.Generic;
using System.Linq;

namespace DorteTor.Data
{
    public class tb_ItemReinforceEx : tb_ItemReinforce
    {
    }

    public class tb_ItemReinforceManager : Dictionary<int, tb_ItemReinforceEx>
    {
        /// <summary>
        /// The levels of one ReinforceType in level order, so entry n is the step from level n to
        /// n + 1 and the length is the maximum level.
        /// </summary>
        public tb_ItemReinforceEx[] GetItemReinforceList(int reinforceType)
        {
            return this.Values.Where(x => x.ReinforceType == reinforceType).OrderBy(x => x.ReinforceLv).ToArray();
        }
    }
}
