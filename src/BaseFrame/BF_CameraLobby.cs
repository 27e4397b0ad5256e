/*
 * Lobby version of the camera singleton. It wraps the scene's ootii CameraController for motor
 * switches, per-motor settings, FOV and controller shakes. It adds its own shake that jitters
 * Camera.main's local position. SetTargetShake stores the shake settings and restarts the shake
 * clock. LateUpdate then calls UpdateTargetShake every frame, scaling random offsets by the
 * ShakeStrength curve until the duration runs out, when the position returns to zero. The same
 * LateUpdate runs an FOV-only ramp while SetIsActiveFightingFov is on.
 */
using UnityEngine;
using DG.Tweening;
using com.ootii.Cameras;

namespace BaseFrame
{
    public class BF_CameraLobby : MonoBehaviour
    {
        private static BF_CameraLobby instance = null;

        /// <summary>
        /// The default is a flat zero curve; Awake turns it into a rise-and-fall curve unless the
        /// Inspector set another one.
        /// </summary>
        public AnimationCurve _ShakeStrength = AnimationCurve.Linear(0f, 0f, 1f, 0f); // The force of the shake over time
        private com.ootii.Cameras.CameraController cameraController;//카메라 콘트롤러(카메라 모터)

        /// <summary>
        /// Shake state read by UpdateTargetShake: time passed, total duration, the clock speed
        /// multiplier, the overall range, and per-axis strengths.
        /// </summary>
        private float mShakeElapsed = 0f;
        private float mShakeDuration = 0f;
        private float mShakeSpeedFactor = 1f;
        private float mShakeRange = 0.05f;
        private float mShakeStrengthX = 1f;
        private float mShakeStrengthY = 1f;

        private bool isActiveFightingFov;
        private float fightingFov;
        private bool isUpFightingFov;//fov값을 변경시킬건지

        /// <summary>
        /// Returns the cached instance, or searches the scene for one on each call until found;
        /// null while none exists.
        /// </summary>
        public static BF_CameraLobby Instance//싱글톤 생성
        {
            get
            {
                if (null == instance)
                {
                    instance = FindObjectOfType(typeof(BF_CameraLobby)) as BF_CameraLobby;

                    if (null == instance)
                    {
                        return instance;
                    }
                    else
                    {
                        return instance;
                    }
                }

                return instance;
            }
            set
            {
                instance = value;
            }
        }

        //Camera Strength
        public AnimationCurve ShakeStrength
        {
            get
            {
                return (_ShakeStrength);
            }
            set
            {
                _ShakeStrength = value;
            }
        }

        // Use this for initialization
        void Awake()
        {
            CameraControllerInit();

            // Only the untouched default (two keys, both zero) is changed. Adding the key (0.5, 1)
            // makes strength rise from 0 to a peak of 1 halfway through a shake and fall back to 0
            // at the end.
            if ((_ShakeStrength.keys.Length == 2) && (_ShakeStrength.keys[0].value == 0f) && (_ShakeStrength.keys[1].value == 0f))
            {
                _ShakeStrength.AddKey(0.5f, 1f);
            }
        }

        //카메라컨트롤 초기화
        private void CameraControllerInit()
        {
            cameraController = FindObjectOfType(typeof(com.ootii.Cameras.CameraController)) as com.ootii.Cameras.CameraController;
        }

        public bool isCameraController()
        {
            if (cameraController != null)
            {
                return true;
            }
            return false;
        }

        public com.ootii.Cameras.CameraController GetCameraController()
        {
            return cameraController;
        }

        public void SetTargetFOV(float _fov)
        {
            cameraController.TargetFOV = _fov;
        }

        public bool IsActiveCameraControllerMotos(int _index)
        {
            bool _returnValue = false;
            if (_index == cameraController.ActiveMotorIndex)
            {
                _returnValue = true;
            }

            return _returnValue;
        }

