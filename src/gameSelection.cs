/*
 * Runs the lobby for a logged-in retailer: it shows the retailer code and balance kept in
 * Static_RuntimeVariable, asks the server which game buttons to show, and loads the chosen game's
 * scene from a click or the keyboard. Each web call uses the same pattern, sending the serialized
 * Static_RuntimeVariable.Common_Request as the body of a GET request and reading the JSON reply
 * with Newtonsoft.Json. Start needs Retailer_Data to be set, because Awake only reports when it is
 * missing and the point-transfer calls read its ID. The inbox and outbox transfer lists are
 * reloaded together, and again after each accept or reject.
 */
using Assets.scripts.common;
using Assets.scripts.Utility;
using Models;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using gl = UnityEngine.GUILayout;
using Static;
using Random = UnityEngine.Random;
using Static_FixedVariable = Static.Static_FixedVariable;
using Static_ServiceVariable = Static.Static_ServiceVariable;
using Static_RuntimeVariable = Static.Static_RuntimeVariable;
using Static_SettingsVariable = Static.Static_SettingsVariable;
using UnityEngine.EventSystems;
using System.Text;
using UnityEngine.Networking;
using static Models.RetailerGameList_Response;

public class gameSelection : MonoBehaviour
{
    /// <summary>
    /// All game buttons the lobby can show; each is matched to server entries and favourites by its
    /// GameID, and keyboard focus moves only among those that are active.
    /// </summary>
    [SerializeField]
    private List<GameSelectionBtn> GameBtnList;

    //// UI components 

    [SerializeField]
    private Text RetailerText;

    /// <summary>
    /// Start sets this with the ".00" format, so a balance of 12.5 shows as 12.50;
    /// PointAcceptReject rewrites it later.
    /// </summary>
    [SerializeField]
    private Text RetailerBalance;

    #region Scroller Area

    [SerializeField]
    private ScrollRect scrollRect;

    #endregion

    #region Dialog Area

    [SerializeField]
    public ErrorMessageBox _ErrorDialog;

    #endregion

    #region Prefab GridLayout (Favourite)

    [SerializeField]
    private GridLayoutGroup btnFabGrid;

    #endregion

    #region On-Screen Keyboard

    [SerializeField]
    private GameObject KeyboardPanel;

    #endregion

    [SerializeField]
    public PointTransferScript _pointtransferwindow;

    [SerializeField]
    private GameObject _LoadingPanel;

    [SerializeField]
    public Settings _settingswindow;

    [SerializeField]
    public popupScript _popupWindow;

    [SerializeField]
    public Animator _AuthenticityAnimation;

    /// <summary>
    /// Filled by GetPointTransferReceiveData when IsInbox is true.
    /// </summary>
    [SerializeField]
    private PointTransferGridAdapter gridinbox;

    [SerializeField]
    private PointTransferGridAdapter gridoutbox;

    /// <summary>
    /// Outbox transfer chosen for rejection; 0 means none, and Outbox_Reject does nothing in that
    /// case.
    /// </summary>
    [HideInInspector]
    public int TransferID_Outbox;
    /// <summary>
    /// Inbox transfer chosen for accept or reject; 0 means none, and Inbox_AcceptReject does
    /// nothing in that case.
    /// </summary>
    [HideInInspector]
    public int TransferID_Inbox;


    /// <summary>
    /// Called when from Login Scene
    /// </summary>
    void Start()
    {
        // Get game list based on retailer
        StartCoroutine(GetGameListByRetailerID());

        // CloseBrowser runs up to its first wait at once, so the loading panel appears now, and
        // the flag stays true for four seconds, which means the animation check below still sees
        // it.
        if (Static_RuntimeVariable.LobbyFromLogin)
        {
            StartCoroutine(CloseBrowser());
        }

        // Hide all game
        GameBtnList.ForEach(x =>
        {
            // Buttons start hidden. The game-list request started above can only reply on a later
            // frame, and at that point it shows the buttons the server marks active.
            x.gameObject.SetActive(false);
        });

        // Awake has shown the error when there is no retailer
        if (Static_RuntimeVariable.Retailer_Data == null) return;

        // Assign Retailer
        RetailerText.text = Static_RuntimeVariable.Retailer_Data.Code;

        // Assign Retailer
        RetailerBalance.text = Static_RuntimeVariable.Retailer_Data.Balance.ToString(".00");

        // Indicate User Data are allowed
        Static_RuntimeVariable.LockUserInput = false;

        // Remove any previous selected chip but leave the default chip
        Static_RuntimeVariable.SelectedChip = Static_RuntimeVariable.DefaultChip;

        // Hide keyboard on startup
        if (KeyboardPanel != null)
        {
            KeyboardPanel.gameObject.SetActive(false);
        }


        // The flag is cleared after the popup is shown, so the network warning appears only on the
        // first lobby load after the flag was raised.
        if (Static_RuntimeVariable.NetworkError)
        {
            _popupWindow.ShowPopup(Static_FixedVariable.Error_Code_NetworkIssue, ErrorSeverity.Danger, true);
            Static_RuntimeVariable.NetworkError = false;
        }

        if (_AuthenticityAnimation != null)
        {
            _AuthenticityAnimation.SetBool("animate", Static_RuntimeVariable.LobbyFromLogin);
        }

        // This line is reached only when Retailer_Data exists, and GetPointTransferReceiveData
        // needs it to build its URLs.
        PointTransferRefresh();
    }

