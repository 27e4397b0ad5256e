// Stand-in for EasyTouch 5 (HedgehogTeam): the quick gesture components, raised by a touch on their object's collider (the engine's mouse messages).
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

        void OnMouseUpAsButton()
        {
            if (enabled) onTap?.Invoke(new Gesture());
        }
    }

    // A swipe: the finger put down on the object and lifted elsewhere; the vector is the way it moved.
    public class QuickSwipe : MonoBehaviour
    {
        [Serializable]
        public class OnSwipeAction : UnityEvent<Gesture>
        {
        }

        public OnSwipeAction onSwipeAction;
        Vector3 _down;

        void OnMouseDown()
        {
            _down = Input.mousePosition;
        }

        void OnMouseUp()
        {
            var v = Input.mousePosition - _down;
            if (enabled && (v.x != 0f || v.y != 0f)) onSwipeAction?.Invoke(new Gesture { swipeVector = new Vector2(v.x, v.y) });
        }
    }

    public class QuickTouch : MonoBehaviour
    {
        [Serializable]
        public class OnTouch : UnityEvent<Gesture>
        {
        }

        public OnTouch onTouch;

        void OnMouseDown()
        {
            if (enabled) onTouch?.Invoke(new Gesture());
        }
    }
}