        /// <summary>
        /// Unlike BF_Camera, neither shake overload checks Time.timeScale. This one passes range
        /// and duration straight to the controller.
        /// </summary>
        public void CameraControllerShake(float _range, float _duration)
        {
            if (!isCameraController())
            {
                return;
            }

            cameraController.Shake(_range, _duration);
        }

        public void CameraControllerShake(float _range, float _strengthX, float _strengthY, float _duration)
        {
            if (!isCameraController())
            {
                return;
            }

            cameraController.Shake(_range, _strengthX, _strengthY, _duration);
        }

        void LateUpdate()
        {
            if (isActiveFightingFov)
            {
                UpdateFightingFov();
            }

            // Runs every frame whether or not the FOV ramp is on. It only moves the camera while a
            // shake is set.
            UpdateTargetShake(Time.deltaTime);
        }

        /// <summary>
        /// Resets only the FOV; the lobby ramp moves no motor offsets.
        /// </summary>
        public void InitFightingFov()
        {
            SetIsActiveFightingFov(false);
            SetIsUpFightingFov(false);

            fightingFov = BF_Define.INIT_CAMERA_FOV;
            SetTargetFOV(BF_Define.INIT_CAMERA_FOV);
        }

        public void SetIsActiveFightingFov(bool _isActiveFightingFov)
        {
            isActiveFightingFov = _isActiveFightingFov;
        }

        public void SetIsUpFightingFov(bool _isUpFightingFov)
        {
            isUpFightingFov = _isUpFightingFov;
        }

        /// <summary>
        /// FOV rises 5 per second toward MAX_FIGHTING_CAMERA_FOV, or falls 10 per second toward
        /// INIT_CAMERA_FOV. The clamps use strict comparisons, so a value equal to the bound still
        /// takes one more step.
        /// </summary>
        private void UpdateFightingFov()
        {
            if (isUpFightingFov)
            {
                if (BF_Define.MAX_FIGHTING_CAMERA_FOV < fightingFov)
                {
                    fightingFov = BF_Define.MAX_FIGHTING_CAMERA_FOV;
                }
                else
                {
                    fightingFov += Time.deltaTime * 5;
                }
            }
            else
            {
                if (fightingFov < BF_Define.INIT_CAMERA_FOV)
                {
                    fightingFov = BF_Define.INIT_CAMERA_FOV;
                }
                else
                {
                    fightingFov -= Time.deltaTime * 10;
                }
            }

            SetTargetFOV(fightingFov);
        }

        public void SetInstanceZoom(float _posZ)
        {
            Camera.main.transform.localPosition = new Vector3(0f, 0f, _posZ);
            Camera.main.transform.DOLocalMove(Vector3.zero, 0.2f);

        }

        //For Lobby Camera Shake

        public void SetTargetShake(float _range, float _strengthX, float _strengthY, float _duration)
        {
            // Calling this during a shake restarts it from the beginning with the new values.
            mShakeElapsed = 0.0f;//흔들림 스피드
            mShakeSpeedFactor = 1f;
            //CameraShakeValue들
            mShakeStrengthX = _strengthX;	//카메라 X범위 설정.
            mShakeStrengthY = _strengthY;	//카메라 Y범위 설정.
            mShakeRange = _range;			//카메라 범위 비율.
            mShakeDuration = _duration;		//카메라 흔들림 시간
        }

