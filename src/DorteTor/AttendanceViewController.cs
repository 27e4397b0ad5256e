/*
 * Drives the attendance popup, which has a basic daily page and up to two event pages (7-day and
 * 14-day). Each Show or page change runs a coroutine that requests the reward check and then the
 * attendance info from the view model. Only after both succeed does it rebuild the page list, fill
 * the reward cells, set the texts and restart the countdown to the next attendance time. Basic
 * cells are spawned from a SpawnPool under _Content and returned on reload and on Hide. Event
 * cells are fixed objects held in the two event arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using BaseFrame;
using DorteTor.Service;
using UnityEngine.UI;
using DorteTor.Service.Param;
using System;
using System.Linq;

namespace DorteTor
{
  public class AttendanceViewController : BaseFrame.ViewController
  {
    #region Button
    [Header("BUTTON")]
    [SerializeField] private Button _pagePrevBtn;
    [SerializeField] private Button _pageNextBtn;
    [SerializeField] private Button _pageCloseBtn;
    [SerializeField] private Button _resetBtn;
    [SerializeField] private Button _blindBtn;
    #endregion Button

    #region DESCRIPTION
    [Header("DESCRIPTION")]
    [SerializeField] private Text _title;
    [SerializeField] private Text _info1;
    [SerializeField] private Text _info2;
    [SerializeField] private Text _nextTimeText;
    #endregion DESCRIPTION

    #region POOL
    [Header("POOL")]
    [SerializeField] private RectTransform _Content;
    [SerializeField] private SpawnPool _pool;
    [SerializeField] private GameObject _attendanceObj;
    #endregion POOL

    #region VIEW
    [Header("VIEW")]
    [SerializeField] private GameObject[] _ViewObj;
    #endregion VIEW

    #region EVENT_LIST
    [Header("EVENT_LIST")]
    [SerializeField] private GameObject[] _event07ObjList;
    [SerializeField] private GameObject[] _event14ObjList;
    #endregion EVENT_LIST

    /// <summary>
    /// Assigned in Init on each Show; the request coroutines and the countdown read it.
    /// </summary>
    private AttendanceViewModel _attendanceVm;
    private BasicAtdncInfo _basicAtdncDesc;
    /// <summary>
    /// Replaced with the view model's event list after each successful info request. The 7-day
    /// event is looked up by id "e1" and the 14-day event by "e2".
    /// </summary>
    private List<EventAtdncInfo> _eventAtdnDesc;

    /// <summary>
    /// The page currently shown; its numeric enum value also picks which _ViewObj entry is active.
    /// </summary>
    private AttendanceType _currentAtdnType;
    /// <summary>
    /// The ordered pages that prev/next walk through: Basic first, then one entry per event.
    /// </summary>
    private List<AttendanceType> _activatedAtdnList;
    /// <summary>
    /// Kept so that a reload can stop the running countdown before starting another.
    /// </summary>
    private IEnumerator _coNextAttendanceTime;
    
    private void Awake()
    {
      _pagePrevBtn.onClick.AddListener(ButtonPagePrev);
      _pageNextBtn.onClick.AddListener(ButtonPageNext);
      _pageCloseBtn.onClick.AddListener(ButtonClose);
      _resetBtn.onClick.AddListener(ButtonBasicReset);
      _blindBtn.onClick.AddListener(ButtonBlind);
      // Created here so later code can Clear and search them before any data has arrived.
      _eventAtdnDesc = new List<EventAtdncInfo>();
      _activatedAtdnList = new List<AttendanceType>();
    }

    public override void Show(BaseFrame.Parameters parameters)
    {
      base.Show(parameters);
      Init();
    }

    private void Init()
    {
      // Returns pooled cells left from an earlier Show before the page resets to Basic.
      basicAttendanceDeSpawnPool();
      _attendanceVm = GameIoc.AttendanceViewModel;
      _currentAtdnType = AttendanceType.Basic;
      SetAttendanceInfo(_currentAtdnType);
    }

    private void SetAttendanceInfo(AttendanceType type)
    {
      StartCoroutine(RequestAttendanceData(type));
    }

    private void SetAttendanceTitleText(AttendanceType type)
    {
      switch (type)
      {
        case AttendanceType.Basic:
          _title.text = BF_Localization.Instance.GetText("Attendance_Title", eTextCategory.Attendance);
          _info1.text = BF_Localization.Instance.GetText("Attendance_Description_1", eTextCategory.Attendance);
          _info2.text = BF_Localization.Instance.GetText("Attendance_Description_2", eTextCategory.Attendance);
          break;
        case AttendanceType.Event_07:
          {
            var eventDesc = BF_Localization.Instance.GetText("Attendance_Description_3", eTextCategory.Attendance);
            var tempEventDesc = _eventAtdnDesc.Find(x => x.id == "e1");
            // Find returns null when no "e1" event is present, so this case needs that event in
            // the list. For an end date on day 15 at hour 9, _info2 holds the description, " :15"
            // plus the day word, a space, then "9" plus the hour word.
            var endTimeToDate = BF_Util.GetDateTimeCheck(tempEventDesc.end_date);
            var endDateTime_day = endTimeToDate.Day + BF_Localization.Instance.GetText("Common_Day", eTextCategory.Common);
            var endDateTime_hour = endTimeToDate.Hour + BF_Localization.Instance.GetText("Common_Hour", eTextCategory.Common);
            _title.text = BF_Localization.Instance.GetText("Attendance_Title", eTextCategory.Attendance);
            _info1.text = BF_Localization.Instance.GetText("Attendance_Description_1", eTextCategory.Attendance);
            _info2.text = eventDesc + " :" + endDateTime_day + " " + endDateTime_hour;
          }
          break;
        case AttendanceType.Event_14:
          {
            var eventDesc = BF_Localization.Instance.GetText("Attendance_Description_3", eTextCategory.Attendance);
            // Same layout as the 7-day case, but it reads the "e2" event's end date.
            var endTimeToDate = BF_Util.GetDateTimeCheck(_eventAtdnDesc.Find(x => x.id == "e2").end_date);
            var endDateTime_day = endTimeToDate.Day + BF_Localization.Instance.GetText("Common_Day", eTextCategory.Common);
            var endDateTime_hour = endTimeToDate.Hour + BF_Localization.Instance.GetText("Common_Hour", eTextCategory.Common);
            _title.text = BF_Localization.Instance.GetText("Attendance_Title", eTextCategory.Attendance);
            _info1.text = BF_Localization.Instance.GetText("Attendance_Description_1", eTextCategory.Attendance);
            _info2.text = eventDesc + " :" + endDateTime_day + " " + endDateTime_hour;
          }
          break;
      }
    }

    IEnumerator RequestAttendanceData(AttendanceType type)
    {
      // The reward check must succeed before the info request is sent. If it fails, the page stays
      // as it was.
      var waitTask = _attendanceVm.RequestAttendanceRewardCheck();
      yield return waitTask;
      if (waitTask.IsSuccess())
      {
        var waitTaskInfo = _attendanceVm.RequestAttendanceInfo();
        yield return waitTaskInfo;
        // A failed info request leaves the previous page contents and countdown untouched.
        if (!waitTaskInfo.IsSuccess()) yield break;

        _eventAtdnDesc.Clear();
        _eventAtdnDesc = _attendanceVm.GetEventAttendanceData();

        if (_eventAtdnDesc.Count > 0)
        {
          _activatedAtdnList.Clear();
          _activatedAtdnList.Add(global::AttendanceType.Basic);
          // Any id other than "e1" maps to Event_14. With events e1 and e2 the list becomes Basic,
          // Event_07, Event_14.
          var stampList = _eventAtdnDesc.Select(x => x.id == "e1" ? AttendanceType.Event_07 : AttendanceType.Event_14);
          _activatedAtdnList.AddRange(stampList);
        }

        // Only the Basic case sets the page buttons and refills the pool. Event pages reuse their
        // fixed cells, and the prev/next handlers set the buttons themselves.
        switch (type)
        {
          case AttendanceType.Basic:
            SetBasicPageWhetherToActivateButtons();
            basicAttendanceDeSpawnPool();
            SetBasicAttendanceObjList();
            SetAttendanceTitleText(type);
            break;
          case AttendanceType.Event_07:
            SetEvent07AttendanceObjList();
            SetAttendanceTitleText(type);
            break;
          case AttendanceType.Event_14:
            SetEvent14AttendanceObjList();
            SetAttendanceTitleText(type);
            break;
        }

        SetViewObjActivatedbutton();
        NextAttendanceTimeCheck();
      }
    }

    private void NextAttendanceTimeCheck()
    {
      // Stopping the countdown from an earlier load means only one coroutine writes _nextTimeText.
      if (_coNextAttendanceTime != null)
      {
        StopCoroutine(_coNextAttendanceTime);
      }
      _coNextAttendanceTime = null;

      var endTimeToDate = BF_Util.GetDateTimeCheck(_attendanceVm.EndTime);
      _coNextAttendanceTime = PlayerEntryTime(endTimeToDate);
      StartCoroutine(_coNextAttendanceTime);
    }

    IEnumerator PlayerEntryTime(DateTime endTime)
    {
      // The start time is read once and then advanced by one second per loop; the view model is
      // not asked again.
      var currentTime = BF_Util.GetDateTimeCheck(_attendanceVm.CurrentTime);
      TimeSpan Timedifference = endTime - currentTime;

      while (Timedifference.TotalSeconds > 0)
      {
        Timedifference = endTime - currentTime;
        // Only Hours and Minutes are shown, and TimeSpan.Hours drops whole days. So 25h30m and 90
        // minutes both display as 1 and 30.
        _nextTimeText.text = string.Format(BF_Localization.Instance.GetText("MasterCup_LimitTime", eTextCategory.MasterCup), Timedifference.Hours, Timedifference.Minutes);
        yield return new WaitForSeconds(1f);
        currentTime = currentTime.AddSeconds(1);
      }
      // Once the difference reaches zero, both format slots get "00" and the coroutine ends.
      _nextTimeText.text = string.Format(BF_Localization.Instance.GetText("MasterCup_LimitTime", eTextCategory.MasterCup), "00", "00");
    }

    #region View Input

    private void SetBasicPageWhetherToActivateButtons()
    {
      // Basic is always the first page, so prev is disabled. Next is enabled only when at least
      // one event exists.
      if (_eventAtdnDesc.Count > 0)
      {
        _pagePrevBtn.interactable = false;
        _pageNextBtn.interactable = true;
      }
      else
      {
        _pagePrevBtn.interactable = false;
        _pageNextBtn.interactable = false;
      }
    }

    private void SetViewObjActivatedbutton()
    {
      // _ViewObj must be ordered like AttendanceType's numeric values, because entry i is shown
      // only when the current type equals (AttendanceType)i.
      for (var i = 0; i < _ViewObj.Length; i++)
      {
        if (_currentAtdnType == (AttendanceType)i)
        {
          _ViewObj[i].SetActive(true);
        }
        else
        {
          _ViewObj[i].SetActive(false);
        }
      }
    }

    private void SetBasicAttendanceObjList()
    {
      _basicAtdncDesc = _attendanceVm.GetBasicAttendanceData();

      // Spawns one pooled cell per reward day. A day is marked claimed when its count is at most
      // the user's count: a user count of 3 checks days 1 to 3 and leaves day 4 onward unchecked.
      foreach (var item in _basicAtdncDesc.data)
      {
        var temp = _pool.Spawn(_attendanceObj, _Content);

        var itemViewer = temp.GetComponent<AttendanceBaseItemViewController>();
        // Disabled before setup so a reused pooled cell does not keep animating from an earlier
        // spawn. Only today's cell can turn it back on below.
        itemViewer.Animator.enabled = false;

        temp.gameObject.SetActive(true);
        temp.gameObject.transform.SetLocalPositionZ(0f);

        var itemIconName = ResourceHelper.ItemSpriteName(item.reward_index);
        // A reward_type of 1 shows the special marker; any other value hides it.
        var itemSpecialCheck = item.reward_type == 1 ? true : false;
        bool itemCheck;

        if (item.count <= _basicAtdncDesc.count)
        {
          itemCheck = true;
          if (item.count == _basicAtdncDesc.count)
          {
            // Today's cell animates only when IsFirstCheck reports false for the "Basic" key. The
            // flag is then stored as true under that same key.
            if (!_attendanceVm.IsFirstCheck(AttendanceType.Basic.ToString()))
            {
              BF_PlayerPrefs.SetBool(AttendanceType.Basic.ToString(), true);
              itemViewer.Animator.enabled = true;
            }
          }
        }
        else
        {
          itemCheck = false;
        }
        itemViewer.SetInfo(item.count, item.reward_count, itemIconName, itemSpecialCheck, itemCheck);
      }
    }

    private void SetEvent07AttendanceObjList()
    {
      var tempItem = _eventAtdnDesc.Find(x => x.id == "e1");

      // Cells are matched to the event's days by index, so _event07ObjList needs at least as many
      // entries as the data has days. The claimed rule is the same as on the basic page. The
      // first-check flag is stored, but no animation is started.
      for (var i = 0; i < tempItem.data.Count; i++)
      {
        var itemViewer = _event07ObjList[i].GetComponent<AttendanceBaseItemViewController>();
        var itemIconName = ResourceHelper.ItemSpriteName(tempItem.data[i].reward_index);
        var itemSpecialCheck = tempItem.data[i].reward_type == 1 ? true : false;
        bool itemCheck;

        if (tempItem.data[i].count <= tempItem.count)
        {
          itemCheck = true;
          if (tempItem.data[i].count == tempItem.count)
          {
            if (!_attendanceVm.IsFirstCheck(AttendanceType.Event_07.ToString()))
            {
              BF_PlayerPrefs.SetBool(AttendanceType.Event_07.ToString(), true);
            }
          }
        }
        else
        {
          itemCheck = false;
        }

        itemViewer.SetInfo(tempItem.data[i].count, tempItem.data[i].reward_count, itemIconName, itemSpecialCheck, itemCheck);
      }
    }

    private void SetEvent14AttendanceObjList()
    {
      var tempItem = _eventAtdnDesc.Find(x => x.id == "e2");

      // Same fill as the 7-day page, using the "e2" event and _event14ObjList.
      for (var i = 0; i < tempItem.data.Count; i++)
      {
        var itemViewer = _event14ObjList[i].GetComponent<AttendanceBaseItemViewController>();
        var itemIconName = ResourceHelper.ItemSpriteName(tempItem.data[i].reward_index);
        var itemSpecialCheck = tempItem.data[i].reward_type == 1 ? true : false;
        bool itemCheck;

        if (tempItem.data[i].count <= tempItem.count)
        {
          itemCheck = true;
          if (tempItem.data[i].count == tempItem.count)
          {
            if (!_attendanceVm.IsFirstCheck(AttendanceType.Event_14.ToString()))
            {
              BF_PlayerPrefs.SetBool(AttendanceType.Event_14.ToString(), true);
            }
          }
        }
        else
        {
          itemCheck = false;
        }
        itemViewer.SetInfo(tempItem.data[i].count, tempItem.data[i].reward_count, itemIconName, itemSpecialCheck, itemCheck);
      }
    }

    #endregion View Input

    #region View Button Input

    public void ButtonPagePrev()
    {
      // With pages Basic, Event_07, Event_14 and Event_07 current, index 1 steps to 0: Basic loads
      // and prev is disabled. If the current type is not in the list, FindIndex returns -1 and
      // nothing happens.
      var _index = _activatedAtdnList.FindIndex(x => _currentAtdnType == x);
      if (_index > 0)
      {
        _index--;
        _currentAtdnType = _activatedAtdnList[_index];
        if (_index == 0)
        {
          _pagePrevBtn.interactable = false;
        }
        SetAttendanceInfo(_currentAtdnType);
        _pageNextBtn.interactable = true;
      }
    }

    public void ButtonPageNext()
    {
      // From Event_07 (index 1 of three pages), next moves to index 2, disables itself as the last
      // page and re-enables prev. If the current type is missing, the -1 index passes the bound
      // check and the first page loads.
      var _index = _activatedAtdnList.FindIndex(x => _currentAtdnType == x);
      if (_index < _activatedAtdnList.Count - 1)
      {
        _index++;
        _currentAtdnType = _activatedAtdnList[_index];
        if (_index == _activatedAtdnList.Count - 1)
        {
          _pageNextBtn.interactable = false;
        }
        SetAttendanceInfo(_currentAtdnType);
        _pagePrevBtn.interactable = true;
      }
    }

    public void ButtonBasicReset()
    {
      var _title = BF_Localization.Instance.GetText("Common_Notify", eTextCategory.Common);
      var _msg = BF_Localization.Instance.GetText("Attendance_PopupMsg_Reset", eTextCategory.Attendance);

      // The reset request is sent only after the user confirms in the two-button popup.
      BF_PopupManager.Open(ePopupType.ButtonType2, _msg, _title, () =>
      {
        StartCoroutine(RequestBasicAttendanceReset());
      }, false);
    }

    IEnumerator RequestBasicAttendanceReset()
    {
      var waitTask = _attendanceVm.RequestBasicAttendanceReset();
      yield return waitTask;
      if (waitTask.IsSuccess())
      {
        // On success the pooled cells are cleared and the full two-request reload runs with the
        // Basic page layout.
        basicAttendanceDeSpawnPool();
        StartCoroutine(RequestAttendanceData(AttendanceType.Basic));
      }
    }

    private void basicAttendanceDeSpawnPool()
    {
      // Children are copied first because despawning reparents each cell under the pool, which
      // would shift _Content's child indices in the middle of the loop.
      var cells = new List<Transform>(_Content.childCount);
      for (int i = 0; i < _Content.childCount; i++)
      {
        cells.Add(_Content.GetChild(i));
      }
      foreach (var cell in cells)
      {
        _pool.Despawn(cell, _pool.transform);
      }
    }
    #endregion View Button Input

    #region Close Button Input

    public void ButtonClose()
    {
      BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
      FlowNavigationHelper.Pop(this);
    }

    /// <summary>
    /// Tapping the blind does the same as the close button.
    /// </summary>
    public void ButtonBlind()
    {
      BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
      FlowNavigationHelper.Pop(this);
    }

    #endregion Close Button Input

    public override void Hide()
    {
      // Cells go back to the pool before the view hides.
      basicAttendanceDeSpawnPool();
      base.Hide();
    }
  }
}
