namespace DorteTor
{
    public partial class Inventory_Ui
    {
        // 파라미터 키
        public const string ITEM_INFO = "item_info";
        public const string FROM_INGAME = "from_ingame";

        // 인벤토리 전체 갱신
        public struct RefreshAllMessage
        {
        }

        // 선택한 아이템 정보 팝업 다시 열기
        public struct SelectItemMessage
        {
        }
    }
}