        //장면이 바뀌면 카메라 흔들림 코드는 초기화할 것
        private void UpdateTargetShake(float rDeltaTime)
        {
            // Z stays 0, so during a shake this overrides any local position, including one from
            // SetInstanceZoom.
            Vector3 lShakePosition = Vector3.zero;

            if (mShakeDuration > 0f)
            {
                mShakeElapsed += rDeltaTime * mShakeSpeedFactor;

                // Fraction of the shake done, from 0 to 1. Example: with duration 0.5 and 0.25 s
                // elapsed, rTime is 0.5; the default curve gives strength 1 here, so with range
                // 0.05 and strength X of 1, x falls between −0.05 and 0.05.
                float rTime = Mathf.Clamp01(mShakeElapsed / mShakeDuration);

                //진행 비율이 1보다 작으면 흔들고, 아니면 else문 진행하여 카메라 원상복구
                if (rTime < 1f)
                {
                    float rStrength = _ShakeStrength.Evaluate(rTime);
                    // NextDouble returns a value in [0, 1); ×2 − 1 maps it to [−1, 1) for a jitter
                    // in either direction.
                    lShakePosition.x = ((float)com.ootii.Helpers.NumberHelper.Randomizer.NextDouble() * 2f - 1f) * mShakeRange * mShakeStrengthX * rStrength;
                    lShakePosition.y = ((float)com.ootii.Helpers.NumberHelper.Randomizer.NextDouble() * 2f - 1f) * mShakeRange * mShakeStrengthY * rStrength;
                }
                else
                {
                    // Clearing the duration makes later frames skip this block, leaving
                    // Camera.main alone until the next SetTargetShake.
                    mShakeElapsed = 0f;
                    mShakeDuration = 0f;
                }

                // On the frame the shake ends, lShakePosition is still zero, which puts the camera
                // back at its parent's origin.
                Camera.main.transform.localPosition = lShakePosition;
            }
        }

        //카메라컨트롤 모터 전환 설정
        public void CameraControllerMotos(int _index, bool _smouth = true, float _transSpeed = 1.5f)
        {
            if (!isCameraController())
            {
                return;
            }

            // Same transition setup as the in-game camera: it needs a TransitionMotor named
            // "SmouthMover".
            TransitionMotor Motor = cameraController.GetMotor<TransitionMotor>("SmouthMover");
            Motor.StartMotorIndex = cameraController._ActiveMotorIndex;
            Motor.EndMotorIndex = _index;
            Motor.TransitionTime = _transSpeed;
            if (_smouth)
            {
                cameraController.ActivateMotor(Motor);//다른거 무시하고 실행
            }
            else
            {
                cameraController.ActivateMotor(_index);
            }
        }

        //Set Anchor
        public void SetCameraControllerAnchor(int _index, Transform _anchor)
        {
            cameraController.Motors[_index].Anchor = _anchor;
        }
        public void SetCameraControllerAnchorOffset(int _index, Vector3 _offset)
        {
            cameraController.Motors[_index].AnchorOffset = _offset;
        }
        public void SetCameraControllerAnchorOffset(int _index, float _offsetX, float _offsetY, float _offsetZ)
        {
            cameraController.Motors[_index].AnchorOffset = new Vector3(_offsetX, _offsetY, _offsetZ);
        }

        //Set Offset
        public void SetCameraControllerOffset(int _index, float _offsetX, float _offsetY, float _offsetZ)
        {
            cameraController.Motors[_index].Offset = new Vector3(_offsetX, _offsetY, _offsetZ);
        }

        //Set Target
        public void SetCameraControllerTarget(int _index, Transform _target)
        {
            ((LookAtTargetMotor)cameraController.Motors[_index]).Target = _target;
        }
        /// <summary>
        /// The motor at _index must be a LookAtTargetMotor, or the cast throws.
        /// </summary>
        public void SetCameraControllerTargetOffset(int _index, Vector3 _offset)
        {
            ((LookAtTargetMotor)cameraController.Motors[_index]).TargetOffset = _offset;
        }

        //Set Other
        public void SetDistanceFromAnchor(int _index, float _distance)
        {
            cameraController.Motors[_index].Distance = _distance;
        }

        //카메라 줌 활성화
        public void SetActiveZoom(bool _enable)
        {
            cameraController.IsZoomEnabled = _enable;
        }

        //카메라 컨트롤 로컬 회전값 설정
        public void SetCameraControllerLocalRotation(Quaternion _quaternion)
        {
            cameraController.gameObject.transform.localRotation = _quaternion;//로컬 회전값 설정
        }

        //카메라 컨트롤 로컬 회전값 설정
        public void SetCameraControllerLocalRotation(float _x, float _y, float _z)
        {
            SetCameraControllerLocalRotation(Quaternion.Euler(_x, _y, _z));
        }
    }
}
