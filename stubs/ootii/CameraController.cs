// Stand-in for ootii's Camera Controller: motors (read from MotorDefinitions in Awake), motor switching and timed transitions; it moves no camera.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace com.ootii.Cameras
{
    public class CameraMotor
    {
        public string Name = "";
        public Transform Anchor;
        public Vector3 AnchorOffset;
        public Vector3 Offset;
        public float Distance;
    }

    public class TransitionMotor : CameraMotor
    {
        public int StartMotorIndex;
        public int EndMotorIndex;
        public float TransitionTime;
    }

    public class LookAtTargetMotor : CameraMotor
    {
        public Transform Target;
        public Vector3 TargetOffset;
    }

    public class CameraController : MonoBehaviour
    {
        /// <summary>One JSON object per motor: "Type" (full type name) plus the motor's fields.</summary>
        public List<string> MotorDefinitions = new List<string>();
        public List<CameraMotor> Motors = new List<CameraMotor>();
        public int _ActiveMotorIndex;
        public Transform Anchor;
        public float TargetFOV;
        public bool IsZoomEnabled;

        float _transitionElapsed;

        public int ActiveMotorIndex
        {
            get { return _ActiveMotorIndex; }
        }

        void Awake()
        {
            foreach (var definition in MotorDefinitions)
            {
                var type = Type.GetType((string)JObject.Parse(definition)["Type"]);
                var motor = (CameraMotor)Activator.CreateInstance(type);
                JsonConvert.PopulateObject(definition, motor);
                Motors.Add(motor);
            }
        }

        /// <summary>The first motor of type T with that name, or null.</summary>
        public T GetMotor<T>(string name) where T : CameraMotor
        {
            foreach (var motor in Motors)
            {
                if (motor is T && motor.Name == name) return (T)motor;
            }
            return null;
        }

        /// <summary>Makes the motor at index active; an index outside the list is ignored.</summary>
        public void ActivateMotor(int index)
        {
            if (index < 0 || index >= Motors.Count) return;
            _ActiveMotorIndex = index;
            _transitionElapsed = 0f;
        }

        /// <summary>A transition motor stays active for its TransitionTime, then its end motor takes over.</summary>
        public void ActivateMotor(CameraMotor motor)
        {
            ActivateMotor(Motors.IndexOf(motor));
        }

        /// <summary>The camera is not drawn, so there is nothing to shake.</summary>
        public void Shake(float range, float duration)
        {
        }

        public void Shake(float range, float strengthX, float strengthY, float duration)
        {
        }

        void LateUpdate()
        {
            if (_ActiveMotorIndex < 0 || _ActiveMotorIndex >= Motors.Count) return;
            var transition = Motors[_ActiveMotorIndex] as TransitionMotor;
            if (transition == null) return;
            _transitionElapsed += Time.deltaTime;
            if (_transitionElapsed >= transition.TransitionTime) ActivateMotor(transition.EndMotorIndex);
        }
    }
}
