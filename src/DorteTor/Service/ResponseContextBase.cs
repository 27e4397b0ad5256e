/*
 * Serves as the base for every reply. NetworkService reads code to choose between success,
 * session-level popups and errors, and the missions list can ride along on any response.
 */
using System.Collections.Generic;
using DorteTor;
using DorteTor.Service.Param;
using Newtonsoft.Json;

namespace DorteTor.Service
{
    [System.Serializable]
    public class ResponseContextBase
    {
        /// <summary>
        /// Defaults to 0 when the JSON lacks a code field.
        /// </summary>
        public int code;
        public string message;

        public List<Mission> perform_missions;
    }
}
