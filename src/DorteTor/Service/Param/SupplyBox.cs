using System;

namespace DorteTor.Service.Param
{
    /// <summary>
    /// 보급상자 정보(Redis->라이브)
    /// </summary>
    [Serializable]
    public class SupplyBox
    {
        /// <summary>
        /// Slot number; the kind of box is held separately in item_idx.
        /// </summary>
        public int              idx;            // 슬롯번호
        public int              item_idx;       // 보급상자종류
        public int              count;          // 갯수
    }
}
