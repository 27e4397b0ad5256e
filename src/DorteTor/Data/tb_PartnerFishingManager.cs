/*
 * Extends the partner fishing store with a by-key lookup and a hook multiple for each stage that
 * falls back to 1.
 */
using System;
using System.Linq;
using UnityEngine;

namespace DorteTor.Data
{
    public class tb_PartnerFishingManager : System.Collections.Generic.Dictionary<int, tb_PartnerFishing>
    {
        /// <summary> Stage에 1마리씩은 있는 아이템으로 혹시 모르니 optional에 값이 들어있는지
        /// 체크해서 구한다 </summary>
        public int GetHookMaxMultiple(int stageIndex)
        {
            try
            {
                // Last throws when no row has this stage; the catch logs a warning and the method
                // returns 1. When several rows match, the last one in enumeration order wins.
                var target = this.Values.Last(x => x.StageIndex == stageIndex);
                return target.MaxHookMultiple;
            }
            catch (Exception)
            {
                Debug.LogWarningFormat("tb_PartnerFishing : Invalid StageIndex : {0}", stageIndex);
            }
            return 1;
        }

        public tb_PartnerFishing GetItemByIndex(int index)
        {
            return this.ContainsKey(index) ? this[index] : null;
        }
    }
}
