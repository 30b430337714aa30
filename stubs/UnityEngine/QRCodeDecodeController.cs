// Stand-in for the camera QR scanner asset (QRCodeDecodeController with its DeviceCameraController): no camera;
// PlayerHost.ShowQRCode shows it a code while it works.
using UnityEngine;

public class QRCodeDecodeController : MonoBehaviour
{
    public delegate void QRScanFinished(string str);

    public event QRScanFinished onQRScanFinished;

    public DeviceCameraController e_DeviceController = new DeviceCameraController();

    private bool decoding;

    /// <summary>Ready to decode the next code.</summary>
    public void Reset()
    {
        decoding = e_DeviceController.isPlaying;
    }

    public void StartWork()
    {
        e_DeviceController.isPlaying = true;
        decoding = true;
    }

    public void StopWork()
    {
        e_DeviceController.isPlaying = false;
        decoding = false;
    }

    /// <summary>A code in front of the camera: decoded once while working, then it waits for Reset.</summary>
    internal void Show(string text)
    {
        if (decoding && e_DeviceController.isPlaying)
        {
            decoding = false;
            onQRScanFinished?.Invoke(text);
        }
    }
}

/// <summary>The camera behind the scanner.</summary>
public class DeviceCameraController
{
    public bool isPlaying { get; internal set; }
}
