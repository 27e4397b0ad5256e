namespace BaseFrame
{
    public partial class FF_InGame_Ui
    {
        // 선택한 장착 아이템 정보 팝업 다시 열기
        public struct SelectItemMessage
        {
        }
    }
}
