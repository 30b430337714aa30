/*
 * Makes a world-space object act as a button with hover and press animation, raising one
 * UnityEvent for left clicks and another for right clicks.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonHome : MonoBehaviour
{
    public UnityEvent OnButton_Click;
    public UnityEvent OnButton_RightClick;

    [SerializeField] public bool Disabled = false;

    private Animator _mAnimator;

    void SystemClick()
    {
        if (Disabled)
            return;

        // When input is locked the hover state still shows, but no click event is raised.
        if (Static.Static_RuntimeVariable.LockUserInput)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            _mAnimator.SetBool("Hover", false);
            _mAnimator.SetTrigger("Pressed");
            OnButton_Click.Invoke();
        }
        if (Input.GetMouseButtonDown(1))
        {
            _mAnimator.SetBool("Hover", false);
            _mAnimator.SetTrigger("Pressed");
            OnButton_RightClick.Invoke();
        }
    }
    /// <summary>
    /// Runs every frame while the pointer is over the collider, so clicks are polled here, and a
    /// press outside the object never reaches SystemClick.
    /// </summary>
    void OnMouseOver()
    {
        if (Disabled)
            return;

        _mAnimator.SetBool("Hover", true);
        SystemClick();
    }
    void OnMouseExit()
    {
        if (Disabled)
            return;

        _mAnimator.SetBool("Hover", false);
    }
    void Start()
    {
        _mAnimator = GetComponent<Animator>();
    }
}
