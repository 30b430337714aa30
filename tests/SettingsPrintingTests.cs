/*
 * Drives whole scenes through Fixture. Run takes command strings such as click, type, key, wait,
 * show, drag, scroll or load and returns a text of what happened, and the tests search it for
 * scene changes, widget states, popups and printed lines. All tests share the service, the saved
 * preferences and static variables. For that reason several tests log in again, reset printer
 * flags before they start, or stop the service when they end. Some checks bypass the scenes and
 * build components with Kit, call HTTP endpoints or call a handler directly.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Assets.scripts.Common;
using Assets.scripts.Print;
using Models;
using Newtonsoft.Json;
using Player;
using Static;
using Static_Printer;
using UnityEngine;
using UnityEngine.Devices;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Settings and password scenes, printer and receipts, Bluetooth, balance refresh,
    /// migration and message scenes, and the pointer and view parts of the game scenes.</summary>
    public class SettingsPrintingTests
    {
        /// <summary>
        /// Code and password of a second retailer. The password test changes the password of
        /// retailer 1000000001, so tests that log in with these are not affected by it.
        /// </summary>
        const string Retailer2 = "1000000002", Password2 = "pass5678";

        [Fact]
        public void SettingsShowTheRetailersFlagsAndSaveSendsThem()
        {
            Fixture.Login(Retailer2, Password2);
            var screen = Fixture.Run("click BtnSettings", "click BtnGameSettings", "show");
            Assert.Contains("CheckPrintTicket [toggle] on", screen);
            Assert.Contains("CheckAutoClaim [toggle] on", screen);
            // Clicking the toggle turns ticket printing off before saving. Logging in again then
            // shows it off, so the saved value outlives the session.
            Fixture.Run("click CheckPrintTicket", "click BtnSave");
            Fixture.WaitFor("Settings saved");
            Assert.Contains("[scene] sceneGameSelection", Fixture.Run("click BtnBack"));

            Fixture.Login(Retailer2, Password2);
            Assert.Contains("CheckPrintTicket [toggle] off", Fixture.Run("click BtnSettings", "click BtnGameSettings", "show"));
            // Escape leaves the settings scene for the lobby, as Back does.
            Assert.Contains("[scene] sceneGameSelection", Fixture.Run("key Escape"));
            Fixture.StopService();
        }

        [Fact]
        public void SettingsOpenedFromAGameGoBackToIt()
        {
            Fixture.Login(Retailer2, Password2);
            Fixture.OpenGame("BtnSpinToWin");
            Fixture.WaitForBetting();
            // Settings opened from a game returns to that game's scene on Back, not to the lobby.
            Assert.Contains("[scene] sceneSettings", Fixture.Run("click Settings"));
            Assert.Contains("[scene] sceneGameFunTarget", Fixture.Run("click BtnBack"));
        }

        [Fact]
        public void PrinterIsSearchedSavedShownAgainAndTestPrinted()
        {
            Fixture.Login(fromStart: true);
            // With an empty saved address and no connection, a test print shows a message and
            // prints nothing.
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterAddress, "");
            Static_PrinterVariable.IsConnected = false;
            var screen = Fixture.Run("click BtnSettings", "click BtnGameSettings", "click BtnTestPrint", "show");
            Assert.Contains("Printer not selected.", screen);
            Assert.DoesNotContain("[print]", screen);

            // Once SavePrinter has connected, the test print reaches the printer, and reopening
            // settings shows the saved printer selected in the dropdown.
            Assert.Contains("Bluetooth connected", Fixture.SavePrinter());
            Assert.Contains("[print] EVLAVO CLIENT", Fixture.Run("click BtnTestPrint"));
            Assert.Contains("PrinterDropdown [dropdown] \"HOIN-80 Printer\"", Fixture.Run("click BtnBack", "click BtnSettings", "click BtnGameSettings", "show"));

            // Saved again without a search (the saved entry), while the printer is no longer paired.
            var paired = HoinPrinter.Paired[1];
            // Removing the saved device from the paired list makes the same save fail to connect.
            // Adding it back lets it connect again.
            HoinPrinter.Paired.Remove(paired);
            Assert.Contains("Unable to connect to Bluetooth", Fixture.Run("click BtnSavePrinter", "show Popup"));
            HoinPrinter.Paired.Add(paired);
            Assert.Contains("Bluetooth connected", Fixture.Run("click BtnSavePrinter", "show Popup"));
        }

        [Fact]
        public void PasswordChangeRefusesBadInputAndTheNewPasswordLogsIn()
        {
            Fixture.Login();
            Fixture.Run("click BtnSettings", "click BtnChangePassword");
            // Each failed check shows its own popup. The checks come in this order: blank,
            // mismatch, length, and then a wrong old password, whose answer arrives later and is
            // waited for.
            Assert.Contains("Password cannot be blank.", Fixture.Run("click BtnChange", "show Popup"));
            // A popup shown again within the show time stays its whole time.
            Assert.Contains("Popup active True", Fixture.Run("wait 3", "click BtnChange", "wait 2.5", "show Popup"));
            Fixture.Run("type TxtOldPassword pass1234", "type TxtNewPassword abcdef", "type TxtNewPasswordRe abcdeg");
            Assert.Contains("Password not matched.", Fixture.Run("click BtnChange", "show Popup"));
            Fixture.Run("type TxtNewPassword abc", "type TxtNewPasswordRe abc");
            Assert.Contains("Minimum 5 character required.", Fixture.Run("click BtnChange", "show Popup"));
            // The new password holds &, a space and +, so the login at the end shows these
            // characters survive being sent and stored.
            Fixture.Run("type TxtOldPassword wrong", "type TxtNewPassword a&b c+d", "type TxtNewPasswordRe a&b c+d", "click BtnChange");
            Fixture.WaitFor("Old password is wrong");
            Fixture.Run("type TxtOldPassword pass1234", "click BtnChange");
            // On success the new password field is cleared.
            Assert.Contains("TxtNewPassword [input] \"\"", Fixture.WaitFor("Password changed"));
            Fixture.Login("1000000001", "a&b c+d");
            Fixture.StopService();
        }

        [Fact]
        public void TicketReceiptPrintsTwoItemsARow()
        {
            Fixture.Login(Retailer2, Password2, true);
            Fixture.SavePrinter();
            Fixture.Run("click BtnBack");
            Fixture.OpenGame("BtnSpinToWin");
            Fixture.WaitForBetting();
            // Items clicked as 7, 3, 5 print as 3 and 5 on one row and 7 on the next, before the
            // QR code.
            var printed = Fixture.Run("click Item_7", "click Item_3", "click Item_5", "click Bet", "wait 2").Replace("\r", "");
            Assert.Contains("[print] Spin to Win\n[print] Draw Name:   Spin to Win", printed);
            Assert.Contains("[print] 3-1    5-1\n[print] 7-1\n[print] [QR ", printed);
        }

        [Fact]
        public void MigrationPrintsASampleOnceConnectedAndMessageClosesToTheLobby()
        {
            Fixture.Login(fromStart: true);
            // With no printer connected, the sample button prints nothing. After SavePrinter the
            // same button prints a test ticket that ends with a cut.
            Static_PrinterVariable.IsConnected = false;
            Assert.DoesNotContain("[print]", Fixture.Run("load SceneMigrationWindow", "click BtnPrintSample"));
            Fixture.Run("load sceneGameSelection");
            Fixture.SavePrinter();
            var printed = Fixture.Run("load SceneMigrationWindow", "click BtnPrintSample").Replace("\r", "");
            Assert.Contains("[print] TEST\n[print] Draw Name:   TEST", printed);
            Assert.Contains("[print] Ticket ID#\n[print] **Ticket not for sale**\n[print] [cut]", printed);
            Fixture.Run();
            // PrintReport is called directly on the scene's print handler, so its output is read
            // from PlayerHost.Out rather than from a Run result.
            UnityEngine.Object.FindObjectOfType<PrintHandler>().PrintReport("Retailer One", DateTime.Today, DateTime.Today, 10, 2, 1, 0, 7, DateTime.Now);
            Assert.Contains("[print] RETAILER SALE REPORT", PlayerHost.Out.ToString());
            // Exit in the migration scene quits the application, and Close in the message scene
            // returns to the lobby.
            Assert.Contains("[quit]", Fixture.Run("click BtnExit"));

            Fixture.Open(Static_FixedVariable.SceneName_Message);
            Assert.Contains("[scene] sceneGameSelection", Fixture.Run("click BtnClose"));
        }

        [Fact]
        public void BluetoothToggleFollowsAndSwitchesTheAdapter()
        {
            // On Android the toggle starts from the adapter state and switches the adapter off
            // when clicked. It picks up a change made to the adapter outside the scene within a
            // 0.1 s wait.
            BluetoothAdapter.Enabled = true;
            Fixture.Open(Static_FixedVariable.SceneName_Settings, RuntimePlatform.Android);
            Assert.Contains("[toggle] on", Fixture.Run("show BluetoothToggle"));
            Assert.Contains("[toggle] off", Fixture.Run("click BluetoothToggle", "show BluetoothToggle"));
            Assert.False(BluetoothAdapter.Enabled);
            BluetoothAdapter.Enabled = true;
            Assert.Contains("[toggle] on", Fixture.Run("wait 0.1", "show BluetoothToggle"));
        }

        [Fact]
        public void GamePointerAndViewPartsOnWindows()
        {
            Fixture.Login(Retailer2, Password2);
            Fixture.OpenGame("BtnRoulette");
            Fixture.WaitForBetting();
            // After a chip and then a spot are clicked, the FlyingChip image is shown with the
            // chosen chip's sprite. After the 0.3 s wait and a click on Odd it is hidden again.
            var chip = Commands.Find("FlyingChip").GetComponent<Image>();
            Fixture.Run("click Chip10", "click Item_7");
            Assert.True(chip.enabled && chip.sprite.name == "chip_10");
            Assert.Contains("Total [text] \"190\"", Fixture.Run("wait 0.3", "click Odd", "show"));
            Assert.False(chip.enabled);
            // Right-clicking Odd brings the total from 190 back to 10, the first bet alone, so a
            // right click takes that spot's chips off.
            Assert.Contains("Total [text] \"10\"", Fixture.Run("rclick Odd", "show"));
            Fixture.Run("click Chip25", "click Item_8");
            Assert.Equal("chip_25", chip.sprite.name);
            Assert.Contains("[scene] sceneGameSelection", Fixture.Run("click Home"));

            Fixture.OpenGame("BtnSpinToWin");
            // Spin to Win opens with FlashMsg shown and hides it within 1.2 s, while the sphere's
            // y rotation changes in the meantime.
            Assert.Contains("FlashMsg active True", Fixture.Run("show FlashMsg"));
            var sphere = Commands.Find("Sphere").transform;
            float angle = sphere.eulerAngles.y;
            Assert.Contains("FlashMsg active False", Fixture.Run("wait 1.2", "show FlashMsg"));
            Assert.NotEqual(angle, sphere.eulerAngles.y);
            // On Windows the canvas scaler is disabled and the canvas's local scale is changed
            // instead.
            var canvas = Commands.Find("Canvas");
            Assert.False(canvas.GetComponent<CanvasScaler>().enabled);
            Assert.NotEqual(Vector3.one, canvas.transform.localScale);
        }

        [Fact]
        public void BoardPansAndZoomsOnAndroid()
        {
            Fixture.Open("sceneGameFunTargetMobile", RuntimePlatform.Android);
            // Dragging from x 500 to 400 moves the camera to positive x. A ctrl-scroll step takes
            // the orthographic size from 5 to 4.8 and the opposite step back to 5, and a pinch
            // zooms in further.
            Fixture.Run("drag 500 300 400 300");
            var camera = Camera.main;
            Assert.True(camera.transform.position.x > 0);
            Fixture.Run("scroll 1 ctrl");
            Assert.Equal(4.8f, camera.orthographicSize, 3);
            Fixture.Run("scroll -1 ctrl");
            Assert.Equal(5f, camera.orthographicSize, 3);
            Fixture.Run("pinch 200");
            Assert.True(camera.orthographicSize < 4.5f);
        }

        [Fact]
        public void ResultCardsLimitsAndCardButtonOfGamesTheLobbyDoesNotOpen()
        {
            Fixture.Open("sceneUpdater");
            // Retailer data with ShowJackpot set is put in place before the result cards are
            // built.
            Static_RuntimeVariable.Retailer_Data = new RetailerLogin_Response { ShowJackpot = true };
            // Card builds an OldResultCard with labels, an image and 52 sprites named card_0 to
            // card_51, then shows the given result with a fixed draw time.
            OldResultCard Card(GameType game, string result, string multiply = "N")
            {
                var r = Kit.Add<OldResultCard>("Result_" + game);
                r.gameType = game;
                r.txtDrawTime = Kit.Label("DrawTime", r.gameObject);
                r.txtMultiply = Kit.Label("Multiply", r.gameObject);
                r.ResultText = Kit.Label("Result", r.gameObject);
                r.ResultTextHorse = Kit.Label("Horse", r.gameObject);
                r.imgResult = Kit.Img("Image", r.gameObject);
                r.resultImages = Enumerable.Range(0, 52).Select(i => Kit.Sprite("card_" + i)).ToArray();
                r.ShowResult(result, "10:30 AM", multiply);
                return r;
            }
            // Andar Bahar shows two lines for 12, the second being 2.
            Assert.Equal("12" + Environment.NewLine + "2", Card(GameType.Andar_Bahar, "12").ResultText.text);
            // Mini Roulette 11 with 2X shows red text and the multiplier. LCHorse 5 shows a name
            // and the sprite card_4, and Card_16 uses its result's index in ResultList_16. An
            // empty Card52 result hides the card.
            var mini = Card(GameType.Mini_Roulette, "11", "2X");
            Assert.Equal((Color.red, "2X"), (mini.ResultText.color, mini.txtMultiply.text));
            var horse = Card(GameType.LCHorse, "5");
            Assert.Equal(("TIGER", "card_4", Color.red), (horse.ResultTextHorse.text, horse.imgResult.sprite.name, horse.ResultText.color));
            Assert.Equal("card_" + Static_ResultList.ResultList_16.IndexOf("QH"), Card(GameType.Card_16, "QH").imgResult.sprite.name);
            Assert.False(Card(GameType.Card52, "").gameObject.activeSelf);

            // Limits of games the lobby does not open, taken per chance type; DoubleTwist allows 0
            // at most for chance 4.
            Static_RuntimeVariable.SelectedGameType = GameType.Mini_Roulette;
            Assert.Equal((5, 10, 5000), (Static_SettingsVariable.MinBetQuantiy(1), Static_SettingsVariable.MinBetQuantiy(2), Static_SettingsVariable.MaxBetQuantiy(1)));
            Static_RuntimeVariable.SelectedGameType = GameType.DoubleTwist;
            Assert.Equal((1000, 0), (Static_SettingsVariable.MaxBetQuantiy(3), Static_SettingsVariable.MaxBetQuantiy(4)));
            Static_RuntimeVariable.SelectedGameType = GameType.LCHorse;
            Assert.Equal(10, Static_SettingsVariable.MinBetQuantiy(1));

            int clicks = 0;
            var button = Kit.Add<BtnPlayCard12>("Card12");
            // The click event fires only while LockUserInput is false, so only one of the two
            // clicks counts. The lock is cleared again so later tests are not blocked.
            button.OnButton_Click = new UnityEvent();
            button.OnButton_Click.AddListener(() => clicks++);
            Static_RuntimeVariable.LockUserInput = false;
            Fixture.Run("click Card12");
            Static_RuntimeVariable.LockUserInput = true;
            Fixture.Run("click Card12");
            Static_RuntimeVariable.LockUserInput = false;
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void BalanceChangedAtASecondTerminalShowsInTheGame()
        {
            // A fresh service opens a draw of 30 s, so the first check, 5 s after the lobby opened, finds the game not locked.
            Fixture.StopService();
            Fixture.Login(Retailer2, Password2);
            Fixture.OpenGame("BtnSpinToWin");
            // The balance is read before a second HTTP client, acting as another terminal, logs in
            // for a token and sends a transfer of 100 as a GET with a JSON body.
            var before = Static_RuntimeVariable.Retailer_Data.Balance;
            using (var http = new HttpClient())
            {
                var login = new RetailerLogin_Request { AccessCode = Static_ServiceVariable.AccessCode, Code = Retailer2, Password = Password2 };
                var answer = http.PostAsync(Static_ServiceVariable.ServiceURL_RetailerLogin, new StringContent(JsonConvert.SerializeObject(login), Encoding.UTF8, "application/json")).Result;
                var token = JsonConvert.DeserializeObject<RetailerLogin_Response>(answer.Content.ReadAsStringAsync().Result).AuthToken;
                var send = new HttpRequestMessage(HttpMethod.Get, string.Format(Static_ServiceVariable.ServiceURL_PointTransferSend, Retailer2, "1000000001", 100))
                {
                    Content = new StringContent(JsonConvert.SerializeObject(new { AccessCode = Static_ServiceVariable.AccessCode, AuthToken = token, TransferFromPass = Password2 }), Encoding.UTF8, "application/json"),
                };
                Assert.Contains("\"Status\":true", http.Send(send).Content.ReadAsStringAsync().Result);
            }
            // The game picks up the lowered balance on its own, formatted with at most four
            // decimals, and shows a popup about the change.
            Fixture.WaitFor("Balance [text] \"" + (before - 100).ToString("0.####") + "\"");
            Assert.Contains("Retailer balance changed.", Fixture.Run("show Popup"));
            // Stopping the service leaves a fresh service for the next test.
            Fixture.StopService();
        }
    }
}
