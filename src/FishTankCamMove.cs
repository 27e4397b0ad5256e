/*
 * Pans the fish tank camera sideways by mouse drag while enjoy mode is on. Start sizes the
 * background plane to the camera's view and works out how far the camera may move. Messages switch
 * enjoy mode on or off and replace the plane. On each drag frame, mouse movement becomes a clamped
 * X position that the camera tweens toward.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;

public class FishTankCamMove : MonoBehaviour
{
    [SerializeField] private Camera _targetCamera;
    [SerializeField] private Transform _planeTransform;

    private bool m_flagOnTouch     = false;
    private float m_fDeltaTouch    = 0f;
    private float m_fWatchPosValue = 0f;
    private bool _isEnjoyMode;

    /// <summary>
    /// This is the largest distance the camera may move from zero in either direction. Resize sets
    /// it.
    /// </summary>
    private float moveValue = 8f;
    

    
    
    private void Start()
    {
        Resize();

        MessageBroker.Default.Receive<ChangeEnjoyMessage>().Subscribe(msg =>
        {
            _isEnjoyMode = msg.Enabled;
        });
        MessageBroker.Default.Receive<ChangePlaneMessage>().Subscribe(msg =>
        {
            SetPlane(msg.Plane);
        });
    }

    private void Update()
    {
        if (_isEnjoyMode)
        {
            if (Input.GetMouseButtonDown(0))
            {
                m_flagOnTouch  = true;
                m_fDeltaTouch  = Input.mousePosition.x;
            }
            else if(Input.GetMouseButtonUp(0))
            {
                m_flagOnTouch  = false;
            }
            else if (m_flagOnTouch)
            {
                // Dragging right moves the camera left, and 60 pixels of drag shift the target by
                // one unit. For example, a 120-pixel drag to the right lowers it by 2, and the
                // result is then clamped to ±moveValue.
                m_fWatchPosValue += (Input.mousePosition.x - m_fDeltaTouch) / -60f;

                if (m_fWatchPosValue <= -moveValue)
                {
                    m_fWatchPosValue = -moveValue;
                }
                else if (m_fWatchPosValue >= moveValue)
                {
                    m_fWatchPosValue = moveValue;
                }
            
                _targetCamera.transform.DOLocalMoveX(m_fWatchPosValue, 0.5f);
                // The reference point is reset each frame, so only new movement since the last
                // frame is added.
                m_fDeltaTouch  = Input.mousePosition.x;
            }
        }
    }
    
    private void Resize()
    {
        if(_planeTransform == null)
        {
            return;
        }
        
        var distance = (_targetCamera.transform.position - _planeTransform.position).magnitude;
        // The frustum height at the plane's distance is 2·d·tan(fov/2). For example, d = 10 and
        // fov = 60 give about 11.55, and a 16:9 aspect gives a width of about 20.5.
        float frustumHeight = 2.0f * distance * Mathf.Tan(_targetCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float frustumWidth = frustumHeight * _targetCamera.aspect;
        // If the view is wider or taller than the plane, the plane is stretched to fill it and
        // panning is turned off. Otherwise the camera may move half the spare width each way: for
        // example, a plane width of 30 and a view width of 20.5 allow 4.75.
        if (frustumWidth > _planeTransform.localScale.x || frustumHeight > _planeTransform.localScale.y)
        {
            _planeTransform.localScale = new Vector3(frustumWidth, frustumHeight, 1f);
            moveValue = 0;
        }
        else
        { 
            moveValue = (_planeTransform.localScale.x - frustumWidth) / 2f;
        }
    }
    
    public void SetPlane(Transform plane)
    {
        // Only the field is replaced. Resize is not run again, so moveValue keeps its earlier
        // value.
        _planeTransform = plane;
    }

    public struct ChangeEnjoyMessage
    {
        public bool Enabled;
    }

    public struct ChangePlaneMessage
    {
        public Transform Plane;
    }
}
