/*
 * Describes the bag call: an empty request and a reply with a fill value, the player, and lists of
 * tools, items and materials.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class BagService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public BagService()
        {

        }

        public string Url
        {
            get { return "/bag";}
        }

        public WaitForResponse<BagService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<BagService, ResponseContext>(this, Context, _showIndicator);
        }

        public static BagService Spawn()
        {
            return ProtocolServicePool.Spawn<BagService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public int bag_filled;
	        public Player player;
	        public List<Tool> tools;
	        public List<Item> items;
	        /// <summary>
	        /// Qualified with Param because UnityEngine, imported above, also has a Material type.
	        /// </summary>
	        public List<Param.Material> materials;
        }

    }
        
}
