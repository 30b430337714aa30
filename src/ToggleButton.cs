using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// On/off switch that flips when pressed, so pointer-up handlers on the same object read the new
/// state.
/// </summary>
public class ToggleButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private Image ToggleImage;

    [SerializeField]
    private Sprite OnSprite;

    [SerializeField]
    private Sprite OffSprite;

    private bool _isOn;

    public bool IsOn
    {
        get { return _isOn; }
        set
        {
            _isOn = value;

            if (ToggleImage != null)
            {
                ToggleImage.sprite = value ? OnSprite : OffSprite;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsOn = !IsOn;
    }
}
