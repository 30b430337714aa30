/*
 * Drives the login screen. At startup it locks input, initializes ZPlayerPrefs with the configured
 * pass and salt, and runs two requests side by side: one compares the running version with the
 * server's, the other loads shared key/value settings. Only a successful version check unlocks
 * input. The keyboard shortcuts and the login button both go through LoginValidate, which relocks
 * input and starts CallLoginApi. A successful login replaces the shared Common_Request with the
 * returned token and retailer ID; UpdateVersionID then reports the running version and, on
 * success, LoadNextScene opens game selection.
 */
using Assets.scripts.Utility;
using Models;
using Newtonsoft.Json;
using Static;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.U2D;
using ZXing;
using ZXing.QrCode;

public class LoginScript : MonoBehaviour
{
    [SerializeField]
    public InputField TextEmail = null;
    [SerializeField]
    public InputField TextPassword = null;
    [SerializeField]
    public ErrorMessageBox ErrorMsgBox = null;
    [SerializeField]
    public popupScript PopupDialog = null;
    [SerializeField]
    public TMP_Text lblVersionInfo = null;
    /// <summary>
    /// May be left unassigned; OpenContactPage checks it for null before use.
    /// </summary>
    [SerializeField]
    public ContactScript _contactwindow = null;
    private void Start()
    {
        // Input stays locked until ClientVersionIDCheck gets a response, so before then Enter and
        // the login button only show a please-wait message.
        Static.Static_RuntimeVariable.LockUserInput = true;
        // ZPlayerPrefs must be initialized here before GetDeviceID or the credential methods read
        // or write it.
        ZPlayerPrefs.Initialize(Static.Static_SettingsVariable.ZPlayerPrefsPass, Static.Static_SettingsVariable.ZPlayerPrefsSalt);
        // Both coroutines run at the same time. Each builds a Common_Request holding only the
        // access code and serializes it before its first yield, so their start order does not
        // change either request body.
        StartCoroutine(ClientVersionIDCheck());
        StartCoroutine(CommonSettingsLoad());
    }
    IEnumerator ClientVersionIDCheck()
    {
        Static.Static_RuntimeVariable.Common_Request = new Common_Request()
        {
            AccessCode = Static_ServiceVariable.AccessCode
        };

        byte[] postBodyData = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static.Static_RuntimeVariable.Common_Request));
        // The running version ID is formatted into the update-check URL.
        string uri = string.Format(Static_ServiceVariable.ServiceURL_UpdateCheck, Static.Static_FixedVariable.AppVersionID);
        // Sent as a GET whose JSON body is attached through the upload handler, with the
        // content-type header taken from the service settings.
        using (UnityWebRequest www = UnityWebRequest.Get(uri))
        {
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.uploadHandler = new UploadHandlerRaw(postBodyData);
            www.downloadHandler = new DownloadHandlerBuffer();
            
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            // A null error means the transfer completed; the JSON body is then parsed with no
            // further checks.
            if (www.error == null)
            {
                ResponseBase responseObj = JsonConvert.DeserializeObject<ResponseBase>(www.downloadHandler.text);
                Static.Static_FixedVariable.AppVersionIDServer = responseObj.ID;
                Static.Static_FixedVariable.AppVersionForceRequired = responseObj.Status;
                // Input is unlocked as soon as a response arrives, whether or not an update is
                // offered.
                Static.Static_RuntimeVariable.LockUserInput = false;
                lblVersionInfo.text = "Server Version: " + Static.Static_FixedVariable.AppVersionIDServer.ToString()
                    + System.Environment.NewLine + "Running Version: " + Static.Static_FixedVariable.AppVersionID.ToString();
                // Example: running 5 against server 6 shows the new-version message with 6
                // appended; running 6 against 6 shows nothing. The last argument is the negation
                // of Status, the same value stored as AppVersionForceRequired.
                if (Static.Static_FixedVariable.AppVersionID < responseObj.ID)
                {
                    ErrorMsgBox.ShowError(Static_FixedVariable.Message_NewVersion, Static_FixedVariable.Message_NewVersion + " : " + responseObj.ID.ToString(), ErrorSeverity.Success, "Update", ErrorCategory.Update, !responseObj.Status);
                }
            }
            else
            {
                // On failure input stays locked. The error text is cut to 100 characters, and the
                // Ethernet category makes OnSystemError_Handler quit.
                ErrorMsgBox.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static.Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Quit", ErrorCategory.Ethernet, false);
            }
        }
    }
    private void Update()
    {
        if (Input.anyKeyDown)
        {
            KeyboardFunction();
        }
    }
    /// <summary>
    /// Called only on frames where some key went down.
    /// </summary>
    private void KeyboardFunction()
    {
        //Close Application
        if (Input.GetKeyDown(Static.Static_Keyboard.Key_Close))
        {
            ExitApplication();
        }
        // The close key is checked before the lock, so quitting works even while input is locked;
        // every other shortcut is ignored then.
        if (Static.Static_RuntimeVariable.LockUserInput)
        {
            return;
        }
        // Tab moves to the password field only from the email field. From anywhere else, including
        // the password field or no focus, it selects the email field.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (TextEmail.isFocused)
            {
                TextPassword.Select();
            }
            else
            {
                TextEmail.Select();
            }
        }
        //Go Login
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            LoginValidate();
        }
    }
    /// <summary>
    /// Shared by the button and the Enter key. While input is locked it only shows a please-wait
    /// message, so a login cannot start before the version check has passed or while another
    /// login is pending.
    /// </summary>
    public void LoginValidate()
    {
        if (Static.Static_RuntimeVariable.LockUserInput)
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Message_PleaseWait, ErrorSeverity.Warning, true);
            return;
        }
        // Trimming makes a field of only spaces count as empty and keeps surrounding spaces out of
        // the request.
        string tmail = TextEmail.text.Trim();
        string tpwd = TextPassword.text.Trim();
        if (tmail == string.Empty)
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Message_EnterLoginID, ErrorSeverity.Warning, true);
            return;
        }
        if (tpwd == string.Empty)
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Message_EnterPassword, ErrorSeverity.Warning, true);
            return;
        }
        // Locking before the request starts means further Enter presses or clicks show please-wait
        // instead of sending a second login.
        Static.Static_RuntimeVariable.LockUserInput = true;
        StartCoroutine(CallLoginApi(tmail, tpwd));
    }
    /// <summary>
    /// Windows player and editor builds generate a GUID once, store it under Key_SystemID and reuse
    /// it on later runs; a missing or empty stored value is replaced with a new GUID. Other
    /// platforms use Unity's deviceUniqueIdentifier.
    /// </summary>
    public string GetDeviceID()
    {
        string _uniqueID = string.Empty;
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (ZPlayerPrefs.HasKey(Static_FixedVariable.Key_SystemID))
            {
                _uniqueID = ZPlayerPrefs.GetString(Static_FixedVariable.Key_SystemID);
            }
            if (string.IsNullOrEmpty(_uniqueID))
            {
                _uniqueID = System.Guid.NewGuid().ToString();
                ZPlayerPrefs.SetString(Static_FixedVariable.Key_SystemID, _uniqueID);
            }
        }
        else
        {
            _uniqueID = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        }
        return _uniqueID;
    }
    private IEnumerator CallLoginApi(string paraEmail, string paraPassword)
    {
        // The initial 1 is always overwritten, because the switch has a default branch.
        int platformID = 1;
        string deviceid = GetDeviceID();


        // Mapping: Windows player 2, Android 3, iPhone 4. Anything else gets 5, and that includes
        // the Windows editor.
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
                platformID = 2;
                break;
            case RuntimePlatform.IPhonePlayer:
                platformID = 4;
                break;
            case RuntimePlatform.Android:
                platformID = 3;
                break;
            default:
                platformID = 5;
                break;
        }
        string uri = Static.Static_ServiceVariable.ServiceURL_RetailerLogin;
        
        // One device ID fills both DeviceID and SystemID. Location and network fields are sent
        // empty, and the access code comes from the Common_Request built at startup.
        RetailerLogin_Request paraBodyData = new RetailerLogin_Request()
        {
            AccessCode = Static_RuntimeVariable.Common_Request.AccessCode,
            AuthToken = "",
            City = "",
            Code = paraEmail,
            Country = "",
            DeviceID = deviceid,
            IPAddr = "",
            ISP = "",
            Password = paraPassword,
            PlatformID = Convert.ToByte(platformID),
            Region = "",
            SystemID = deviceid
        };
        byte[] postBodyData = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(paraBodyData));
        using (UnityWebRequest www = UnityWebRequest.Post(uri, UnityWebRequest.kHttpVerbPOST))
        {
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.uploadHandler = new UploadHandlerRaw(postBodyData);
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
            {
                RetailerLogin_Response responseData = JsonConvert.DeserializeObject<RetailerLogin_Response>(www.downloadHandler.text);
                if (responseData.Status)
                {
                    // The retailer response is kept, and Common_Request is rebuilt with the auth
                    // token, retailer ID and ShowAllDraw so later requests carry them. Input stays
                    // locked while UpdateVersionID runs.
                    Static.Static_RuntimeVariable.Retailer_Data = responseData;
                    Static.Static_RuntimeVariable.Common_Request = new Common_Request()
                    {
                        AccessCode = Static.Static_ServiceVariable.AccessCode,
                        AuthToken = responseData.AuthToken,
                        RetailerID = responseData.ID,
                        ShowAllDraw = responseData.ShowAllDraw
                    };
                    StartCoroutine(UpdateVersionID());
                }
                else
                {
                    // A rejected login clears stored retailer data and unlocks input so the user
                    // can retry, then shows the server's message.
                    Static.Static_RuntimeVariable.Retailer_Data_clear();
                    Static.Static_RuntimeVariable.LockUserInput = false;
                    PopupDialog.ShowPopup(responseData.Message, ErrorSeverity.Warning, true);
                }
            }
            else
            {
                // Input remains locked after a network failure; the dialog uses the Ethernet
                // category.
                ErrorMsgBox.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static.Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Reload", ErrorCategory.Ethernet, false);
            }
        }
    }
    /// <summary>
    /// Puts the running version ID in the URL and sends the post-login Common_Request as the body,
    /// so it must run after CallLoginApi has rebuilt that request.
    /// </summary>
    private IEnumerator UpdateVersionID()
    {
        byte[] postBodyData = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static.Static_RuntimeVariable.Common_Request));
        string uri = string.Format(Static_ServiceVariable.ServiceURL_RetailerVersionIDUpdate, Static.Static_FixedVariable.AppVersionID.ToString());
        using (UnityWebRequest www = UnityWebRequest.Get(uri))
        {
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(postBodyData);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
            {
                ResponseBase responseData = JsonConvert.DeserializeObject<ResponseBase>(www.downloadHandler.text);
                // Only a successful report moves on to game selection. A failure undoes the login
                // state the same way a rejected login does.
                if (responseData.Status)
                {
                    LoadNextScene();
                }
                else
                {
                    Static.Static_RuntimeVariable.Retailer_Data_clear();
                    Static.Static_RuntimeVariable.LockUserInput = false;
                    PopupDialog.ShowPopup(responseData.Message, ErrorSeverity.Warning, true);
                }
            }
            else
            {
                ErrorMsgBox.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static.Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Reload", ErrorCategory.Ethernet, false);
            }
        }
    }
    /// <summary>
    /// Unlike LoginValidate, this checks the untrimmed text, so spaces-only input passes and is
    /// stored as typed.
    /// </summary>
    private void SaveCredential()
    {
        string username = TextEmail.text;
        string password = TextPassword.text;
        if (username == "" || password == "")
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Error_Code_RequiredInput, ErrorSeverity.Warning, true);
            return;
        }
        ZPlayerPrefs.SetString(Static_FixedVariable.Key_UserName, username);
        ZPlayerPrefs.SetString(Static_FixedVariable.Key_Password, password);
        PopupDialog.ShowPopup(Static_FixedVariable.Message_Saved, ErrorSeverity.Success, true);
    }
    private void RemoveCredential()
    {
        // Clears by storing empty strings rather than deleting the keys.
        ZPlayerPrefs.SetString(Static_FixedVariable.Key_UserName, "");
        ZPlayerPrefs.SetString(Static_FixedVariable.Key_Password, "");
        PopupDialog.ShowPopup(Static_FixedVariable.Message_Removed, ErrorSeverity.Success, true);
    }
    public void ExitApplication()
    {
        Application.Quit();
    }
    /// <summary>
    /// OnSystemError_Handler calls this for Update-category errors.
    /// </summary>
    public void UpdateApplication()
    {
        SceneManager.LoadScene(Static_FixedVariable.SceneName_Updater);
    }
    public void LoadNextScene()
    {
        // SceneManager.LoadScene completes on a later frame, so closing the dialog and the Windows
        // step below still run in this scene.
        SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);
        ErrorMsgBox.CloseError();
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            // On Windows, a URL carrying two fresh random 32-character lowercase hex values is
            // opened. LobbyFromLogin then records that the lobby was reached from this login.
            string _id = System.Guid.NewGuid().ToString().Replace("-", string.Empty).ToLower();
            string _session = System.Guid.NewGuid().ToString().Replace("-", string.Empty).ToLower();

            Application.OpenURL(Static_ServiceVariable.SecurityBaseURL + "?id=" + _id + "&sess=" + _session);
            Static.Static_RuntimeVariable.LobbyFromLogin = true;
        }
    }
    public void OnSystemError_Handler(ErrorCategory errorCategory)
    {
        // Ethernet, Server, Danger and Bug errors all quit and then close the dialog. Update
        // closes the dialog before loading the updater scene. Any other category only closes the
        // dialog. Application.Quit has no effect in the editor.
        switch (errorCategory)
        {
            case ErrorCategory.Ethernet:
                ExitApplication();
                ErrorMsgBox.CloseError();
                break;
            case ErrorCategory.Server:
                ExitApplication();
                ErrorMsgBox.CloseError();
                break;
            case ErrorCategory.Danger:
                ExitApplication();
                ErrorMsgBox.CloseError();
                break;
            case ErrorCategory.Bug:
                ExitApplication();
                ErrorMsgBox.CloseError();
                break;
            case ErrorCategory.Update:
                ErrorMsgBox.CloseError();
                UpdateApplication();
                break;
            default:
                ErrorMsgBox.CloseError();
                break;
        }
    }
    public void CloseErrorDialog()
    {
        ErrorMsgBox.CloseError();
    }
    /// <summary>
    /// Stores the returned list in CommonSettings. It resets Common_Request to the access code
    /// alone, exactly as ClientVersionIDCheck does, and a failure shows the same quit dialog.
    /// </summary>
    IEnumerator CommonSettingsLoad()
    {
        Static.Static_RuntimeVariable.Common_Request = new Common_Request()
        {
            AccessCode = Static.Static_ServiceVariable.AccessCode
        };
        byte[] postBodyData = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static.Static_RuntimeVariable.Common_Request));
        string uri = Static.Static_ServiceVariable.ServiceURL_SettKeyValList;
        using (UnityWebRequest www = UnityWebRequest.Get(uri))
        {
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.uploadHandler = new UploadHandlerRaw(postBodyData);
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
            {
                Sett_CommonKeyVal_Response responseObj = JsonConvert.DeserializeObject<Sett_CommonKeyVal_Response>(www.downloadHandler.text);
                Static.Static_RuntimeVariable.CommonSettings = responseObj.datalist;
            }
            else
            {
                ErrorMsgBox.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static.Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Quit", ErrorCategory.Ethernet, false);
            }
        }
    }
    public void OpenContactPage()
    {
        if (_contactwindow != null)
            _contactwindow.ToggleWindow(true);
    }
}
