// Stand-in for EasyTouch 5 (HedgehogTeam): the quick gesture components and their events; with no touch screen nothing raises them.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 swipeVector;
    }

    public class QuickTap : MonoBehaviour
    {
        [Serializable]
        public class OnTap : UnityEvent<Gesture>
        {
        }

        public OnTap onTap;
    }

    public class QuickSwipe : MonoBehaviour
    {
        [Serializable]
        public class OnSwipeAction : UnityEvent<Gesture>
        {
        }

        public OnSwipeAction onSwipeAction;
    }

    public class QuickTouch : MonoBehaviour
    {
        [Serializable]
        public class OnTouch : UnityEvent<Gesture>
        {
        }

        public OnTouch onTouch;
    }
}
