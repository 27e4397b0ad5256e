/*
 * Describes one ranking season by index, year, month, sequence, title, status code and an end date
 * kept as text.
 */
using System;

namespace DorteTor.Service.Param
{
    [Serializable]
    public class RankingSeason
    {
        public int      idx;        // 인덱스
        public int      year;       // 년도
        public int      month;      // 월
        public int      seq;        // 회차
        public string   title;      // 타이틀
        public int      status;     // 상태
        public string   end_date;   // 종료일
    }
}
