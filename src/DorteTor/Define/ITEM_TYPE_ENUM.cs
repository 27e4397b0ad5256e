using BaseFrame;

namespace DorteTor.Define
{
    /// <summary>
    /// Item table ItemType values, as int constants so they compare with and switch on the int
    /// columns. Hook, head and body gear, boat, whale and recipe have no type of their own in the
    /// item table (eItemType), so they get values that no item row carries.
    /// </summary>
    public static class ITEM_TYPE_ENUM
    {
        public const int Normal_STACK = (int)BF_Enum.eItemType.ConsumeItem;
        public const int Normal_ROD = (int)BF_Enum.eItemType.Rod;
        public const int Normal_REEL = (int)BF_Enum.eItemType.Reel;
        public const int Normal_BAIT = (int)BF_Enum.eItemType.Lure;
        public const int Normal_LINE = (int)BF_Enum.eItemType.Line;
        public const int Normal_HOOK = -2;
        public const int Normal_HEAD_GEAR = -3;
        public const int Normal_BODY_GEAR = -4;
        public const int Normal_BOAT = -5;
        public const int Normal_WHALE = -6;
        public const int Recipe = -7;
    }
}
