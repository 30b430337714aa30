/*
 * Lets a retailer type or camera-scan a ticket number, then claim or cancel that ticket through a
 * web service. ToggleWindow shows the panel, caches the GameController and starts the QR decoder.
 * A decoded code lands in the barcode field through CameraCaptureFinished. ClaimProcess and
 * CancelProcess parse that field and start coroutines that post the shared Common_Request. On a
 * successful response they write the new balance into Retailer_Data, refresh the health bar and
 * print a slip; keyboard shortcuts reach the same actions while the panel is active.
 */
using Static;
using Static_Printer;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.scripts.Games;
using Newtonsoft.Json;
using Models;
using Assets.scripts.Utility;
using Assets.scripts;
using System.Collections;
using System.Text;

public class ClaimWindow : MonoBehaviour
{
    [SerializeField]
    private InputField _BarcodeField = null;

    /// <summary>
    /// Filled by ToggleWindow, not by Start; ClaimTicket and CancelTicket dereference it, so a
    /// ticket request assumes the window was opened through ToggleWindow first.
    /// </summary>
    GameController gameController;

    [SerializeField]
    Button StartStopBtn = null;

    [SerializeField]
    private QRCodeDecodeController e_qrController = null;

    [SerializeField]
    GameObject scanLineObj = null;

    [SerializeField]
    popupScript _PopupMessageBox = null;

    // Start is called before the first frame update
    void Start()
    {
        if (e_qrController != null)
        {
            // From here on, decoded text from the camera arrives in CameraCaptureFinished.
            e_qrController.onQRScanFinished += new QRCodeDecodeController.QRScanFinished(CameraCaptureFinished);
        }
    }

    public void ToggleWindow(bool IsActive)
    {
        this.gameObject.SetActive(IsActive);
        // Checks the hierarchy rather than the argument, so the field is cleared only if the panel
        // is really visible after activation, not when a parent is inactive.
        if (this.gameObject.activeInHierarchy)
        {
            _BarcodeField.text = string.Empty;
        }

        gameController = GameObject.FindObjectOfType(typeof(GameController)) as GameController;

        if (IsActive && e_qrController != null)
        {
            // The decoder is reset and restarted only when the camera is not already running, so
            // reopening the window does not restart a scan in progress.
            if (!e_qrController.e_DeviceController.isPlaying)
            {
                e_qrController.Reset();
                e_qrController.StartWork();
            }

        }
    }

    //Common Function
    private void Update()
    {
        if (Input.anyKeyDown)
            KeyboardFunction();
    }

    private void KeyboardFunction()
    {
        // Shortcuts are ignored while the panel is hidden, so the Barcode key below can only close
        // it.
        if (!this.gameObject.activeInHierarchy)
            return;

        // Close is tested before the input lock, so it works even while LockUserInput is set; the
        // checks are not chained, so other keys pressed in the same frame are still tested
        // afterwards.
        if (Input.GetKeyDown(Static_Keyboard.Key_Close))
            this.ToggleWindow(false);

        if (Static_RuntimeVariable.LockUserInput)
            return;

        if (Input.GetKeyDown(Static_Keyboard.Key_Barcode))
            this.ToggleWindow(!this.gameObject.activeInHierarchy);

        if (Input.GetKeyDown(Static_Keyboard.Key_Claim))
            ClaimProcess();

        if (Input.GetKeyDown(Static_Keyboard.Key_CancelTicket))
            CancelProcess();
    }

    public void ClaimProcess()
    {
        if (Static_RuntimeVariable.LockUserInput)
            return;

        int TicketID = 0;
        // A parse failure leaves TicketID at 0, so empty text, letters or a number beyond int
        // range all end in the warning below; "  1234 " trims to 1234 and goes ahead.
        int.TryParse(this._BarcodeField.text.Trim(), out TicketID);

        if (TicketID == 0)
        {
            _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_InputBarcode, ErrorSeverity.Warning);
            return;
        }

