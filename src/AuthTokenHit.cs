/*
 * Polls the auth-token service in the background and brings a changed account balance into the
 * running game. The first instance to wake keeps itself across scene loads, and later copies
 * destroy themselves. Start calls AuthTokenUpdate after 5 s and then every 45 s, and each call
 * starts one request coroutine. A request is sent only while Common_Request holds an AuthToken.
 */
using Assets.scripts.Common;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class AuthTokenHit : Assets.scripts.common.GenericSingletonClass<AuthTokenHit>
{
    /// <summary>
    /// Holds the first GameObject to wake; it is static so that every later copy sees it.
    /// </summary>
    private static GameObject instance;

    private void Start()
    {
        InvokeRepeating("AuthTokenUpdate", 5f, 45f);
    }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = gameObject;
            DontDestroyOnLoad(transform.gameObject);
        }
    }

    private void AuthTokenUpdate()
    {
        StartCoroutine(AuthTokenUpdateApi());
    }

    IEnumerator AuthTokenUpdateApi()
    {
        // Without a token nothing is sent, and the poll waits for the next tick.
        if (!string.IsNullOrEmpty(Static.Static_RuntimeVariable.Common_Request.AuthToken))
        {
            // The whole common request object is sent as a UTF-8 JSON body.
            var bodyRaw = new System.Text.UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static.Static_RuntimeVariable.Common_Request));

            var url = Static.Static_ServiceVariable.ServiceURL_AuthTokenHit;
            using (UnityWebRequest www = UnityWebRequest.Get(url))
            {
                www.certificateHandler = new Assets.scripts.Utility.AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
                www.timeout = Static.Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                www.uploadHandler = new UploadHandlerRaw(bodyRaw);
                www.SetRequestHeader(Static.Static_ServiceVariable.ServiceRequestContentHeader, Static.Static_ServiceVariable.ServiceRequestContentType);

                yield return www.SendWebRequest();
                // A failed request is dropped without a message, and the next tick tries again.
                if (www.error == null)
                {
                    var resultResponse = JsonConvert.DeserializeObject<Models.ResponseBase>(www.downloadHandler.text);

                    Debug.Log("Auth token hit : " + DateTime.Now.ToString());

                    if (resultResponse != null && resultResponse.Common_Balance != Static.Static_RuntimeVariable.Retailer_Data.Balance)
                    {
                        var gameController = FindObjectOfType<Assets.scripts.Games.GameController>();

                        // If no GameController exists or input is locked, the stored balance is
                        // left as it is, so it still differs on the next poll and the update is
                        // tried again then.
                        if (gameController != null && !Static.Static_RuntimeVariable.LockUserInput)
                        {
                            Static.Static_RuntimeVariable.Retailer_Data.Balance = resultResponse.Common_Balance;
                            // The health bar is refreshed with the total quantity of selected
                            // cards, summed across _CardList.
                            var curSelectedCardCount = gameController._CardList.Sum(x => x.Quantity);

                            gameController._HealthBar.RefreshBalance(curSelectedCardCount);
                            gameController._PopupMessageBox.ShowPopup(Static.Static_FixedVariable.Message_BalanceUpdated, Assets.scripts.Utility.ErrorSeverity.Success, false);
                        }
                    }
                }
            }
        }
    }
}
