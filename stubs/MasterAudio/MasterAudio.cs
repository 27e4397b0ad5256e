// Stand-in for Master Audio (DarkTonic): keeps group/bus volume, mute and pause state and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class AudioEventGroup
    {
    }

    public class MasterAudio : MonoBehaviour
    {
        /// <summary>One sound group: its volume, state, and the audio source of its (silent) variation.</summary>
        public class AudioGroupInfo
        {
            public float volume = 1f;
            public bool muted;
            public bool paused;
            public readonly List<AudioInfo> Sources = new List<AudioInfo>();
        }

        public class AudioInfo
        {
            public AudioSource Source;
        }

        class BusInfo
        {
            public bool muted;
            public bool paused;
        }

        static MasterAudio _instance;
        static readonly Dictionary<string, AudioGroupInfo> _groups = new Dictionary<string, AudioGroupInfo>();
        static readonly Dictionary<string, BusInfo> _buses = new Dictionary<string, BusInfo>();

        /// <summary>
        /// Only stored here; nothing in this stub reads it, whereas Master Audio scales every
        /// sound's output by it.
        /// </summary>
        public static float MasterVolumeLevel { get; set; } = 1f;

        void Awake()
        {
            if (_instance == null) _instance = this;
        }

        static MasterAudio Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("MasterAudio");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<MasterAudio>();
                }
                return _instance;
            }
        }

        /// <summary>The named group, made on first use with one variation child holding an AudioSource.</summary>
        public static AudioGroupInfo GetGroupInfo(string sType)
        {
            AudioGroupInfo info;
            if (!_groups.TryGetValue(sType, out info))
            {
                var group = new GameObject(sType);
                group.transform.SetParent(Instance.transform, false);
                var variation = new GameObject(sType);
                variation.transform.SetParent(group.transform, false);
                info = new AudioGroupInfo();
                info.Sources.Add(new AudioInfo { Source = variation.AddComponent<AudioSource>() });
                _groups.Add(sType, info);
            }
            return info;
        }

        static BusInfo GetBus(string busName)
        {
            BusInfo bus;
            if (!_buses.TryGetValue(busName, out bus))
            {
                bus = new BusInfo();
                _buses.Add(busName, bus);
            }
            return bus;
        }

        /// <summary>There is no audio device: the sound is not played.</summary>
        public static bool PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
        {
            // Nothing is played and false is always returned; Master Audio plays a variation of
            // the group and returns whether it did. Here the call only creates the group if needed
            // and clears its paused flag.
            GetGroupInfo(sType).paused = false;
            return false;
        }

        public static void StopAllOfSound(string sType)
        {
            // Stopping only clears the paused flag, since no sound is ever playing; StopBus below
            // does the same for a bus.
            GetGroupInfo(sType).paused = false;
        }

        public static void FadeOutAllOfSound(string sType, float fadeTime)
        {
            // fadeTime is ignored and the group counts as stopped at once, while Master Audio
            // fades the sounds out over fadeTime.
            StopAllOfSound(sType);
        }

        /// <summary>Moves the group volume to newVolume over fadeTime seconds, then calls completionCallback.</summary>
        public static void FadeSoundGroupToVolume(string sType, float newVolume, float fadeTime, Action completionCallback = null)
        {
            Instance.StartCoroutine(Fade(GetGroupInfo(sType), newVolume, fadeTime, completionCallback));
        }

        static IEnumerator Fade(AudioGroupInfo group, float newVolume, float fadeTime, Action completionCallback)
        {
            var start = group.volume;
            for (var t = 0f; t < fadeTime; t += Time.deltaTime)
            {
                group.volume = start + (newVolume - start) * (t / fadeTime);
                yield return null;
            }
            group.volume = newVolume;
            if (completionCallback != null) completionCallback();
        }

        public static void SetGroupVolume(string sType, float volumeLevel)
        {
            GetGroupInfo(sType).volume = volumeLevel;
        }

        public static float GetGroupVolume(string sType)
        {
            return GetGroupInfo(sType).volume;
        }

        public static void MuteGroup(string sType)
        {
            GetGroupInfo(sType).muted = true;
        }

        public static void UnmuteGroup(string sType)
        {
            GetGroupInfo(sType).muted = false;
        }

        public static void PauseSoundGroup(string sType)
        {
            GetGroupInfo(sType).paused = true;
        }

        public static void MuteBus(string busName)
        {
            GetBus(busName).muted = true;
        }

        public static void UnmuteBus(string busName)
        {
            GetBus(busName).muted = false;
        }

        public static void PauseBus(string busName)
        {
            GetBus(busName).paused = true;
        }

        public static void StopBus(string busName)
        {
            GetBus(busName).paused = false;
        }

        public static void StopEverything()
        {
            foreach (var group in _groups.Values) group.paused = false;
            foreach (var bus in _buses.Values) bus.paused = false;
        }

        public static void PauseEverything()
        {
            foreach (var group in _groups.Values) group.paused = true;
            foreach (var bus in _buses.Values) bus.paused = true;
        }
    }
}
