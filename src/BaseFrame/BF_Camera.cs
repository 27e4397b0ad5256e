/*
 * Scene singleton around the ootii CameraController found in the scene. It switches motors, edits
 * their anchors, offsets and targets by index, sets the field of view (FOV), shakes the view, and
 * forwards the partner skill shot. For fights, InitFightingFov seeds a FOV and the motor-15
 * offsets. SetIsActiveFightingFov turns on a LateUpdate ramp, and SetIsUpFightingFov picks whether
 * that ramp widens or narrows the view each frame. The landing and run-away setups switch the ramp
 * off before setting their own FOV, so LateUpdate does not overwrite it. Among the methods that
 * use the controller, only the shakes and the motor switches return early when no controller was
 * found.
 */
using UnityEngine;
using DG.Tweening;
using com.ootii.Cameras;

namespace BaseFrame
{
    public class BF_Camera : MonoBehaviour
    {
        private static BF_Camera instance = null;

        private com.ootii.Cameras.CameraController cameraController;//카메라 콘트롤러(카메라 모터 통제)

        public GameObject cameraFightingTargetObj;//임팩트 흔들기 상세 타겟
        public FF_InGame_PartnerActiveSkillCam PartnerActiveSkillCam;//플레이어와 파트너 간에 화면 촬영 카메라
        /// <summary>
        /// Ramp state: whether the ramp runs, the FOV it is moving, and the motor-15 offset and
        /// target offset it writes back every active frame.
        /// </summary>
        private bool isActiveFightingFov;
        private float fightingFov;
        private bool isUpFightingFov;//fov값을 변경시킬건지
        private Vector3 fightingOffset;
        private Vector3 fightingTargetOffset;


