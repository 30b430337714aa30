using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Check box that flips when pressed, before the Button click on the same object reads it.
/// </summary>
public class CheckButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private GameObject CheckMark;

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
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsChecked = !IsChecked;
    }
}
