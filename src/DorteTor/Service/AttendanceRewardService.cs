/*
 * Describes the attendance-check call, whose reply carries current and end times, dates, and the
 * basic and event attendance records. The request body is empty.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class AttendanceRewardService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public AttendanceRewardService()
        {

        }

        public string Url
        {
            get { return "/atdnc/check";}
        }

        public WaitForResponse<AttendanceRewardService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<AttendanceRewardService, ResponseContext>(this, Context, _showIndicator);
        }

        public static AttendanceRewardService Spawn()
        {
            return ProtocolServicePool.Spawn<AttendanceRewardService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// The field name is matched to the JSON key exactly, spelling included, so it must
            /// stay as the server sends it.
            /// </summary>
            public string curent_time;
            public String end_time;
            public String date;
            public String next_date;
            public Atdnc basic;
            public List<Atdnc> events;
        }

    }
        
}
