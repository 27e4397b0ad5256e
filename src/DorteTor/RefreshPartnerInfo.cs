namespace DorteTor
{
    // 파트너 정보 화면 갱신 메시지
    public struct RefreshPartnerInfo
    {
    }
}
