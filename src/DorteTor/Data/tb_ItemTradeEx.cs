/*
 * Turns the eight numbered material columns of a trade row into three arrays that share one slot
 * index.
 */
namespace DorteTor.Data
{
    public class tb_ItemTradeEx : tb_ItemTrade
    {
        /// <summary> The eight numbered material triples as parallel arrays; unused slots hold 0. </summary>
        public int[] NeedItemType_Normalized;
        public int[] NeedItemIndex_Normalized;
        public int[] NeedItemCount_Normalized;

        public override void PostProcess(string[] rawData)
        {
            // Slot i of all three arrays describes the same material: index 0 holds NeedItemType1,
            // NeedItemIndex1 and NeedItemCount1, so callers walk them with one shared index.
            NeedItemType_Normalized = new int[] { NeedItemType1, NeedItemType2, NeedItemType3, NeedItemType4, NeedItemType5, NeedItemType6, NeedItemType7, NeedItemType8 };
            NeedItemIndex_Normalized = new int[] { NeedItemIndex1, NeedItemIndex2, NeedItemIndex3, NeedItemIndex4, NeedItemIndex5, NeedItemIndex6, NeedItemIndex7, NeedItemIndex8 };
            NeedItemCount_Normalized = new int[] { NeedItemCount1, NeedItemCount2, NeedItemCount3, NeedItemCount4, NeedItemCount5, NeedItemCount6, NeedItemCount7, NeedItemCount8 };
        }
    }
}
