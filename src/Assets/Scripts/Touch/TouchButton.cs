/*
 * On-screen button that registers with TouchManager under its name field and reports IsTouching
 * while a pointer is over it or pressing it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchButton : Selectable, IPointerClickHandler, ISubmitHandler
{
    /// <summary>
    /// Hides the inherited name property, and registration uses this field.
    /// </summary>
    public string name;

    private bool _isTouching;

    private TouchManager _manager;

    public bool IsTouching { get => _isTouching; }

    // Start is called before the first frame update
    void Start()
    {
        _manager = TouchManager.GetTouchManager();
        _manager.RegisterButton(name, this);
    }

    public void OnPointerClick(PointerEventData eventData)
    {

    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        _isTouching = true;
    }

    /// <summary>
    /// Leaving clears the flag even while the button is still pressed, so sliding a finger off
    /// releases it.
    /// </summary>
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        _isTouching = false;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        _isTouching = true;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        _isTouching = false;
    }

    public void OnSubmit(BaseEventData eventData)
    {

    }
}