    /// <summary>
    /// Covers the screen with the loading panel for four seconds after arriving from login, then
    /// clears LobbyFromLogin so later lobby loads skip this and the authenticity animation.
    /// </summary>
    private IEnumerator CloseBrowser()
    {
        if (_LoadingPanel != null)
        {
            _LoadingPanel.SetActive(true);
        }

        yield return new WaitForSeconds(4f);

        Static_RuntimeVariable.LobbyFromLogin = false;

        if (_LoadingPanel != null)
        {
            _LoadingPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Re-establish Focus Game Button
    /// </summary>
    private void FocusLastSelectedItem()
    {
        if (GameBtnList.Count < 1) return;

        // The stored index is used on the full button list, hidden buttons included, so it must be
        // below GameBtnList.Count; the check above only covers an empty list.
        var SelectedGame = GameBtnList[Static_RuntimeVariable.LobbyPageSelectedGameIndex];
        SelectedGame?.SetFocus(true);
    }

    /// <summary>
    /// Called when scene is loaded
    /// </summary>
    void Awake()
    {
        // Awake runs before Start, so this dialog is up before Start hides the buttons and returns
        // early on the same missing data.
        if (Static_RuntimeVariable.Retailer_Data == null)
        {
            // General Error
            _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue
                , Static_FixedVariable.Error_Code_NetworkIssue
                , ErrorSeverity.Warning
                , "Reload"
                , ErrorCategory.Ethernet
                , false);
            return;
        }
    }

    /// <summary>
    /// On Game Card Button Click
    /// </summary>
    public void onGameLinkClick(GameSelectionBtn button)
    {
        // Cleared before any scene change so the next game starts without repeat-card data from an
        // earlier one.
        Static_RuntimeVariable.RepeatCardData.Clear();

        // Each known GameID sets both the runtime game type and the request's GameTypeID before
        // loading its scene; an unknown ID loads nothing and keeps the earlier game type.
        switch (button.GameID)
        {
            case (int)GameType.Spin_to_Win:
                Static_RuntimeVariable.SelectedGameType = GameType.Spin_to_Win;
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)GameType.Spin_to_Win;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_GM_9);
                break;
            case (int)GameType.Triple_Chance:
                Static_RuntimeVariable.SelectedGameType = GameType.Triple_Chance;
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)GameType.Triple_Chance;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_GM_TCA);
                break;
            case (int)GameType.Amerikan_Roulette:
                Static_RuntimeVariable.SelectedGameType = GameType.Amerikan_Roulette;
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)GameType.Amerikan_Roulette;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_GM_AR);
                break;
            case (int)GameType.FunAB:
                Static_RuntimeVariable.SelectedGameType = GameType.FunAB;
                Static_RuntimeVariable.Common_Request.GameTypeID = (int)GameType.FunAB;
                SceneManager.LoadScene(Static_FixedVariable.SceneName_GM_FUNAB);
                break;
            default:
                break;
        }

        // Make sure last selected chip is set to default
        if (Application.platform == RuntimePlatform.Android)
        {
            // LoadScene takes effect on a later frame, so this still runs: FunAB starts with chip
            // 10 and every other game with 1, on Android and elsewhere; with an unknown GameID the
            // choice follows the previous game type.
            if (Static_RuntimeVariable.SelectedGameType == GameType.FunAB)
            {
                Static_RuntimeVariable.SelectedChip = 10;
            }
            else
            {
                Static_RuntimeVariable.SelectedChip = 1;
            }
            
        }
        else
        {
            if (Static_RuntimeVariable.SelectedGameType == GameType.FunAB)
            {
                Static_RuntimeVariable.SelectedChip = 10;
            }
            else
            {
                Static_RuntimeVariable.SelectedChip = 1;
            }
        }
    }

    /// <summary>
    /// Retailer logout clicked, back to Login page
    /// </summary>
    public void BackToLoginScene()
    {
        StartCoroutine(RetailerLogOut());
    }

    public void SettingsClick()
    {
        // Set before loading so the flag is already true when the Settings scene starts.
        Static_RuntimeVariable.SettingsFromLobby = true;
        SceneManager.LoadScene(Static_FixedVariable.SceneName_Settings);
    }


    public void ChangePasswordClick()
    {
        Static_RuntimeVariable.ChangePassFromLobby = true;
        SceneManager.LoadScene(Static_FixedVariable.SceneName_ChangePassword);
    }

    /// <summary>
    /// Step in normalized scroll position per arrow click; at 0.1, ten clicks cross the whole
    /// content.
    /// </summary>
    float ScrollIncrementRate = 0.1f;

    public void ScrollLeft()
    {
        // Clamped to 0..1, so a left click from 0.05 stops at 0.
        scrollRect.horizontalNormalizedPosition = Mathf.Clamp(scrollRect.horizontalNormalizedPosition - ScrollIncrementRate, 0f, 1f);
    }

    public void ScrollChangeEvent()
    {

    }


    public void ScrollRight()
    {
        // Clamped the same way, so a right click from 0.95 ends at 1.
        scrollRect.horizontalNormalizedPosition = Mathf.Clamp(scrollRect.horizontalNormalizedPosition + ScrollIncrementRate, 0f, 1f);
    }

    /// <summary>
    /// Refresh FavList
    /// </summary>
    public void RefreshFavList()
    {
        // Favourites are stored as comma-separated game IDs; trimming the outer commas turns
        // ",3,7," into "3,7", which parses to [3, 7]. Any non-numeric entry makes int.Parse throw.
        string fav = ZPlayerPrefs.GetString(Static_FixedVariable.key_FavList).Trim(',');
        List<int> FavList = new List<int>();

        if (!string.IsNullOrEmpty(fav))
        {
            FavList = fav.Split(',').Select(int.Parse).ToList();
        }

        if (FavList.Count >= 0)
        {
            //Clone Fav ListGrp
            btnFabGrid.GetComponentsInChildren<GameSelectionBtn>().ToList().ForEach(x =>
            {
                // Earlier clones are destroyed first so the grid is rebuilt, not appended to;
                // Destroy finishes at the end of the frame.
                GameObject.Destroy(x.gameObject);
            });

            foreach (var item in FavList)
            {
                // Only a button shown in the lobby right now is cloned, so favourites the server
                // disabled are left out, and an ID listed twice is cloned twice.
                var btn = GameBtnList.Where(x => x.GameID == item && x.gameObject.activeInHierarchy).FirstOrDefault();
                if (btn != null)
                {
                    GameObject newObj = Object.Instantiate(btn.gameObject);

                    //Fix for scaling issue when component is instantiated
                    newObj.transform.SetParent( btnFabGrid.transform, false);
                }
            }
        }
    }
    #region WebService

    /// <summary>
    /// Load gamelist based on retailer
    /// </summary>
    IEnumerator GetGameListByRetailerID()
    {
        // The serialized Common_Request is sent as the raw body of a GET request; RetailerLogOut,
        // GetPointTransferReceiveData and PointAcceptReject build their requests the same way.
        byte[] dataInByte = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));


        var url = Static_ServiceVariable.ServiceURL_RetailerGameList;

        using (var www = UnityWebRequest.Get(url))
        {
            www.certificateHandler = new AcceptAllCertificatesSignedWithASpecificKeyPublicKey();
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(dataInByte);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);


            yield return www.SendWebRequest();
            // A transport error is only logged, so every button stays hidden as Start left it.
            if (www.error == null)
            {
                var response = JsonConvert.DeserializeObject<RetailerGameList_Response>(www.downloadHandler.text);

                // Game Data exist
                if (response.Status)
                {
                    foreach (var item in GameBtnList)
                    {
                        // A button with no entry in datalist keeps its state, which is hidden
                        // after Start; a button with an entry follows ActiveInGame.
                        RetailerGameList gameEntry = response.datalist.Where(x => x.GameID == item.GameID).FirstOrDefault();
                        if(gameEntry != null)
                        {
                            item.gameObject.SetActive(gameEntry.ActiveInGame);
                        }
                    }
                    // Focus is restored only after visibility is set, using the index kept from an
                    // earlier lobby visit.
                    FocusLastSelectedItem();
                }
                else
                {
                    // A false Status hides every game.
                    GameBtnList.ForEach(x =>
                    {
                        x.gameObject.SetActive(false);
                    });
                }
            }
            else
            {
                Debug.Log("Unable to load game. Reason" + www.error);
            }
        }
    }

    /// <summary>
    /// Logout the retailer
    /// </summary>
    IEnumerator RetailerLogOut()
    {
        byte[] dataInByte = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));


        var url = Static_ServiceVariable.ServiceURL_RetailerLogout;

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
                // The reply's Status is not checked. Any reply without a transport error clears
                // the retailer data and token and returns to Login, while a failed request leaves
                // the lobby as it is.
                var response = JsonConvert.DeserializeObject<ResponseBase>(www.downloadHandler.text);

                // Log Out process success
                //Clear all retailer data
                Static_RuntimeVariable.Retailer_Data_clear();

                Static_RuntimeVariable.Common_Request.AuthToken = string.Empty;

                //Load Scene Login
                SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
            }
            else
            {
                Debug.Log("Unable to load login. Reason" + www.error);
            }
        }
    }


    #endregion

    /// <summary>
    /// On System Error, check see if login is required
    /// </summary>
    /// <param name="errorCategory"></param>
    public void OnSystemError_Handler(ErrorCategory errorCategory)
    {
        // Only the Scene category sends the user back to Login; the dialog is closed in every
        // case.
        switch (errorCategory)
        {
            case ErrorCategory.Scene:
                SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
                break;
            default:
                // Do Nothing
                break;
        }
        _ErrorDialog.CloseError();
    }

    #region On-Screen Keyboard Handling

    private void Update()
    {
        // Keys are checked only on frames where some key was pressed.
        if (Input.anyKeyDown)
        {
            KeyboardFunction();
        }
    }

    private void KeyboardFunction()
    {
        // The close key is handled before the input lock, so it works while results are
        // publishing: it first hides an open on-screen keyboard, and starts the logout only when
        // no keyboard is open.
        if (Input.GetKeyDown(Static_Keyboard.Key_Close))
        {
            if (KeyboardPanel != null)
            {
                if (KeyboardPanel.gameObject.activeInHierarchy)
                {
                    KeyboardPanel.gameObject.SetActive(false);
                    return;
                }
            }

            BackToLoginScene();
        }

        if (Static_RuntimeVariable.LockUserInput) return; // Results are publishing

        //Arrow Select (Left/Right)
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            KeyboardSelectionChange(true);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            KeyboardSelectionChange(false);
        }

        //Select Button
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            //Find Focused Game
            var selectedGame = GameBtnList.Where(x => x.IsFocused && x.gameObject.activeInHierarchy).FirstOrDefault();
            // Enter opens the focused game only if that button is also active.
            if (selectedGame != null)
            {
                onGameLinkClick(selectedGame);
            }
        }
    }

    /// <summary>
    /// Handles Arrow Left/Right key press
    /// </summary>
    /// <param name="Left"></param>
    private void KeyboardSelectionChange(bool Left)
    {
        // Works on active buttons only, so the stored index counts positions among the games that
        // are shown.
        var gameList = GameBtnList.Where(x => x.gameObject.activeInHierarchy).ToList();

        if (gameList.Count < 1) return; // No game to meddle with

        // Find Previous Game
        var FocusedGame = gameList.Where(x => x.IsFocused).FirstOrDefault();

        //Hide Focus
        if (FocusedGame != null)
        {
            // The focused button's position replaces the stored index; when nothing is focused,
            // the earlier stored index is stepped instead.
            Static_RuntimeVariable.LobbyPageSelectedGameIndex = gameList.IndexOf(FocusedGame);
            FocusedGame.SetFocus(false);
        }

        //Select Right/Left 
        if (Left)
        {
            // Clamping stops at the ends instead of wrapping: Left at index 0 stays at 0, and with
            // four games Right from 3 stays at 3.
            Static_RuntimeVariable.LobbyPageSelectedGameIndex = Mathf.Clamp(Static_RuntimeVariable.LobbyPageSelectedGameIndex - 1, 0, (gameList.Count - 1));
            gameList[Static_RuntimeVariable.LobbyPageSelectedGameIndex]?.SetFocus(true);

            if (scrollRect != null)
            {
                // Scroll follows the index as index/(count-1): with five games, index 2 gives 0.5.
                // Max(1, ...) keeps a single game from dividing by zero and gives 0.
                scrollRect.horizontalNormalizedPosition = Mathf.Clamp(((1f / Mathf.Max(1, gameList.Count - 1))) * Static_RuntimeVariable.LobbyPageSelectedGameIndex, 0, 1f);
            }

            return;
        }

        // Right mirrors Left, using +1 with the same clamping and scroll mapping.
        Static_RuntimeVariable.LobbyPageSelectedGameIndex = Mathf.Clamp(Static_RuntimeVariable.LobbyPageSelectedGameIndex + 1, 0, (gameList.Count - 1));
        gameList[Static_RuntimeVariable.LobbyPageSelectedGameIndex]?.SetFocus(true);

        if (scrollRect != null)
        {
            scrollRect.horizontalNormalizedPosition = Mathf.Clamp(((1f / Mathf.Max(1, gameList.Count - 1))) * Static_RuntimeVariable.LobbyPageSelectedGameIndex, 0, 1f);
        }

    }

    #endregion

    #region Point Transfer

    public void OpenPointTransferWindow()
    {
        // Does nothing when no window is assigned.
        if (_pointtransferwindow != null)
        {
            _pointtransferwindow.ToggleWindow(true);
        }
    }

    public void LoadRegistrationPage()
    {
        SceneManager.LoadScene(Static_FixedVariable.SceneName_Registration);
    }

    #endregion

    #region Settings Window 

    public void OpenSettingWindow()
    {
        if (_settingswindow != null)
        {
            _settingswindow.ToggleWindow(true);
        }
    }

    #endregion

    #region Point Transfer Receive Data

    /// <summary>
    /// Loads one transfer list, with IsInbox choosing both the URL (formatted with the retailer's
    /// ID) and the grid it fills; a transport error or a false Status leaves the grid as it was.
    /// </summary>
    public IEnumerator GetPointTransferReceiveData(bool IsInbox)
    {
        byte[] dataInByte = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        string url;
        if (IsInbox)
        {
            url = string.Format(Static_ServiceVariable.ServiceURL_PointTransferListSent, Static_RuntimeVariable.Retailer_Data.ID);
        }
        else
        {
            url = string.Format(Static_ServiceVariable.ServiceURL_PointTransferListReceive, Static_RuntimeVariable.Retailer_Data.ID);
        }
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
                var response = JsonConvert.DeserializeObject<PointTransferList_Response>(www.downloadHandler.text);

                if (response.Status)
                {
                    if (IsInbox)
                    {
                        // Rows are bound in descending ID order, so IDs 3, 7, 5 arrive as 7, 5, 3.
                        gridinbox.BindDataToGrid(response.datalist.OrderByDescending(x => x.ID).ToList(), IsInbox);
                    }
                    else
                    {
                        gridoutbox.BindDataToGrid(response.datalist.OrderByDescending(x => x.ID).ToList(), IsInbox);
                    }

                }
            }
        }
    }
    /// <summary>
    /// Starts both list requests at once; they finish independently, in no fixed order.
    /// </summary>
    public void PointTransferRefresh()
    {
        StartCoroutine(GetPointTransferReceiveData(true));
        StartCoroutine(GetPointTransferReceiveData(false));
    }

    #endregion

    #region Accept Reject 

    public void Inbox_AcceptReject(bool IsAccept)
    {
        // 0 marks no transfer chosen, so no request is sent.
        if (TransferID_Inbox == 0) return;
        StartCoroutine(PointAcceptReject(IsAccept, true));
    }
    public void Outbox_Reject()
    {
        if (TransferID_Outbox == 0) return;
        StartCoroutine(PointAcceptReject(false, false));
    }

    /// <summary>
    /// The transfer ID and IsAccept are formatted into the URL, the bool as True or False; the
    /// outbox path always sends false.
    /// </summary>
    public IEnumerator PointAcceptReject(bool IsAccept, bool IsInbox)
    {
        byte[] dataInByte = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        string url;
        if (IsInbox)
        {
            url = string.Format(Static_ServiceVariable.ServiceURL_PointTransferReceive, TransferID_Inbox, IsAccept);
        }
        else
        {
            url = string.Format(Static_ServiceVariable.ServiceURL_PointTransferReceive, TransferID_Outbox, IsAccept);
        }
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
                    // On success the server's Common_Balance replaces the cached balance and the
                    // label, which uses default formatting, not the two-decimal format from Start.
                    Static_RuntimeVariable.Retailer_Data.Balance = response.Common_Balance;
                    _popupWindow.ShowPopup(response.Message, ErrorSeverity.Success, true);
                    RetailerBalance.text = Static_RuntimeVariable.Retailer_Data.Balance.ToString();
                }
                else
                {
                    _popupWindow.ShowPopup(response.Message, ErrorSeverity.Danger, true);
                }

                // Both lists are reloaded after any reply, success or not; a transport error skips
                // this.
                PointTransferRefresh();
            }
        }
    }

    #endregion
}
