/*
 * Offers a test print and an exit action. PrintSample marks the retailer as printing tickets,
 * reports a test-print status to the server, and sends a placeholder ticket to the PrintHandler
 * found at Start.
 */
using Assets.scripts.Print;
using Assets.scripts.Utility;
using Models;
using Newtonsoft.Json;
using Static;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MigrationWindow : MonoBehaviour
{
    [SerializeField]
    private ErrorMessageBox ErrorMsgBox = null;
    [SerializeField]
    private popupScript PopupDialog = null;
    [HideInInspector]
    private PrintHandler printController;

    private void Start()
    {
        // FindObjectOfType returns the first active PrintHandler in the loaded scenes, or null
        // when there is none; in that case PrintSample does nothing.
        printController = FindObjectOfType<PrintHandler>();
    }

    void Update()
    {
    }

    public void PrintSample()
    {
        if (printController == null)
            return;

        // The flag is set first, and the coroutine sends its request up to its first yield before
        // PrintTicket is called.
        Static_RuntimeVariable.Retailer_Data.IsPrintTicket = true;
        StartCoroutine(TestPrintFlagUpdate());

        // Placeholder ticket: the label TEST, zero for the numeric arguments, the current time for
        // both timestamps and an empty detail list.
        printController.PrintTicket(
            "TEST",
            0,
            System.DateTime.Now,
            System.DateTime.Now,
            0,
            new System.Collections.Generic.List<Models.TicketPost_Request.TicketDetails>()
            , "", false, false);
    }

    public void ExitApplication()
    {
        Application.Quit();
    }

    IEnumerator TestPrintFlagUpdate()
    {
        // Sends the current Common_Request; the response is not examined.
        byte[] postBodyData = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        string uri = Static_ServiceVariable.ServiceURL_TestPrintStatusUpdate;
        using (UnityWebRequest www = UnityWebRequest.Get(uri))
        {
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(postBodyData);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
        }
    }
}
