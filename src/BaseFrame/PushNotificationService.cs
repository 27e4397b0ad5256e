/*
 * Schedules local notifications on Android and iOS while the app is paused and cancels them when
 * it resumes. The notifications come from the GenerateLocalPushDesc delegate and are only
 * scheduled while IsOn is true. Each scheduled id is kept in a list, so UnregisterAll can cancel
 * exactly those ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BaseFrame
{
    public class LocalPushDesc
    {
        public int PushId;
        public string Title;
        public string Message;
        /// <summary>
        /// Delay in seconds, counted from when the app pauses.
        /// </summary>
        public int Seconds;
    }
    /// <summary>
    /// custom service that handles scheduling local notifications, each delayed by TimeSpan.FromSeconds().
    /// </summary>
    public class PushNotificationService : MonoBehaviour
    {
        public bool IsOn { get; private set; }

        /// <summary>
        /// Only ids scheduled on Android or iOS are added, so UnregisterAll cancels exactly what
        /// was sent.
        /// </summary>
        private readonly List<int> _registeredLocalPushIds = new List<int>();
        public Func<LocalPushDesc[]> GenerateLocalPushDesc;
        
        void Awake()
        {
            LocalNotification.SetNotificationIcon("ic_liveops_01", "ic_liveops_02");
            Load();
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Going to the background schedules the set, and returning cancels it, so
            // notifications only arrive while the app is not in front.
            if (pauseStatus)
            {
                RegisterAll();
            }
            else
            {
                UnregisterAll();
            }
        }

        void OnApplicationQuit()
        {
            Save();
        }

        public void SetOn(bool isOn)
        {
            IsOn = isOn;
            Save();
        }

        private void Save()
        {
            
        }

        private void Load()
        {
            
        }


        void Register(string title, string message, int second, int pushId = 0)
        {
            
            if (!IsOn)
            {
                return;
            }

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // The call passes the id, so a later CancelNotification can target it. A
                // description left at the default id 0 shares that id with others.
                LocalNotification.SendNotification(pushId, TimeSpan.FromSeconds(second), title, message,
                    Color.black, true, true, true, string.Empty, null, "default");
                _registeredLocalPushIds.Add(pushId);
            }
        }

        private void Unregister(int pushId)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                LocalNotification.CancelNotification(pushId);
            }
        }

        public void RegisterAll()
        {
            if (!IsOn)
            {
                return;
            }
            
            // Returning early here leaves any earlier schedules in place.
            if (GenerateLocalPushDesc == null)
            {
                return;
            }
            
            // Clearing first stops repeated pauses from stacking duplicate schedules.
            UnregisterAll();
            
            var descs = GenerateLocalPushDesc();
            foreach (var desc in descs)
            {
                Register(desc.Title, desc.Message, desc.Seconds, desc.PushId);    
            }
            
            Save();
        }

        public void UnregisterAll()
        {
            foreach (var pushId in _registeredLocalPushIds)
            {
                Unregister(pushId);
            }
            _registeredLocalPushIds.Clear();
            Save();
            // Runs on every platform, unlike the per-id cancel above.
            LocalNotification.ClearNotifications();
        }
    }
}
