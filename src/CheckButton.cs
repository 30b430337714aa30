using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Check box that flips when pressed; OnValueChanged tells its listener (the erase switch's
/// GameController.ButtonClick_Erase) of every change, by press or by code.
/// </summary>
public class CheckButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private GameObject CheckMark;

    public UnityEvent OnValueChanged = new UnityEvent();

    private bool _isChecked;

    public bool IsChecked
    {
        get { return _isChecked; }
        set
        {
            _isChecked = value;

            if (CheckMark != null)
            {
                CheckMark.SetActive(value);
            }

            OnValueChanged.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsChecked = !IsChecked;
    }
}
