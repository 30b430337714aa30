/*
 * Checks the game-selection scene: its game list and balance, game buttons, keys, favourites,
 * scrolling, logout, settings, point transfers and network errors. Each test logs in through
 * Fixture, then reads the printed screen or the Player's statics and components. Some tests depend
 * on a restarted service forgetting every session token. Where a test stops the service, it starts
 * it again in a finally so later tests find one running. The transfer test logs in as two accounts
 * on the same service so that a transfer sent by one can be accepted by the other.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Player;
using Static;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The lobby (game selection) and point transfers, against the stand-in service.</summary>
    public class LobbyTests
    {
        static string Lobby => Static_FixedVariable.SceneName_GameSelection;

        static string Run(params string[] lines) => Fixture.Run(lines);

        [Fact]
        public void LobbyShowsRetailerBalanceAndActiveGamesAndHidesThemOnRefusal()
        {
            Fixture.Login();
            var screen = Fixture.WaitFor("FUN ANDAR BAHAR");
            // The custom format ".00" prints two decimals and no leading zero below one: 10000
            // gives "10000.00" and 0.5 gives ".50".
            Assert.Contains("RetailerBalance [text] \"" + Static_RuntimeVariable.Retailer_Data.Balance.ToString(".00") + "\"", screen);
            Assert.Contains("SPIN TO WIN", screen);
            Assert.Contains("TRIPLE CHANCE", screen);
            Assert.Contains("AMERICAN ROULETTE", screen);

            // A fresh service no longer knows the session's token and refuses the game list.
            Fixture.StopService();
            Fixture.StartService();
            // Open gives a new player on the lobby, which asks the new service for the game list
            // with the old token.
            Fixture.Open(Lobby);
            // Allows one second for the refused request to return before the screen is read.
            PlayerHost.Wait(1);
            Assert.DoesNotContain("SPIN TO WIN", Run("show"));
        }

        [Fact]
        public void GameButtonOpensItsSceneWithGameTypeAndDefaultChip()
        {
            Fixture.Login();
            // Each entry holds the button, the GameTypeID it must set, and the scene it must load
            // on Windows and on Android.
            var games = new[]
            {
                ("BtnSpinToWin", 1, "sceneGameFunTarget", "sceneGameFunTargetMobile"), ("BtnTripleChance", 3, "sceneGameNumbTC", "sceneGameNumbTCMobile"),
                ("BtnRoulette", 4, "sceneGameRltAR", "sceneGameRltARmobile"), ("BtnAndarBahar", 22, "sceneGameFunAndarBahar", "sceneGameFunAndarBaharMobile"),
            };
            foreach (var (button, type, windows, android) in games)
            {
                foreach (var platform in new[] { RuntimePlatform.WindowsPlayer, RuntimePlatform.Android })
                {
                    Fixture.Open(Lobby, platform);
                    Fixture.WaitFor(button);
                    Assert.Contains("[scene] " + (platform == RuntimePlatform.Android ? android : windows), Run("click " + button));
                    Assert.Equal(type, Static_RuntimeVariable.Common_Request.GameTypeID);
                    // Andar Bahar (type 22) starts on chip 10, and the other games start on chip
                    // 1.
                    Assert.Equal(type == 22 ? 10 : 1, Static_RuntimeVariable.SelectedChip);
                }
            }
        }

        [Fact]
        public void ArrowsMoveFocusEnterOpensCloseKeyHidesKeyboardThenLogsOut()
        {
            Fixture.Login();
            Fixture.WaitFor("SPIN TO WIN");
            // The focus starts from the last index the lobby kept; three lefts reach the first game.
            Assert.Contains("BtnSpinToWin/Hover", Run("key LeftArrow", "key LeftArrow", "key LeftArrow", "show"));
            // RightArrow moves the hover to the next game and takes it off the previous one.
            var screen = Run("key RightArrow", "show");
            Assert.Contains("BtnTripleChance/Hover", screen);
            Assert.DoesNotContain("BtnSpinToWin/Hover", screen);
            // Return opens the game that holds the focus.
            Assert.Contains("[scene] sceneGameNumbTC", Run("key Return"));

            Fixture.Open(Lobby);
            // With the on-screen keyboard open, Escape closes only the keyboard and the lobby
            // stays active. A second Escape then logs out.
            Assert.Contains("active False", Run("click BtnKeyboard", "key Escape", "show Keyboard"));
            Assert.Equal(Lobby, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Run("key Escape");
            Fixture.WaitFor("scene sceneLogin");
        }

        [Fact]
        public void FavouritesAreAddedRemovedCappedKeptAcrossRestartsAndOpenTheirGame()
        {
            Fixture.Login();
            // Empties the saved list, so only the clicks below count.
            ZPlayerPrefs.SetString(Static_FixedVariable.key_FavList, "");
            Fixture.WaitFor("SPIN TO WIN");
            // The second click on Spin To Win removes it again, leaving only Andar Bahar.
            Run("click BtnSpinToWin/BtnFav", "click BtnAndarBahar/BtnFav", "click BtnSpinToWin/BtnFav");
            var grid = Run("show Favourites");
            Assert.Contains("BtnAndarBahar(Clone)", grid);
            Assert.DoesNotContain("BtnSpinToWin(Clone)", grid);

            // A new login gives a new player, so the favourite must come back from ZPlayerPrefs.
            Fixture.Login();
            Fixture.WaitFor("SPIN TO WIN");
            Assert.Contains("BtnAndarBahar(Clone)", Run("click BtnFavourites", "show Favourites"));
            Assert.Contains("[scene] sceneGameFunAndarBahar", Run("click BtnAndarBahar(Clone)"));

            // With five favourites saved before the lobby loads, adding another must leave the
            // list unchanged.
            ZPlayerPrefs.SetString(Static_FixedVariable.key_FavList, "2,5,6,7,8");
            Fixture.Open(Lobby);
            Fixture.WaitFor("SPIN TO WIN");
            Run("click BtnSpinToWin/BtnFav");
            Assert.Equal("2,5,6,7,8", ZPlayerPrefs.GetString(Static_FixedVariable.key_FavList));
        }

        [Fact]
        public void ScrollButtonsMoveTheGameListWithinItsEnds()
        {
            Fixture.Login();
            var scroll = Commands.Find("Games").GetComponent<ScrollRect>();
            Run("click BtnScrollRight", "click BtnScrollRight");
            // Compared to three decimal places.
            Assert.Equal(0.2f, scroll.horizontalNormalizedPosition, 3);
            // Three steps left from 0.2 would pass zero, and the position must stop at 0, the left
            // end.
            Run("click BtnScrollLeft", "click BtnScrollLeft", "click BtnScrollLeft");
            Assert.Equal(0f, scroll.horizontalNormalizedPosition);
        }

        [Fact]
        public async Task LogoutTellsTheServiceClearsRetailerAndTokenAndShowsLogin()
        {
            Fixture.Login();
            // Kept before logout, which clears it.
            var token = Static_RuntimeVariable.Common_Request.AuthToken;
            Run("click BtnLogout");
            Fixture.WaitFor("scene sceneLogin");
            Assert.True(string.IsNullOrEmpty(Static_RuntimeVariable.Common_Request.AuthToken));
            Assert.Null(Static_RuntimeVariable.Retailer_Data.Code);
            // Sends the old token straight to the service. A "Session expired" answer shows the
            // logout reached it.
            var body = JsonConvert.SerializeObject(new { Static_ServiceVariable.AccessCode, AuthToken = token });
            var request = new HttpRequestMessage(HttpMethod.Get, Fixture.Url + "api/Client/AuthTokenHit") { Content = new StringContent(body) };
            Assert.Contains("Session expired", await (await new HttpClient().SendAsync(request)).Content.ReadAsStringAsync());
        }

        [Fact]
        public void SettingsWindowOpensClosesAndLeadsToSettingsPasswordAndRegistration()
        {
            Fixture.Login();
            Assert.Contains("active True", Run("click BtnSettings", "show SettingsWindow"));
            Assert.Contains("active False", Run("click SettingsWindow/BtnClose", "show SettingsWindow"));
            Assert.Contains("[scene] sceneSettings", Run("click BtnSettings", "click BtnGameSettings"));
            Assert.True(Static_RuntimeVariable.SettingsFromLobby);
            Fixture.Open(Lobby);
            Assert.Contains("[scene] scenePassword", Run("click BtnSettings", "click BtnChangePassword"));
            Assert.True(Static_RuntimeVariable.ChangePassFromLobby);
            Fixture.Open(Lobby);
            Assert.Contains("[scene] sceneGameRegistration", Run("click BtnSettings", "click BtnRegistration"));
        }

        static void Send(string points, string password)
        {
            // Every transfer goes to account 1000000002, and the amount and password vary.
            Run("click BtnPointTransfer", "type TxtReceiver 1000000002", "type TxtPoint " + points, "type TxtPassword " + password, "click BtnSend");
        }

        /// <summary>
        /// Parses the lobby label in the current culture.
        /// </summary>
        static decimal Balance() => decimal.Parse(Commands.Find("RetailerBalance").GetComponent<Text>().text);

        [Fact]
        public void TransfersAreSentListedCancelledAndAccepted()
        {
            Fixture.Login();
            var balance = Static_RuntimeVariable.Retailer_Data.Balance;
            Send("100", "wrong");
            Fixture.WaitFor("\"Wrong password\"");
            Run("click PointTransfer/BtnClose");
            // An amount far above the balance.
            Send("99999999", "pass1234");
            Fixture.WaitFor("\"Insufficient balance\"");
            Run("click PointTransfer/BtnClose");
            Send("100", "pass1234");
            Fixture.WaitFor("100 points sent to 1000000002");
            Send("30", "pass1234");
            Fixture.WaitFor("30 points sent to 1000000002");
            // Both sends, 100 and 30, are taken off the balance.
            Assert.Equal(balance - 130, Balance());
            var screen = Fixture.WaitFor("Point [text] \"30\"");
            // (?s) lets "." cross line ends, so the 30 row must print above the 100 row: the
            // newest transfer comes first.
            Assert.Matches("(?s)Outbox/Row\\(Clone\\)/Point \\[text\\] \"30\".*Outbox/Row\\(Clone\\)/Point \\[text\\] \"100\"", screen);

            // The first outbox row is the 30 transfer, which is returned to the sender.
            Run("click Outbox/Row(Clone)", "click BtnCancelTransfer");
            Fixture.WaitFor("Transfer cancelled, 30 points returned");
            Assert.Equal(balance - 100, Balance());
            Assert.DoesNotContain("Point [text] \"30\"", Run("wait 0.5", "show"));

            // Logs in as the receiver, whose inbox holds the 100 transfer that was not cancelled.
            Fixture.Login("1000000002", "pass5678");
            balance = Static_RuntimeVariable.Retailer_Data.Balance;
            Fixture.WaitFor("Inbox/Row(Clone)/AccountNo [text] \"1000000001\"");
            Run("click Inbox/Row(Clone)", "click BtnAccept");
            Fixture.WaitFor("100 points received from 1000000001");
            Assert.Equal(balance + 100, Balance());
            Assert.DoesNotContain("Inbox/Row(Clone)/", Run("wait 0.5", "show"));
        }

        [Fact]
        public void ArrivingAfterANetworkErrorShowsItOnce()
        {
            Fixture.Login();
            Fixture.WaitFor("SPIN TO WIN");
            // With the service gone, opening a game fails with the connection error.
            Fixture.StopService();
            try
            {
                Run("click BtnSpinToWin");
                Fixture.WaitFor("TxtTitle [text] \"Could Not Connect To Server\"");
                Run("click BtnAction");
                Fixture.WaitFor("Popup/TxtMessage [text] \"Could Not Connect To Server\"");
                // Reloading the lobby must not show the same error a second time.
                Run("load " + Lobby);
                Assert.DoesNotContain("Could Not Connect To Server", Run("wait 0.5", "show"));
            }
            finally
            {
                Fixture.StartService();
            }
        }
    }
}
