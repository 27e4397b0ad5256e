/// <summary>
/// 전역 이름 AttendanceType: DorteTor.AttendanceType 값을 그대로 돌려준다 (global::AttendanceType.Basic을 DorteTor 목록에 넣는 쪽을 위해).
/// </summary>
public static class AttendanceType
{
    public static readonly DorteTor.AttendanceType Basic = DorteTor.AttendanceType.Basic;
    public static readonly DorteTor.AttendanceType Event_07 = DorteTor.AttendanceType.Event_07;
    public static readonly DorteTor.AttendanceType Event_14 = DorteTor.AttendanceType.Event_14;
}
