/*
 * Describes the attendance-info call, which returns the current and next dates as strings plus
 * basic and event attendance data. The request body is empty.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class AttendanceInfoService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public AttendanceInfoService()
        {

        }

        public string Url
        {
            get { return "/atdnc";}
        }

        public WaitForResponse<AttendanceInfoService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<AttendanceInfoService, ResponseContext>(this, Context, _showIndicator);
        }

        public static AttendanceInfoService Spawn()
        {
            return ProtocolServicePool.Spawn<AttendanceInfoService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// Kept as raw strings. The shown code does no date parsing.
            /// </summary>
            public String date;
            public String next_date;
            public BasicAtdncInfo basic;
            public List<EventAtdncInfo> events;
        }

    }
        
}