        /// <summary>
        /// On first access this searches the scene for a BF_Camera and caches it. While none exists
        /// it returns null, and the search repeats on each later call until one is found. The
        /// setter replaces the cached object.
        /// </summary>
        public static BF_Camera Instance //싱글톤 생성
        {
            get
            {
                if (null == instance)
                {
                    instance = FindObjectOfType(typeof(BF_Camera)) as BF_Camera;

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

        void Awake()
        {
            // Runs in Awake so the controller reference is there before other components' Start
            // methods call in. PartnerActiveSkillCam falls back to a child component when none is
            // assigned in the Inspector.
            CameraControllerInit();

            if (PartnerActiveSkillCam == null)
            {
                PartnerActiveSkillCam = gameObject.GetComponentInChildren<FF_InGame_PartnerActiveSkillCam>();
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        //카메라컨트롤 초기화
        private void CameraControllerInit()
        {
            // Null when the scene has no CameraController; isCameraController reports this.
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

        public float GetTargetFOV()
        {
            return cameraController.TargetFOV;
        }

        public bool IsActiveCameraControllerMotos(int _index)
        {
            bool _returnValue = false;
            // True only when the given index is the motor the controller currently runs.
            if (_index == cameraController.ActiveMotorIndex)
            {
                _returnValue = true;
            }

            return _returnValue;
        }

        public void CameraControllerShake(float _range, float _duration)
        {
            // Full strength on both axes: the range and duration alone shape the shake.
            CameraControllerShake(_range, 1.0f, 1.0f, _duration);
        }

        public void CameraControllerShake(float _range, float _strengthX, float _strengthY, float _duration)
        {
            if (!isCameraController())
            {
                return;
            }
            // While the game is paused, the controller is given a shake of zero range and duration
            // instead of the requested one.
            if (Time.timeScale == 0)
            {
                cameraController.Shake(0, 0, 0, 0);
            }
            else
            {
                cameraController.Shake(_range, _strengthX, _strengthY, _duration);
            }
        }

        public void SetImpactShake(float _during = 0.3f)
        {
            // DOTween shake of the fight target object: 1.5 units of strength, 30 vibrations and
            // up to 90 degrees of randomness, over _during seconds.
            cameraFightingTargetObj.transform.DOShakePosition(_during, 1.5f, 30, 90.0f);
        }

        public void SetPartnerActiveSkillCam()
        {
            PartnerActiveSkillCam.SetPartnerActiveSkillCam();
        }





        /// <summary>
        /// LateUpdate runs after every Update, so while the ramp is active its FOV and offsets are
        /// the last ones written each frame.
        /// </summary>
        void LateUpdate()
        {
            if (isActiveFightingFov)
            {
                UpdateFightingFov();
            }
        }

        public void InitFightingFov()
        {
            SetIsActiveFightingFov(false);
            SetIsUpFightingFov(false);

            // Resets both the stored ramp FOV and the controller so the next ramp starts from the
            // initial value.
            fightingFov = BF_Define.INIT_CAMERA_FOV;
            SetTargetFOV(BF_Define.INIT_CAMERA_FOV);

            // Seeds the ramp from whatever motor 15 is set to now. Call this before
            // SetIsActiveFightingFov(true); otherwise both offsets start as zero vectors.
            fightingOffset = GetCameraControllerOffset(15);
            fightingTargetOffset = GetCameraControllerTargetOffset(15);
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
        /// Each quantity moves at a fixed rate per second and is clamped once it reaches its bound.
        /// Going up: FOV +20/s toward MAX_FIGHTING_CAMERA_FOV, offset z −1/s down to 0.75, target y
        /// +4/s up to 1.25. Going down: FOV −15/s to INIT_CAMERA_FOV, z +1/s to 1.08, target y −4/s
        /// to −2.51. Example: target y from −2.51 to 1.25 is 3.76 at 4/s, so about 0.94 s; z from
        /// 1.08 to 0.75 takes 0.33 s.
        /// </summary>
        private void UpdateFightingFov()
        {
            if (isUpFightingFov)
            {
                //fightingFov
                if (BF_Define.MAX_FIGHTING_CAMERA_FOV <= fightingFov)
                {
                    fightingFov = BF_Define.MAX_FIGHTING_CAMERA_FOV;
                }
                else
                {
                    // The bound is checked before adding, so the value can pass the bound by one
                    // frame's step before the next frame clamps it.
                    fightingFov += Time.deltaTime * 20.0f;
                }

                //fightingOffset.z
                if (fightingOffset.z <= 0.75f)
                {
                    fightingOffset.z = 0.75f;
                }
                else
                {
                    fightingOffset.z -= Time.deltaTime;
                }

                //fightingTargetOffset.y
                if (1.25f <= fightingTargetOffset.y)
                {
                    fightingTargetOffset.y = 1.25f;
                }
                else
                {
                    fightingTargetOffset.y += Time.deltaTime * 4.0f;
                }
            }
            else
            {
                //fightingFov
                if (fightingFov <= BF_Define.INIT_CAMERA_FOV)
                {
                    fightingFov = BF_Define.INIT_CAMERA_FOV;
                }
                else
                {
                    fightingFov -= Time.deltaTime * 15.0f;
                }

                //fightingOffset.z
                if (1.08f <= fightingOffset.z)
                {
                    fightingOffset.z = 1.08f;
                }
                else
                {
                    fightingOffset.z += Time.deltaTime;
                }

                //fightingTargetOffset.y
                if (fightingTargetOffset.y <= -2.51f)
                {
                    fightingTargetOffset.y = -2.51f;
                }
                else
                {
                    fightingTargetOffset.y -= Time.deltaTime * 4.0f;
                }
            }
            // Written every active frame, so other code setting FOV or motor-15 offsets during a
            // fight is overwritten on the next LateUpdate.
            SetTargetFOV(fightingFov);
            SetCameraControllerOffset(15, fightingOffset.x, fightingOffset.y, fightingOffset.z);
            SetCameraControllerTargetOffset(15, fightingTargetOffset.x, fightingTargetOffset.y, fightingTargetOffset.z);

        }

        public void SetInstanceZoom(float _posZ)
        {
            // Snaps the main camera to local z = _posZ, then tweens it back to its parent's origin
            // over 0.2 s, giving a quick zoom pop.
            Camera.main.transform.localPosition = new Vector3(0f, 0f, _posZ);
            Camera.main.transform.DOLocalMove(Vector3.zero, 0.2f);

        }

        //카메라컨트롤 모터 전환 설정
        public void CameraControllerMotos(int _index, bool _smouth = true, float _transSpeed = 1.5f)
        {
            if (!isCameraController())
            {
                return;
            }

            // Needs a TransitionMotor named "SmouthMover". It is set to blend from the currently
            // active motor to _index over _transSpeed seconds. The settings are written even when
            // _smouth is false, in which case the target motor is activated at once.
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

        //카메라 타입 전환: 타입 이름과 같은 이름의 모터로 전환한다 (없으면 그대로)
        public void CameraControllerFenvitec(eCameraType _type, bool _smouth = true, float _transSpeed = 1.5f)
        {
            if (!isCameraController())
            {
                return;
            }

            // Looks up the motor whose name matches the enum name. A match is then switched to
            // through CameraControllerMotos, so the same smoothing rules apply.
            int index = cameraController.Motors.IndexOf(cameraController.GetMotor<CameraMotor>(_type.ToString()));
            if (0 <= index)
            {
                CameraControllerMotos(index, _smouth, _transSpeed);
            }
        }

        //앵커 설정
        public void SetCameraControllerAnchor(int _index, Transform _anchor)
        {
            // The index-based setters below write straight into the controller's motor list
            // without checking the index.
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

        //오프셋 설정
        public void SetCameraControllerOffset(int _index, float _offsetX, float _offsetY, float _offsetZ)
        {
            cameraController.Motors[_index].Offset = new Vector3(_offsetX, _offsetY, _offsetZ);
        }

        public Vector3 GetCameraControllerOffset(int _index)
        {
            return cameraController.Motors[_index].Offset;
        }

        //타겟 설정
        public void SetCameraControllerTarget(int _index, Transform _target)
        {
            ((LookAtTargetMotor)cameraController.Motors[_index]).Target = _target;
        }

        /// <summary>
        /// The motor at _index must be a LookAtTargetMotor, or the cast throws
        /// InvalidCastException. The same holds for the other target getters and setters.
        /// </summary>
        public void SetCameraControllerTargetOffset(int _index, float _offsetX, float _offsetY, float _offsetZ)
        {
            ((LookAtTargetMotor)cameraController.Motors[_index]).TargetOffset = new Vector3(_offsetX, _offsetY, _offsetZ);
        }

        public void SetCameraControllerTargetOffset(int _index, Vector3 _offset)
        {
            ((LookAtTargetMotor)cameraController.Motors[_index]).TargetOffset = _offset;
        }

        /// <summary>
        /// Used by InitFightingFov to read the starting target offset of motor 15.
        /// </summary>
        private Vector3 GetCameraControllerTargetOffset(int _index)
        {
            return ((LookAtTargetMotor)cameraController.Motors[_index]).TargetOffset;
        }

        //모터의 기본 값 설정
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
            // Rotates the controller's own GameObject, not the camera, so it changes the frame the
            // motors work in.
            cameraController.gameObject.transform.localRotation = _quaternion;//로컬 회전값 설정
        }

        //카메라 컨트롤 로컬 회전값 설정
        public void SetCameraControllerLocalRotation(float _x, float _y, float _z)
        {
            SetCameraControllerLocalRotation(Quaternion.Euler(_x, _y, _z));
        }

        //잡았을때 카메라 각도 조정.
        public void SetForLandingCamera(float _fishScale)
        {
            // Stops the fight ramp first; otherwise the next LateUpdate would replace the landing
            // FOV.
            Instance.SetIsActiveFightingFov(false);
            SetTargetFOV(BF_Define.LANDING_CAMERA_FOV);

            float _moveXRotation = 0f;
            float _moveYRotation = 0f;
            float _moveZRotation = 0f;
            float _offsetY = 0f;

            // Scale bands pick the rotation and height, with each bound inclusive. Example: a
            // scale of 2.5 fails ≤2 and passes ≤3, giving rotation (2.2, 108, 0) and offset y 2.2.
            // Any scale above 4 gets (−5, 93.5, 0) and y 2.
            if (_fishScale <= 1f)
            {
                _moveXRotation = 5f;
                _moveYRotation = 126f;
                _offsetY = 2.4f;
            }
            else if (_fishScale <= 2f)
            {
                _moveXRotation = 3f;
                _moveYRotation = 117f;
                _offsetY = 2.3f;
            }
            else if (_fishScale <= 3f)
            {
                _moveXRotation = 2.2f;
                _moveYRotation = 108f;
                _offsetY = 2.2f;
            }
            else if(_fishScale <= 4f)
            {
                _moveXRotation = 0f;
                _moveYRotation = 102f;
                _offsetY = 2.1f;
            }
            else
            {
                _moveXRotation = -5f;
                _moveYRotation = 93.5f;
                _offsetY = 2f;
            }

            SetCameraControllerLocalRotation(Quaternion.Euler(_moveXRotation, _moveYRotation, _moveZRotation));
            // Only motor 14's offset changes; its x and z are fixed and only y depends on the
            // scale band.
            SetCameraControllerOffset(14, -1.98f, _offsetY, 0.49f);
        }
        
        //도망가는 고기를 추적할때 FOV 설정
        public void SetForRunAwayCamera(float _fov)
        {
            // Switches off the fight ramp for the same reason as the landing setup, so _fov stays
            // in effect.
            SetIsActiveFightingFov(false);
            SetTargetFOV(_fov);
            
        }


        
        //카메라 초기화
        public void SetInitCamera()
        {
            // Leaves the fight-ramp flag as it is, so if that ramp is active, LateUpdate writes
            // its own FOV again on the next frame.
            SetTargetFOV(BF_Define.INIT_CAMERA_FOV);
            SetCameraControllerLocalRotation(Quaternion.identity);
        }

    }
}
