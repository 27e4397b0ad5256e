using System;
using System.Security.Cryptography;
using UnityEngine;

public static class BF_Time
{
    /// <summary>
    /// 각각의 저장공간마다 저장 시간 쓰기
    /// 꼭 PlayerPrefs Save 등을 해줘나해줘
    /// </summary>
    public static void SaveSaveTime()
    {
        // Stores the time as DateTime.ToString, so it follows the current culture's format;
        // DateTime.Parse in DoElapsedTime must read it back under the same culture.
        BF_PlayerPrefs.SetString(mSaveTimeName, GetNowDateTime().ToString());
    }

    /// <summary>
    /// 각각의 저장공간마다 저장 시간 읽기
    /// </summary>
    /// <returns></returns>
    public static string LoadSaveTime()
    {
        mSaveTime = string.Empty;
        mSaveTime = BF_PlayerPrefs.GetString(mSaveTimeName, mSaveTime);
        return mSaveTime;
    }

    /// <summary>
    /// 현재 시간 가져오기
    /// 속도가 느림으로 잘 판단해서 넣어야할듯
    /// </summary>
    public static DateTime nowDateTime = System.DateTime.Now;  // 지연시간에 현재시각 변수넣어서 사용
    
    public static DateTime GetNowDateTime()
    {
        // 아래 Unbased Time을 이용한다.
        nowDateTime = UnbiasedTime.Instance.Now();

        return nowDateTime;
    }

    /// <summary>
    /// 저장 으로부터 얼마나 시간이 지났는지 체크
    /// TotalSeconds 가져옴으로 초가 나온다.
    /// </summary>
    public static double DoElapsedTime(double _CompareTime = 0)
    {
        // Throws if no time was ever saved, since parsing an empty string fails.
        TimeSpan TimeSpan = GetNowDateTime() - DateTime.Parse(LoadSaveTime());

        // 쿨 없으면 됨
        if (_CompareTime == 0)
        {
            return TimeSpan.TotalSeconds;
        }

        //시간 체크
        if (_CompareTime < TimeSpan.TotalSeconds)
        {
            _CompareTime = 0;
        }
        else
        {
            _CompareTime -= TimeSpan.TotalSeconds;
        }

        return _CompareTime;
    }

    static string mSaveTimeName = "BF_SaveTime";
    static string mSaveTime = string.Empty;
}
