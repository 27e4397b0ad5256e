/*
 * Interface for audio event receivers: register and unregister, check for illegal events, list
 * AudioEventGroup entries, test subscription by name, and receive a named event with a Vector3
 * origin.
 */
namespace DarkTonic.MasterAudio
{
    using System.Collections.Generic;
    using UnityEngine;

    public interface ICustomEventReceiver
    {
        void CheckForIllegalCustomEvents();
        System.Collections.Generic.IList<AudioEventGroup> GetAllEvents();
        void ReceiveEvent(string customEventName, Vector3 originPoint);
        void RegisterReceiver();
        bool SubscribesToEvent(string customEventName);
        void UnregisterReceiver();
    }
}
