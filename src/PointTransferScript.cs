using Assets.scripts.Utility;
using Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Static;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Lobby window that sends points to another account; the sender confirms with the password.
/// </summary>
public class PointTransferScript : MonoBehaviour
{
    [SerializeField]
    private InputField txtReceiver;

    [SerializeField]
    private InputField txtPoint;

    [SerializeField]
    private InputField txtPassword;

    [SerializeField]
    private popupScript _PopupMessageBox;

    [SerializeField]
    private gameSelection _Lobby;

    /// <summary>
    /// The lobby's balance text; gameSelection keeps its own reference private.
    /// </summary>
    [SerializeField]
    private Text txtBalance;

    public void ToggleWindow(bool IsActive)
    {
        this.gameObject.SetActive(IsActive);
        txtReceiver.text = string.Empty;
        txtPoint.text = string.Empty;
        txtPassword.text = string.Empty;
    }

    public void ButtonClick_Send()
    {
        int point = 0;
        int.TryParse(txtPoint.text.Trim(), out point);

        if (string.IsNullOrEmpty(txtReceiver.text.Trim()) || point <= 0 || string.IsNullOrEmpty(txtPassword.text))
        {
            _PopupMessageBox.ShowPopup(Static_FixedVariable.Error_Code_RequiredInput, ErrorSeverity.Warning, true);
            return;
        }

        StartCoroutine(PointTransferSend(txtReceiver.text.Trim(), point, txtPassword.text));
    }

    IEnumerator PointTransferSend(string receiver, int point, string password)
    {
        JObject request = JObject.FromObject(Static_RuntimeVariable.Common_Request);
        request["TransferFromPass"] = password;
        byte[] dataInByte = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(request));

        string url = string.Format(Static_ServiceVariable.ServiceURL_PointTransferSend, Static_RuntimeVariable.Retailer_Data.Code, receiver, point);

        using (var www = UnityWebRequest.Get(url))
        {
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(dataInByte);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);

            yield return www.SendWebRequest();

            if (www.error == null)
            {
                var response = JsonConvert.DeserializeObject<ResponseBase>(www.downloadHandler.text);

                if (response.Status)
                {
                    Static_RuntimeVariable.Retailer_Data.Balance = response.Common_Balance;
                    txtBalance.text = Static_RuntimeVariable.Retailer_Data.Balance.ToString();
                    _PopupMessageBox.ShowPopup(response.Message, ErrorSeverity.Success, true);
                    _Lobby.PointTransferRefresh();
                    ToggleWindow(false);
                }
                else
                {
                    _PopupMessageBox.ShowPopup(response.Message, ErrorSeverity.Danger, true);
                }
            }
            else
            {
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Error_Code_NetworkIssue, ErrorSeverity.Danger, true);
            }
        }
    }
}
