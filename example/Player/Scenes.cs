/*
 * Builds every scene's object tree in code and registers each builder with PlayerHost under its
 * scene name; RegisterAll is the entry point and also hands off to GameScenes. Each builder calls
 * Screen, which adds a canvas with the scene's script and puts a popup and an error box into
 * fields named by string. The builder then adds labels, input fields and buttons whose clicks call
 * the script's methods. The login and lobby builders also create child windows (contact, point
 * transfer, settings) and store their scripts in fields of the main script.
 */
using System;
using System.Collections.Generic;
using Assets.scripts.common;
using Assets.scripts.Print;
using Assets.scripts.Utility;
using Static;
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
    /// <summary>What the scene files would hold: one builder per scene name whose scripts are in the code.</summary>
    public static class Scenes
    {
        public static void RegisterAll()
        {
            PlayerHost.RegisterScene(Static_FixedVariable.SceneName_Home, StartPage);
            PlayerHost.RegisterScene(Static_FixedVariable.SceneTerms_Condition, Terms);
            // The desktop and mobile scene names map to one builder, so both names produce the
            // same tree; the lobby names below do the same.
            PlayerHost.RegisterScene("sceneLogin", Login);
            PlayerHost.RegisterScene("sceneLoginmobile", Login);
            PlayerHost.RegisterScene("sceneGameSelection", Lobby);
            PlayerHost.RegisterScene("sceneGameSelectionMobile", Lobby);
            PlayerHost.RegisterScene(Static_FixedVariable.SceneName_Settings, SettingsScene);
            PlayerHost.RegisterScene(Static_FixedVariable.SceneName_ChangePassword, PasswordScene);
            PlayerHost.RegisterScene(Static_FixedVariable.SceneName_Message, MessageScene);
            PlayerHost.RegisterScene(Static_FixedVariable.SceneName_MigrationWindow, MigrationScene);
            GameScenes.RegisterAll();
        }

        /// <summary>A scene's canvas with its script on it, the popup and the error box set in the script's fields;
        /// the box's button goes to the script's handler, or closes the box where the script has none.</summary>
        static T Screen<T>(out GameObject canvas, string popup, string error, Func<T, Action<ErrorCategory>> handler = null) where T : MonoBehaviour
        {
            canvas = Obj("Canvas");
            var script = canvas.AddComponent<T>();
            Set(script, popup, Popup(canvas));
            // box is declared before the call so the lambda can capture it. The lambda reads it
            // only when the button is clicked, which is after the assignment on this line.
            ErrorMessageBox box = null;
            box = ErrorBox(canvas, c =>
            {
                if (handler != null)
                {
                    // handler(script) picks the script's method, e.g. x => x.OnSystemError_Handler
                    // gives that script's handler, which is then called with the category the box
                    // reports.
                    handler(script)(c);
                }
                else
                {
                    box.CloseError();
                }
            });
            Set(script, error, box);
            return script;
        }

        static void StartPage()
        {
            Obj("ExceptionManager").AddComponent<ExceptionManager>();
            var printer = Obj("PrintHandler");
            printer.AddComponent<GameObjectPreserve>();
            // The chained assignment stores one popup both in PrintHandler.popupMsg and in popup,
            // so the rename applies to the handler's popup.
            var popup = printer.AddComponent<PrintHandler>().popupMsg = Popup(printer);
            popup.name = "PrinterPopup";
            var s = Screen<startpageScript>(out var c, "PopupDialog", "ErrorMsgBox", x => x.OnSystemError_Handler);
            Img("Background", c, "bg_start");
            Btn("BtnPlay", c, s.PlayButtonClick, "PLAY");
            // The error box must have a child at Panel/BtnClose, or Find returns null and this
            // line throws while the scene is built.
            s.ErrorMsgBox.transform.Find("Panel/BtnClose").GetComponent<Button>().onClick.AddListener(s.BtnClick_OnCloseUpdate);
        }

        static void Terms()
        {
            var s = Screen<termsCondotionScript>(out var c, "PopupDialog", "ErrorMsgBox", x => x.OnSystemError_Handler);
            Label("TxtTerms", c, "FOR AMUSEMENT ONLY. NO CASH VALUE.");
            Btn("BtnAgree", c, s.AgreeButtonClick, "AGREE");
        }

        static void Login()
        {
            var s = Screen<LoginScript>(out var c, "PopupDialog", "ErrorMsgBox", x => x.OnSystemError_Handler);
            // The login inputs and buttons sit under a Login child of the canvas; the version
            // label sits directly on the canvas.
            var form = Obj("Login", c);
            s.TextEmail = Field("TextEmail", form);
            s.TextPassword = Field("TextPassword", form);
            Btn("BtnLogin", form, s.LoginValidate, "LOGIN");
            Btn("BtnExit", form, s.ExitApplication, "EXIT");
            Btn("BtnContact", form, s.OpenContactPage, "CONTACT");
            s.lblVersionInfo = Add<TextMeshProUGUI>("LblVersionInfo", c);
            var w = Obj("Contact", c, false);
            var contact = s._contactwindow = w.AddComponent<ContactScript>();
            contact.TextFirstName = Field("FirstName", w);
            contact.TextMobileNo = Field("MobileNo", w);
            contact.TextEmail = Field("Email", w);
            contact.TextDetails = Field("Details", w);
            // Reads PopupDialog back from the login script, which Screen has already set, so the
            // contact window shares the login screen's popup.
            Set(contact, "PopupDialog", s.PopupDialog);
            Btn("BtnSubmit", w, contact.SaveContactDetails, "SUBMIT");
            Btn("BtnClose", w, contact.CloseContactPage, "X");
        }

        /// <summary>
        /// Game ids are not contiguous (1, 3, 4, 22); each id goes into GameSelectionBtn.GameID.
        /// Each name becomes a child object name under the scroll view.
        /// </summary>
        static readonly (int id, string name, string label)[] LobbyGames =
        {
            (1, "BtnSpinToWin", "SPIN TO WIN"), (3, "BtnTripleChance", "TRIPLE CHANCE"), (4, "BtnRoulette", "AMERICAN ROULETTE"), (22, "BtnAndarBahar", "FUN ANDAR BAHAR")
        };

        static void Lobby()
        {
            Obj("AuthTokenHit").AddComponent<AuthTokenHit>();
            var s = Screen<gameSelection>(out var c, "_popupWindow", "_ErrorDialog", x => x.OnSystemError_Handler);
            var top = Obj("Top", c);
            Set(s, "RetailerText", Label("RetailerText", top));
            var balance = Label("RetailerBalance", top);
            Set(s, "RetailerBalance", balance);
            Btn("BtnLogout", top, s.BackToLoginScene, "LOGOUT");
            Btn("BtnSettings", top, s.OpenSettingWindow, "SETTINGS");
            Btn("BtnPointTransfer", top, s.OpenPointTransferWindow, "TRANSFER");

            var scroll = Obj("Games", c).AddComponent<ScrollRect>();
            Set(s, "scrollRect", scroll);
            var list = new List<GameSelectionBtn>();
            foreach (var (id, name, label) in LobbyGames)
            {
                // The button is created with no action; its click listener is added afterwards so
                // that it can pass the GameSelectionBtn itself.
                var b = Btn(name, scroll.gameObject, null, label).gameObject.AddComponent<GameSelectionBtn>();
                b.GameID = id;
                // b is declared inside the loop body, so each lambda captures its own game button;
                // clicking "AMERICAN ROULETTE" passes the button whose GameID is 4.
                b.GetComponent<Button>().onClick.AddListener(() => s.onGameLinkClick(b));
                var hover = Img("Hover", b.gameObject, "game_hover");
                hover.gameObject.SetActive(false);
                Set(b, "imageHover", hover);
                // Each game gets its own event, wired to RefreshFavList, while that game's FAV
                // button calls SaveToFav on the same GameSelectionBtn.
                var fav = new Button.ButtonClickedEvent();
                fav.AddListener(s.RefreshFavList);
                Set(b, "onFavClick", fav);
                Btn("BtnFav", b.gameObject, b.SaveToFav, "FAV");
                list.Add(b);
            }
            Set(s, "GameBtnList", list);
            Btn("BtnScrollLeft", c, s.ScrollLeft, "<");
            Btn("BtnScrollRight", c, s.ScrollRight, ">");
            Set(s, "btnFabGrid", Obj("Favourites", c).AddComponent<GridLayoutGroup>());
            Btn("BtnFavourites", c, s.RefreshFavList, "FAVOURITES");

            var keyboard = Obj("Keyboard", c);
            Set(s, "KeyboardPanel", keyboard);
            // The keyboard button flips the panel's activeSelf, so each click shows or hides it.
            Btn("BtnKeyboard", c, () => keyboard.SetActive(!keyboard.activeSelf), "KEYBOARD");
            Set(s, "_LoadingPanel", Obj("Loading", c, false));
            s._AuthenticityAnimation = Obj("Authenticity", c).AddComponent<Animator>();

            var transfers = Obj("Transfers", c);
            // The inbox and outbox grids share the Transfers parent and both point back to the
            // lobby script.
            Set(s, "gridinbox", TransferGrid("Inbox", transfers, s));
            Set(s, "gridoutbox", TransferGrid("Outbox", transfers, s));
            Btn("BtnAccept", transfers, () => s.Inbox_AcceptReject(true), "ACCEPT");
            Btn("BtnReject", transfers, () => s.Inbox_AcceptReject(false), "REJECT");
            Btn("BtnCancelTransfer", transfers, s.Outbox_Reject, "CANCEL");
            Btn("BtnRefresh", transfers, s.PointTransferRefresh, "REFRESH");

            // The balance Text created above is both the lobby's RetailerBalance and the transfer
            // window's txtBalance, one object for two fields.
            s._pointtransferwindow = TransferWindow(c, s, balance);
            var sw = Obj("SettingsWindow", c, false);
            s._settingswindow = sw.AddComponent<Settings>();
            Btn("BtnGameSettings", sw, s.SettingsClick, "SETTINGS");
            Btn("BtnChangePassword", sw, s.ChangePasswordClick, "PASSWORD");
            Btn("BtnRegistration", sw, s.LoadRegistrationPage, "REGISTRATION");
            // Closing goes through the Settings script added on this window, not through the
            // lobby.
            Btn("BtnClose", sw, () => s._settingswindow.ToggleWindow(false), "X");
        }

        /// <summary>An inbox or outbox list: OSA grid whose cell prefab is a row of account, points and type.</summary>
        static PointTransferGridAdapter TransferGrid(string name, GameObject parent, gameSelection lobby)
        {
            var grid = Add<PointTransferGridAdapter>(name, parent);
            grid.GameSelectionScript = lobby;
            // The row is built under the grid, then hidden; it serves only as the cell template
            // given to GridParams.
            var row = Btn("Row", grid.gameObject, null);
            row.gameObject.SetActive(false);
            Label("AccountNo", row.gameObject);
            Label("Point", row.gameObject);
            Label("Type", row.gameObject);
            // Grid = { ... } is a nested object initializer: it sets CellPrefab on the Grid object
            // that GridParams already holds rather than replacing that object.
            Set(grid, "_Params", new GridParams { Grid = { CellPrefab = row.GetComponent<RectTransform>() } });
            return grid;
        }

        static PointTransferScript TransferWindow(GameObject canvas, gameSelection lobby, Text balance)
        {
            var w = Obj("PointTransfer", canvas, false);
            var t = w.AddComponent<PointTransferScript>();
            Set(t, "txtReceiver", Field("TxtReceiver", w));
            Set(t, "txtPoint", Field("TxtPoint", w));
            Set(t, "txtPassword", Field("TxtPassword", w));
            // lobby._popupWindow was filled by Screen in Lobby, so this window must be built after
            // Screen has run.
            Set(t, "_PopupMessageBox", lobby._popupWindow);
            Set(t, "_Lobby", lobby);
            Set(t, "txtBalance", balance);
            Btn("BtnSend", w, t.ButtonClick_Send, "SEND");
            Btn("BtnClose", w, () => t.ToggleWindow(false), "X");
            return t;
        }

        /// <summary>A ToggleButton's image and its on/off sprites.</summary>
        static ToggleButton Switch(ToggleButton t)
        {
            Set(t, "ToggleImage", t.gameObject.AddComponent<Image>());
            Set(t, "OnSprite", Sprite("toggle_on"));
            Set(t, "OffSprite", Sprite("toggle_off"));
            // Every switch built here starts in the off state.
            t.IsOn = false;
            return t;
        }

        static void SettingsScene()
        {
            // No handler is given, so the error box's button only closes the box.
            var s = Screen<GameSett>(out var c, "_PopupMessageBox", "_ErrorDialog");
            var flags = Obj("Flags", c);
            foreach (var f in new[] { "CheckPrintTicket", "CheckPrintCancel", "CheckPrintClaim", "CheckAutoClaim", "CheckSoundUI", "CheckSoundFX", "checkAutoBet", "checkAutoBetLocal" })
            {
                // The object name gets its first letter in upper case, while the field name stays
                // as written: "checkAutoBet" becomes object CheckAutoBet and field checkAutoBet.
                Set(s, f, Switch(Add<ToggleButton>(char.ToUpper(f[0]) + f.Substring(1), flags)));
            }
            Btn("BtnSave", c, s.SaveSettings, "SAVE");
            Btn("BtnBack", c, s.ButtonClick_BackToGame, "BACK");
            var printer = Obj("Printer", c);
            Set(s, "printerDropdown", Add<TMP_Dropdown>("PrinterDropdown", printer));
            Btn("BtnSearchPrinter", printer, s.SearchPrinterList, "SEARCH");
            Btn("BtnSavePrinter", printer, s.SavePrinter, "SAVE PRINTER");
            Btn("BtnTestPrint", printer, s.TestPrintCheck, "TEST PRINT");
            if (Application.platform == RuntimePlatform.Android)
            {
                // Only on Android; this toggle gets sprites and an image but is not stored in any
                // field of s.
                Switch(Add<BluetoothToggle>("BluetoothToggle", c).GetComponent<ToggleButton>());
            }
        }

        static void PasswordScene()
        {
            // Reuses the GameSett script of the settings scene, this time with the password fields
            // filled.
            var s = Screen<GameSett>(out var c, "_PopupMessageBox", "_ErrorDialog");
            var form = Obj("Password", c);
            foreach (var f in new[] { "txtOldPassword", "txtNewPassword", "txtNewPasswordRe" })
            {
                // "T" + f.Substring(1) turns "txtOldPassword" into the object name
                // "TxtOldPassword"; the field gets a TMP_InputField added on that image's object.
                Set(s, f, Img("T" + f.Substring(1), form).gameObject.AddComponent<TMP_InputField>());
            }
            Btn("BtnChange", form, s.ChangePassword, "CHANGE");
            Btn("BtnBack", c, s.CloseSettings, "BACK");
        }

        static void MessageScene()
        {
            var s = Screen<MessageScript>(out var c, "_PopupMessageBox", "_ErrorDialog");
            Label("TxtMessage", c, "MESSAGES");
            Btn("BtnClose", c, s.CloseButtonClick_BackToGameSelection, "CLOSE");
        }

        static void MigrationScene()
        {
            // Like MessageScene, this passes no handler, so the error button closes the box.
            var s = Screen<MigrationWindow>(out var c, "PopupDialog", "ErrorMsgBox");
            Label("TxtMessage", c, "MIGRATION");
            Btn("BtnPrintSample", c, s.PrintSample, "PRINT SAMPLE");
            Btn("BtnExit", c, s.ExitApplication, "EXIT");
        }
    }
}
