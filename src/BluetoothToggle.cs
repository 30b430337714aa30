/*
 * Keeps a toggle button in step with the device Bluetooth state and switches Bluetooth on or off
 * when the pointer is released over it. Start registers the wrapper callbacks and then reads the
 * current state once; OnPointerUp acts on whatever the toggle shows at release.
 */
using AndroidWrapper;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ToggleButton))]
public class BluetoothToggle : MonoBehaviour, IPointerUpHandler
{
    private ToggleButton ToggleControl;

    // Start is called before the first frame update
    void Start()
    {
        ToggleControl = GetComponent<ToggleButton>();
        
        // The callbacks are registered before the first state read, so later on and off reports
        // from the wrapper also update the toggle.
        BluetoothWrapper.Instance.Init(SetOnToggle, SetOffToggle);
        
        InitToggle();
    }

    private void InitToggle()
    {
        bool isConnected = BluetoothWrapper.Instance.getBlueToothState();
        SetIsOnToggle(isConnected);
    }

    private void SetOnToggle()
    {
        SetIsOnToggle(true);
    }

    private void SetOffToggle()
    {
        SetIsOnToggle(false);
    }

    private void SetIsOnToggle(bool isOn)
    {
        ToggleControl.IsOn = isOn;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (ToggleControl.IsOn)
        {
            BluetoothWrapper.Instance.openBlueTooth();
        }
        else
        {
            BluetoothWrapper.Instance.closeBlueTooth();
        }
    }
}
