/*
 * Describes the add-partner call: the request names a partner index and an item index, and the
 * response returns the partner's status together with its costume, skill, fishbowl and cheer
 * lists. The instance comes from ProtocolServicePool and returns there after its request.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class AddPartnerService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public AddPartnerService()
        {

        }

        public string Url
        {
            get { return "/partner/add";}
        }

        public WaitForResponse<AddPartnerService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<AddPartnerService, ResponseContext>(this, Context, _showIndicator);
        }

        public static AddPartnerService Spawn()
        {
            return ProtocolServicePool.Spawn<AddPartnerService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            /// <summary>
            /// Both values go out as JSON integers under these exact names.
            /// </summary>
            public int partner_idx;
            public int item_idx;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// Any list missing from the reply stays null after deserialization, so readers should
            /// check before use.
            /// </summary>
            public Partner partner_status;
            public List<Costume> cur_costum;
            public List<UserPartnerSkill> user_skill;
            public List<UserPartnerFishBowl> user_fishbowl;
            public List<UserPartnerCheer> user_cheer;
        }

    }
        
}
