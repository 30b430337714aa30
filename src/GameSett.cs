/*
 * Drives the settings screen: printing and betting toggles, printer choice and password change.
 * Start locates the PrintHandler, hands it the popup and connects the printer, then fills the
 * toggles from Retailer_Data and the printer dropdown from the address saved in ZPlayerPrefs.
 * SearchPrinterList and SavePrinter share _printerNameList, which maps an address to the name
 * shown in the dropdown. SaveSettings and ChangePassword post to the web service in coroutines and
 * only update Retailer_Data or clear the password fields when the response reports success.
 */
using Assets.scripts.Utility;
using Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Static;
using Static_Printer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class GameSett : MonoBehaviour
{
    [SerializeField]
    popupScript _PopupMessageBox = null;

    [SerializeField]
    ErrorMessageBox _ErrorDialog = null;

    [SerializeField]
    ToggleButton CheckPrintTicket;

    [SerializeField]
    ToggleButton CheckPrintCancel;

    [SerializeField]
    ToggleButton CheckPrintClaim;

    [SerializeField]
    ToggleButton CheckAutoClaim;

    [SerializeField]
    ToggleButton CheckSoundUI;

    [SerializeField]
    ToggleButton CheckSoundFX;

    [SerializeField]
    ToggleButton checkAutoBet;

    [SerializeField]
    ToggleButton checkAutoBetLocal;

    [SerializeField]
    TMP_InputField txtOldPassword;

    [SerializeField]
    TMP_InputField txtNewPassword;

    [SerializeField]
    TMP_InputField txtNewPasswordRe;

    [SerializeField]
    TMP_Dropdown printerDropdown;

    /// <summary>
    /// Maps address to display name; the dropdown holds only names, so SavePrinter recovers the
    /// address by looking the selected name up here.
    /// </summary>
    Dictionary<string, string> _printerNameList;

    Assets.scripts.Print.PrintHandler printController;

    // Start is called before the first frame update
    void Start()
    {
        // The printer handler is optional; each use in this class checks it for null first.
        printController = GameObject.FindObjectOfType(typeof(Assets.scripts.Print.PrintHandler)) as Assets.scripts.Print.PrintHandler;

        if (printController != null)
        {
            printController.popupMsg = _PopupMessageBox;
            printController.ConnectPrinter();
        }

        // The print toggle marks whether this scene has the settings toggles; if it is unassigned,
        // none of them are filled.
        if (CheckPrintTicket != null)
        {
            this.RetrieveSettingsData();
        }

        if (txtOldPassword != null)
            this.ClearPasswordField();
    }

    private void RetrieveSettingsData()
    {
        // Toggles pair with Retailer_Data as shown; checkAutoBet shows ShowAllDraw while
        // checkAutoBetLocal shows AutoBet, the same pairing SaveSettingsToDB writes back.
        checkAutoBet.IsOn = Static_RuntimeVariable.Retailer_Data.ShowAllDraw;
        CheckPrintTicket.IsOn = Static_RuntimeVariable.Retailer_Data.IsPrintTicket;
        CheckPrintCancel.IsOn = Static_RuntimeVariable.Retailer_Data.IsPrintCancel;
        CheckPrintClaim.IsOn = Static_RuntimeVariable.Retailer_Data.IsPrintClaim;
        CheckAutoClaim.IsOn = Static_RuntimeVariable.Retailer_Data.AutoClaim;
        checkAutoBetLocal.IsOn = Static_RuntimeVariable.Retailer_Data.AutoBet;

        var printerNameList = printerDropdown.options.Select(option => option.text).ToList();

        string IP = string.Empty;
        if (ZPlayerPrefs.HasKey(Static_FixedVariable.key_PrinterAddress))
            IP = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterAddress);

        string PrinterName = string.Empty;
        if (ZPlayerPrefs.HasKey(Static_FixedVariable.key_PrinterName))
            PrinterName = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterName);

        // With a saved address the dropdown holds exactly that one printer and the map is rebuilt
        // to match; without one the dropdown is emptied.
        if (!string.IsNullOrEmpty(IP))
        {
            _printerNameList = new Dictionary<string, string>();
            _printerNameList.Add(IP, PrinterName);
            List<TMP_Dropdown.OptionData> list = new List<TMP_Dropdown.OptionData>();
            list.Add(new TMP_Dropdown.OptionData() { text = PrinterName });
            printerDropdown.options = list;
            printerDropdown.value = 0;
        }
        else
            printerDropdown.options = new List<TMP_Dropdown.OptionData>();
    }

    public void ButtonClick_BackToGame()
    {
        // When settings were opened from the lobby this returns to game selection; otherwise the
        // scene for the selected game type is loaded by the name SceneNameByGameTypeID gives.
        if (Static_RuntimeVariable.SettingsFromLobby)
            this.CloseSettings();
        else
            SceneManager.LoadScene(Static_FixedVariable.SceneNameByGameTypeID((int)Static_RuntimeVariable.SelectedGameType));
    }

    public void SearchPrinterList()
    {
        if (printController == null)
            return;

        this._printerNameList = printController.PrinterList();

        if (_printerNameList == null || _printerNameList.Count < 1)
            return;

        // When at least one printer is found, the dropdown is rebuilt from the map's names in the
        // dictionary's enumeration order.
        List<TMP_Dropdown.OptionData> list = new List<TMP_Dropdown.OptionData>();
        foreach (KeyValuePair<string, string> data in _printerNameList)
            list.Add(new TMP_Dropdown.OptionData() { text = data.Value });
           
        printerDropdown.options = list;
    }

    public void SavePrinter()
    {
        // With no entries there is nothing to save.
        if (printerDropdown.options == null || printerDropdown.options.Count < 1)
            return;

        var printerNameList = printerDropdown.options.Select(option => option.text).ToList();
        // The selection is matched by display name, so if two addresses share a name the first one
        // enumerated wins; no match yields a default pair whose key and value are null.
        var printerAddress = _printerNameList.FirstOrDefault(x => x.Value == printerNameList[printerDropdown.value]);

        if (printController != null)
            printController.SavePrinterAddress(printerAddress.Key, printerAddress.Value);
    }

    private void ClearPasswordField()
    {
        txtOldPassword.text = "";
        txtNewPassword.text = "";
        txtNewPasswordRe.text = "";
    }

    public void SaveSettings()
    {
        // The six toggle states are read at this moment and passed by value to the coroutine.
        StartCoroutine(SaveSettingsToDB(Static_RuntimeVariable.Common_Request, CheckPrintTicket.IsOn, CheckPrintCancel.IsOn, CheckPrintClaim.IsOn, CheckAutoClaim.IsOn, checkAutoBet.IsOn, checkAutoBetLocal.IsOn));
    }

    public void ChangePassword()
    {
        string oldPassword = txtOldPassword.text.Trim();
        string newPassword = txtNewPassword.text.Trim();
        string newPasswordRe = txtNewPasswordRe.text.Trim();

        // Checks run in order: any blank field after trimming, then mismatch, then length; the
        // first failure shows its message and stops.
        if (string.IsNullOrEmpty(oldPassword) || string.IsNullOrEmpty(newPassword) || string.IsNullOrEmpty(newPasswordRe))
        {
            _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PasswordBlank, ErrorSeverity.Danger);
            return;
        }

        if (newPasswordRe != newPassword)
        {
            _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PasswordNotMatch, ErrorSeverity.Danger);
            return;
        }

        // The minimum is five characters after trimming, so "abcd" is rejected and "abcde"
        // accepted.
        if (newPassword.Length < 5)
        {
            _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PasswordMinRequire, ErrorSeverity.Danger);
            return;
        }


        StartCoroutine(ChangePasswordApi(Static_RuntimeVariable.Common_Request, oldPassword, newPassword));
    }

    public void CloseSettings()
    {
        SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);
    }

    public void TestPrintCheck()
    {
        if (printController != null)
            printController.TestPrint();
    }

    private IEnumerator SaveSettingsToDB(Common_Request Common_Request, bool IsPrintTicket, bool IsPrintCancel, bool IsPrintClaim, bool AutoClaim, bool AutoBet, bool AutoBetLocal)
    {
        // This writes into the request object passed in, which from SaveSettings is the shared
        // Static_RuntimeVariable.Common_Request, so the new ShowAllDraw is set there before the
        // server answers; AutoBet travels in the body, the other five flags in the URL.
        Common_Request.ShowAllDraw = AutoBet;

        UTF8Encoding encoding = new UTF8Encoding();
        byte[] body = encoding.GetBytes(JsonConvert.SerializeObject(Common_Request));

        // Format arguments follow the template's order: print ticket, print cancel, print claim,
        // auto claim, local auto bet.
        string requestURL = string.Format(Static_ServiceVariable.ServiceURL_RetailerSettUpdate, IsPrintTicket, IsPrintCancel, IsPrintClaim, AutoClaim, AutoBetLocal);

        using (UnityWebRequest www = UnityWebRequest.Get(requestURL))
        {
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(body);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);

            yield return www.SendWebRequest();

            if (www.error == null)
            {
                ResponseBase _res = JsonConvert.DeserializeObject<ResponseBase>(www.downloadHandler.text);

                if (_res.Status)
                {
                    // On success the local copy takes the toggles' states as they are when the
                    // response arrives, while AutoBet comes from the parameter.
                    Static_RuntimeVariable.Retailer_Data.IsPrintTicket = CheckPrintTicket.IsOn;
                    Static_RuntimeVariable.Retailer_Data.IsPrintCancel = CheckPrintCancel.IsOn;
                    Static_RuntimeVariable.Retailer_Data.IsPrintClaim = CheckPrintClaim.IsOn;
                    Static_RuntimeVariable.Retailer_Data.AutoClaim = CheckAutoClaim.IsOn;
                    Static_RuntimeVariable.Retailer_Data.ShowAllDraw = checkAutoBet.IsOn;

                    Static_RuntimeVariable.Common_Request.ShowAllDraw = checkAutoBet.IsOn;

                    Static_RuntimeVariable.Retailer_Data.AutoBet = AutoBetLocal;

                    _PopupMessageBox.ShowPopup(_res.Message, ErrorSeverity.Success);
                }
                else
                {
                    _PopupMessageBox.ShowPopup(_res.Message, ErrorSeverity.Warning);
                }
            }
            else
            {
                // isNetworkError separates connection problems, which offer Login, from other
                // request errors, which offer Reload.
                if (www.isNetworkError)
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, www.error.TruncateLongString(), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet);
                }
                else
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_InternalSystemError, www.error.TruncateLongString(), ErrorSeverity.Warning, "Reload", ErrorCategory.Warning);
                }

            }
        }
    }

    private IEnumerator ChangePasswordApi(Common_Request Common_Request, string OldPassword, string NewPassword)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        // FromObject builds a separate JSON object, so adding OldPass and NewPass leaves the
        // shared Common_Request unchanged.
        JObject request = JObject.FromObject(Common_Request);
        request["OldPass"] = OldPassword;
        request["NewPass"] = NewPassword;
        byte[] body = encoding.GetBytes(JsonConvert.SerializeObject(request));

        string requestURL = Static_ServiceVariable.ServiceURL_RetailerPasswordChange;

        using (UnityWebRequest www = UnityWebRequest.Get(requestURL))
        {
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(body);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);

            yield return www.SendWebRequest();

            if (www.error == null)
            {
                ResponseBase _res = JsonConvert.DeserializeObject<ResponseBase>(www.downloadHandler.text);

                if (_res.Status)
                {
                    // Fields are cleared only after the server accepts the change; on rejection
                    // they stay filled so the user can correct and retry.
                    ClearPasswordField();
                    _PopupMessageBox.ShowPopup(_res.Message, ErrorSeverity.Success);
                }
                else
                {
                    _PopupMessageBox.ShowPopup(_res.Message, ErrorSeverity.Warning);
                }
            }
            else
            {
                if (www.isNetworkError)
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, www.error.TruncateLongString(), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet);
                }
                else
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_InternalSystemError, www.error.TruncateLongString(), ErrorSeverity.Warning, "Reload", ErrorCategory.Warning);
                }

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
        // Unlike ClaimWindow, every shortcut here, Close included, is ignored while input is
        // locked.
        if (Static_RuntimeVariable.LockUserInput)
            return;

        if (Input.GetKeyDown(Static_Keyboard.Key_Close))
            CloseSettings();
    }
}
