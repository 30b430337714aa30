/*
 * Keeps the advance draw selection of a game board. RefreshData fetches the upcoming draw list
 * from the server, binds it to the adapter and recomputes the selection. The selected draws and
 * their count are copied into SelectedAdvance and Static_RuntimeVariable.AdvanceSelectedCount.
 * GameController.UpdateTotalText runs after each change, so the total follows the count. Disabling
 * the object clears both.
 */
using Assets.scripts.Games;
using Assets.scripts.Utility;
using Models;
using Newtonsoft.Json;
using Static;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The advance draw window: lists the next draws of the game; the board is bet on each selected
/// draw (the total is multiplied by their count).
/// </summary>
public class AdvanceController : MonoBehaviour
{
    [SerializeField]
    private AdvanceDrawDataAdapter DrawAdapter;

    [SerializeField]
    private GameController Controller;

    public List<DrawTimeList_Response.DrawTimeList> SelectedAdvance { get; private set; } = new List<DrawTimeList_Response.DrawTimeList>();

    public void RefreshData()
    {
        StartCoroutine(GetDrawTimeList());
    }

    /// <summary>
    /// Listens to DrawAdapter.SelectionChanged.
    /// </summary>
    public void OnSelectionChanged()
    {
        // The selection is rebuilt from the adapter's data on every change. With three rows marked
        // IsSelected, the list holds those three draws and the count becomes 3.
        SelectedAdvance = DrawAdapter.Data.Where(x => x.IsSelected).ToList();
        Static_RuntimeVariable.AdvanceSelectedCount = SelectedAdvance.Count;
        Controller.UpdateTotalText();
    }

    public void ResetAdvance()
    {
        if (DrawAdapter.Data != null)
        {
            DrawAdapter.ClearSelection();
        }
        // On an active object, SetActive(false) runs OnDisable at once, so the list and count are
        // already zero when UpdateTotalText runs next.
        gameObject.SetActive(false);
        Controller.UpdateTotalText();
    }

    private void OnDisable()
    {
        SelectedAdvance.Clear();
        Static_RuntimeVariable.AdvanceSelectedCount = 0;
    }

    IEnumerator GetDrawTimeList()
    {
        // Common_Request is serialized to JSON and sent as the raw upload body of the GET request.
        var JsonRequest = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        using UnityWebRequest www = UnityWebRequest.Get(Static_ServiceVariable.ServiceURL_DrawTimeList);
        www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
        www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
        www.downloadHandler = new DownloadHandlerBuffer();
        www.uploadHandler = new UploadHandlerRaw(JsonRequest);
        www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
        yield return www.SendWebRequest();
        // A null error means the request completed. isNetworkError separates connection failures,
        // offered "Login", from server-side errors, offered "Reload".
        if (www.error == null)
        {
            var DrawTimeData = JsonConvert.DeserializeObject<DrawTimeList_Response>(www.downloadHandler.text);
            if (DrawTimeData.Status)
            {
                Static_RuntimeVariable.AdvanceDrawData = DrawTimeData.Datalist;
                DrawAdapter.BindDataToGrid(Static_RuntimeVariable.AdvanceDrawData);
                // Recomputes the selection against the newly bound rows, so the count matches the
                // fresh data.
                OnSelectionChanged();
            }
            else
            {
                Controller._PopupMessageBox.ShowPopup(DrawTimeData.Message, ErrorSeverity.Warning, false);
            }
        }
        else if (www.isNetworkError)
        {
            // The error text shown is cut down with TruncateLongString to a length of 100.
            Controller._ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet, false);
        }
        else
        {
            Controller._ErrorDialog.ShowError(Static_FixedVariable.Error_Code_UnableToGetDrawDetails, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Server, false);
        }
    }
}