        StartCoroutine(ClaimTicket(TicketID));
    }

    public void CancelProcess()
    {
        if (Static_RuntimeVariable.LockUserInput)
            return;

        // Same parsing and zero check as ClaimProcess, so a ticket number of 0 can never be
        // cancelled.
        int TicketID = 0;
        int.TryParse(this._BarcodeField.text.Trim(), out TicketID);

        if (TicketID == 0)
        {
            _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_InputBarcode, ErrorSeverity.Warning);
            return;
        }

        StartCoroutine(CancelTicket(TicketID));
    }

    private IEnumerator ClaimTicket(int TicketID)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        // The body is the serialized shared Common_Request; the ticket itself travels only in the
        // URL.
        byte[] body = encoding.GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        // The URL template receives two format arguments: the ticket number and the retailer's
        // AutoClaim flag.
        string RequestURL = string.Format(Static_ServiceVariable.ServiceURL_TicketClaim, TicketID.ToString(), Static_RuntimeVariable.Retailer_Data.AutoClaim);

        using (UnityWebRequest www = UnityWebRequest.Get(RequestURL))
        {
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(body);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);

            // The coroutine resumes here once the request completes, fails or exceeds
            // ServiceRequestTimeout.
            yield return www.SendWebRequest();

            // A non-null error covers connection failures and HTTP error statuses; only responses
            // without one are deserialized.
            if (www.error == null)
            {
                TicketClaim_Response _res = JsonConvert.DeserializeObject<TicketClaim_Response>(www.downloadHandler.text);
                if (_res.Status)
                {
                    // The balance reported by the server replaces the local one before the health
                    // bar redraws.
                    Static_RuntimeVariable.Retailer_Data.Balance = _res.Balance;
                    gameController._HealthBar.RefreshBalance();

                    _PopupMessageBox.ShowPopup(_res.Message, ErrorSeverity.Success);
                    // Printing happens only when a print controller exists, after the popup; the
                    // draw and claim times are parsed from the response strings with
                    // Convert.ToDateTime.
                    if (gameController.printController != null)
                        gameController.printController.PrintClaim(_res.DrawName, TicketID, _res.GameID, Convert.ToDateTime(_res.DrawTime), _res.PlayAmt, _res.ClaimAmt, Convert.ToDateTime(_res.ClaimTime));
                }
                else
                {
                    _PopupMessageBox.ShowPopup(_res.Message, ErrorSeverity.Warning);
                }
            }
            else
            {
                // Connection errors open the network error dialog with a Login action; any other
                // failure, such as an HTTP error status, opens the claim error with a Reload
                // action.
                if (www.result == UnityWebRequest.Result.ConnectionError)
                    gameController._ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, www.error.TruncateLongString(), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet);
                else
                    gameController._ErrorDialog.ShowError(Static_FixedVariable.Message_TicketClaimError, www.error.TruncateLongString(), ErrorSeverity.Warning, "Reload", ErrorCategory.Warning);
            }
        }
    }

    private IEnumerator CancelTicket(int TicketID)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] body = encoding.GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        string RequestURL = string.Format(Static_ServiceVariable.ServiceURL_TicketCancel, TicketID.ToString());

        using (UnityWebRequest www = UnityWebRequest.Get(RequestURL))
        {
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(body);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();

            if (www.error == null)
            {
                // Cancel responses reuse the claim response model, reading CancelTime in place of
                // ClaimTime.
                TicketClaim_Response _res = JsonConvert.DeserializeObject<TicketClaim_Response>(www.downloadHandler.text);
                if (_res.Status)
                {
                    Static_RuntimeVariable.Retailer_Data.Balance = _res.Balance;
                    gameController._HealthBar.RefreshBalance();

                    // Unlike claiming, the slip is printed before the success popup, and a
                    // rejection shows a fixed message rather than the server's text.
                    if (gameController.printController != null)
                        gameController.printController.PrintCancel(_res.DrawName, TicketID, _res.GameID, Convert.ToDateTime(_res.DrawTime), _res.PlayAmt, Convert.ToDateTime(_res.CancelTime));

                    _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_CancelSuccedded, ErrorSeverity.Success);
                }
                else
                {
                    _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_CancelNotAllowed, ErrorSeverity.Warning);
                }
            }
            else
            {
                // Every request error, network or otherwise, ends in this popup; no error dialog
                // is opened.
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_TicketCancelError, ErrorSeverity.Danger);
            }
        }
    }

    public void StarStopCaptureBarcode()
    {
        if (e_qrController == null)
        {
            return;
        }

        // The field is cleared both when capture starts and when it stops, so a previously scanned
        // number is dropped whenever capture is switched.
        _BarcodeField.text = string.Empty;

        if (e_qrController.e_DeviceController.isPlaying)
        {
            e_qrController.StopWork();

            if (scanLineObj != null)
                scanLineObj.SetActive(false);

            // The label names the next action the button will take, not the current state.
            StartStopBtn.GetComponentInChildren<Text>().text = "start capture";
        }
        else
        {
            e_qrController.Reset();
            e_qrController.StartWork();

            if (scanLineObj != null)
                scanLineObj.SetActive(true);

            StartStopBtn.GetComponentInChildren<Text>().text = "stop capture";
        }
    }

    private void CameraCaptureFinished(string dataText)
    {
        // The decoded text is stored as is; claiming still needs the Claim key or a ClaimProcess
        // call, which parses it.
        _BarcodeField.text = dataText;

        if (scanLineObj != null)
            scanLineObj.SetActive(false);

        // Capture ends after one result; StarStopCaptureBarcode or reopening the window starts it
        // again.
        if(e_qrController != null)
            e_qrController.StopWork();

        StartStopBtn.GetComponentInChildren<Text>().text = "start capture";
    }
}
