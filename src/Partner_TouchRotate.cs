/*
 * Turns the selected partner's model about its Y axis while a horizontal drag is active, and
 * resets its rotation when disabled.
 */
using UnityEngine;
using BaseFrame;
using DorteTor;

public class Partner_TouchRotate : MonoBehaviour
{
    [SerializeField] float _dragValue;  //터치에 따른 애니메이션 감도

    bool isDrag;

    Vector3 _oriPos;
    Vector3 _dragPos;
    Vector3 _distansPos;

    CharacterSystem _baseModel;

    /// <summary>
    /// The model is looked up on each enable, so it follows whichever partner is selected at that
    /// moment.
    /// </summary>
    private void OnEnable()
    {
        var selectPartner = GameIoc.PartnerViewModel.GetSelectedPartner();
         _baseModel = MonoBehaviourSingleton<CharacterManager>.Instance.GetCharaterAncherTrans(selectPartner.PartnerIndex);
        SetDrag(false);
        
    }

    private void OnDisable()
    {
        _baseModel.transform.localRotation = Quaternion.Euler(0,0,0);
    }

    public void DragStart()
    {
        SetDrag(true);
        _oriPos.x = Input.mousePosition.x;
    }
    public void DragOn()
    {
        if (isDrag == true)
        {
            _dragPos.x = Input.mousePosition.x;
            _distansPos.x = _oriPos.x - _dragPos.x;
            // The pixel delta times the value of Mathf.Deg2Rad times _dragValue gives this step's
            // angle in degrees. For example, a 100-pixel move left with _dragValue 10 turns about
            // 17.5 degrees, and moving right gives a negative angle.
            float yEuler = _distansPos.x * 0.017453292f * _dragValue;
            _baseModel.transform.localRotation *= Quaternion.Euler(0, yEuler, 0);
            // Storing the latest x makes each call rotate only by the movement since the previous
            // call.
            _oriPos.x = _dragPos.x;
        }
    }
    public void DragEnd()
    {            
        SetDrag(false);
    }



    public void SetDrag(bool _enable)
    {
        isDrag = _enable;
    }
}
