/*
 * Fetches attendance data from three server services and keeps the latest responses for the UI to
 * read. Each Request method spawns its service, sends it and returns the WaitForResponse. Its
 * success callback writes this object's fields, so the getters and time properties return their
 * initial values until the matching response arrives. The reward check also stores per-type flags
 * in BF_PlayerPrefs, and IsFirstCheck reads them back by attendance type name.
 */
using BaseFrame;
using System.Collections.Generic;
using DorteTor;
using DorteTor.Service;
using DorteTor.Service.Param;

public class AttendanceViewModel
{
    private BasicAtdncInfo _basicAttendanceDesc;
    private string _basicAttendanceResetInfo;
    private List<EventAtdncInfo> _eventAttendances;
    private string nextTime;
    private string currentTime;
    private string endTime;

   
    public AttendanceViewModel()
    {
        _basicAttendanceDesc = new BasicAtdncInfo();
        _eventAttendances = new List<EventAtdncInfo>();
    }

    /// <summary>
    /// Set from the check field of the basic attendance info each time RequestAttendanceInfo
    /// succeeds; it is separate from the BF_PlayerPrefs flags.
    /// </summary>
    public bool IsFirstAttendance { get; set; }

    public string NextTime
    {
        get
        {
            return nextTime;
        }
    }

    public string CurrentTime
    {
        get
        {
            return currentTime;
        }
    }

    public string EndTime
    {
        get
        {
            return endTime;
        }
    }

    public WaitForResponse RequestAttendanceRewardCheck()
    {
        AttendanceRewardService attdncService = AttendanceRewardService.Spawn();
        return attdncService.Request(true).
        OnSuccess((AttendanceRewardService.ResponseContext res) =>
        {
            UpdateAttendanceDate(res);
            currentTime = res.curent_time;
            endTime = res.end_time;
        });
    }

    /// <summary>
    /// 출석체크 정보 요청.
    /// 서버연결이 끊어졌을시 처리는 WaitForResponse 에서 처리한다.
    /// </summary>
    public WaitForResponse RequestAttendanceInfo()
    {
        AttendanceInfoService attdncService = AttendanceInfoService.Spawn();

        return attdncService.Request(true).
        OnSuccess((AttendanceInfoService.ResponseContext res) =>
        {
            UpdateBasicAttendance(res.basic);
            UpdateEventAttendance(res.events);
            nextTime = res.next_date;
        });
    }

    public WaitForResponse RequestBasicAttendanceReset()
    {
        AttendanceResetService attdncService = AttendanceResetService.Spawn();

        return attdncService.Request(true).
        OnSuccess((AttendanceResetService.ResponseContext res) =>
        {
            UpdateBasicAttendanceResetInfo(res.atdnc_id);
        });
    }

    /// <summary>
    /// 출석체크 정보 반환.
    /// </summary>
    public BasicAtdncInfo GetBasicAttendanceData()
    {
        return _basicAttendanceDesc;
    }
    
    public List<EventAtdncInfo> GetEventAttendanceData()
    {
        return _eventAttendances;
    }
  
    public string GetBasicResetDescId()
    {
        return _basicAttendanceResetInfo;
    }

    /// <summary>
    /// 첫 출석 여부 확인
    /// </summary>
    public bool IsFirstCheck(string AttendanceType)
    {
        // Reads the flag that UpdateAttendanceDate stores under the AttendanceType name; a key
        // that was never written reads as false.
        return BF_PlayerPrefs.GetBool(AttendanceType, false);
    }

    void UpdateBasicAttendance(BasicAtdncInfo basicAttendance)
    {
        _basicAttendanceDesc = basicAttendance;
        IsFirstAttendance = _basicAttendanceDesc.check;
    }

    void UpdateEventAttendance(List<EventAtdncInfo> eventAttendance)
    {
        // The old list is emptied before the field is repointed, so a list handed out earlier by
        // GetEventAttendanceData becomes empty. After a non-empty response the field holds the
        // response's own list; after an empty one it keeps the cleared old list.
        _eventAttendances.Clear();
        if (eventAttendance.Count > 0)
        {
            _eventAttendances = eventAttendance;
        }
    }

    private void UpdateBasicAttendanceResetInfo(string basicResetInfo)
    {
        _basicAttendanceResetInfo = basicResetInfo;
    }

    /// <summary>
    /// All three flags are reset on every reward check: Basic becomes true only when the response
    /// has no basic entry, and both event flags start true. Example: a response whose events hold
    /// only id e1 leaves Event_07 false and Event_14 true.
    /// </summary>
    private void UpdateAttendanceDate(AttendanceRewardService.ResponseContext res)
    {
        // 초기화
        BF_PlayerPrefs.SetBool(AttendanceType.Basic.ToString(), (res.basic == null) ? true : false);
        BF_PlayerPrefs.SetBool(AttendanceType.Event_07.ToString(), true);
        BF_PlayerPrefs.SetBool(AttendanceType.Event_14.ToString(), true);

        if (res.events != null)
        {
            for (int i = 0; i < res.events.Count; i++)
            {
                // Ids other than e1 and e2 are ignored, and a repeated id just writes false again.
                if (res.events[i].id == "e1")
                {
                    BF_PlayerPrefs.SetBool(AttendanceType.Event_07.ToString(), false);
                }
                else if (res.events[i].id == "e2")
                {
                    BF_PlayerPrefs.SetBool(AttendanceType.Event_14.ToString(), false);
                }
            }
        }
    }
}
