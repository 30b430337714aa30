/*
 * Drives the four lobby games through the Player's typed commands and reads the results back from
 * the printed screen. Text and Board parse `show` output with regular expressions, and Each builds
 * the text Board is expected to print. Enter stops the service before logging in, so each round
 * starts on a new service with no tickets, a new draw clock and a balance of 10000. Player state
 * sits in statics such as Static_RuntimeVariable, which the tests read directly beside the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Player;
using Static;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>A game round in the four lobby games, against the stand-in service (a draw every 30 s).</summary>
    public class GameRoundTests
    {
        static string Lobby => Static_FixedVariable.SceneName_GameSelection;

        static string Run(params string[] lines) => Fixture.Run(lines);

        /// <summary>The first text an object or its children show.</summary>
        static string Text(string name) => Regex.Match(Run("show " + name), "\\[text\\] \"(.*)\"").Groups[1].Value;

        /// <summary>The shown bet spots with their points, "item=points" in board order.</summary>
        static string Board() => string.Join(" ", Regex.Matches(Run("show"), "Item_(\\w+)/TxtCount \\[text\\] \"(\\d+)\"").Select(m => m.Groups[1] + "=" + m.Groups[2]));

        /// <summary>
        /// Builds the Board text for one point on each item: Each(new[] { 1, 3 }) gives "1=1 3=1",
        /// and format "00" pads 4 to "04" for the two-digit spots.
        /// </summary>
        static string Each(IEnumerable<int> items, string format = "0") => string.Join(" ", items.Select(i => i.ToString(format) + "=1"));

        /// <summary>
        /// The standard red numbers of a roulette wheel, used for the Red and Black buttons and for
        /// the colour of the last result.
        /// </summary>
        static readonly int[] Red = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };

        /// <summary>
        /// Goes negative once the draw time has passed, and throws while Draw_Data is still null.
        /// </summary>
        static float SecondsLeft => (float)(Static_RuntimeVariable.Draw_Data.DrawTime - DateTime.Now).TotalSeconds;

        /// <summary>Logs in on a fresh service (no tickets yet, its first draw about 30 s away) and opens the game.</summary>
        static void Enter(string button, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
        {
            // Without this, Login would reuse a running service, and tickets and draws from
            // earlier tests would remain.
            Fixture.StopService();
            Fixture.Login();
            // Login always opens the player as WindowsPlayer, so another platform needs the lobby
            // reopened, and Open resets the player.
            if (platform != RuntimePlatform.WindowsPlayer)
            {
                Fixture.Open(Lobby, platform);
            }
            Fixture.OpenGame(button);
        }

        [Fact]
        public void EnteringShowsDrawCountdownAndLastResultsInEachGamesLayout()
        {
            // Going Home and reopening the same game in the same player must leave FlashMsg
            // inactive, while each loop pass below opens a new player where it shows.
            Fixture.Login();
            Fixture.OpenGame("BtnAndarBahar");
            Run("click Home");
            Fixture.WaitFor("BtnAndarBahar");
            Assert.Contains("active False", Run("click BtnAndarBahar", "show FlashMsg"));
            // Each entry maps a game button to the screen lines expected for the newest result r:
            // for Triple Chance, r = "123" gives Result2 "23" and Result3 "3", and Andar Bahar's
            // card image name is r without its last two characters.
            foreach (var (button, shown) in new (string, Func<string, string[]>)[]
            {
                ("BtnSpinToWin", r => new[] { "Result_0/Result [text] \"" + r + "\"", "Wheel/Result [text] \"" + r + "\"", "BallSphere/LastBall [image] ball_" }),
                ("BtnTripleChance", r => new[] { "Result_0/Result [text] \"" + r + "\"", "Result_0/Result2 [text] \"" + r[1..] + "\"", "Result_0/Result3 [text] \"" + r[2..] + "\"", "Wheel/Result [text] \"" + r + "\"" }),
                ("BtnRoulette", r => new[] { "Result_0/Result [text] \"" + r + "\"", "LastResult/Result [text] \"" + r + "\"", "Wheel/Result [text] \"" + r + "\"" }),
                ("BtnAndarBahar", r => new[] { "Result_0/Card [image] " + r[..^2], "CardDeal/CenterCard [image] " + r[..^2] }),
            })
            {
                Fixture.Open(Lobby);
                Fixture.WaitFor(button);
                Assert.Contains("active True", Run("click " + button, "show FlashMsg"));
                var screen = Fixture.WaitFor("TimeLeft [text] \"00:");
                var draw = Static_RuntimeVariable.Draw_Data;
                // "hh:mm:ss tt" is the 12-hour form with AM or PM, as the label is expected to
                // print it.
                Assert.Contains("DrawTime [text] \"" + draw.DrawTime.ToString("hh:mm:ss tt") + "\"", screen);
                Assert.Contains("GameID [text] \"" + draw.GameID + "\"", screen);
                // A Result_9 entry shows the last-results strip reaches its tenth slot.
                Assert.Contains("Result_9/", screen);
                // The newest old result is the one Result_0 shows.
                var result = draw.OldResultList[0].Result;
                Assert.All(shown(result), s => Assert.Contains(s, screen));
                if (button == "BtnRoulette")
                {
                    // "0" and "00" are green and are tested before int.Parse runs, numbers in Red
                    // are red, and the rest are white: "7" is red and "8" is white.
                    var colour = result == "0" || result == "00" ? Color.green : Red.Contains(int.Parse(result)) ? Color.red : Color.white;
                    Assert.Equal(colour, Commands.Find("Result_0/Result").GetComponent<Text>().color);
                }
            }
        }

        [Fact]
        public void ChipSelectsItsValueSpotsAddRemoveRepeatWhileHeldAndStopAtTheMaximum()
        {
            Enter("BtnSpinToWin");
            // Selecting Chip5 must also deselect Chip1.
            Assert.Contains("Selected=True", Run("click Chip5", "show Chip5"));
            Assert.Contains("Selected=False", Run("show Chip1"));
            // Two clicks add 5 each and the right click takes 5 off, leaving 5. The 1.2 s hold
            // keeps adding the chip.
            Run("click Item_1", "click Item_1", "rclick Item_1", "hold Item_2 1.2");
            Assert.Equal("5", Text("Item_1/TxtCount"));
            int held = int.Parse(Text("Item_2/TxtCount"));
            Assert.True(held > 10, "a long press repeats the chip");
            Assert.Equal((5 + held).ToString(), Text("Total"));
            // If the hold reached 20, Total would read 25 and Balance 10000 - 25 = 9975.
            Assert.Equal((10000 - 5 - held).ToString(), Text("Balance"));
            // A 0.6 s hold is short enough to count as a single placement.
            Run("hold Item_4 0.6");
            Assert.Equal("5", Text("Item_4/TxtCount"));

            // A 3 s hold with Chip1000 must stop the spot at 10000 and show the limit popup, not
            // keep adding.
            Run("click Chip1000", "hold Item_3 3");
            Assert.Equal("10000", Text("Item_3/TxtCount"));
            Assert.Equal(Static_FixedVariable.Message_LimitExceeded, Text("Popup/TxtMessage"));
            Assert.Equal("0", Text("Balance"));
        }

        [Fact]
        public void BoardHelpersClearDoublePickByRuleRowColumnAndTab()
        {
            Enter("BtnRoulette", RuntimePlatform.Android);
            var numbers = Enumerable.Range(1, 36);
            // The board prints spots in board order, which matches Red's ascending order.
            Run("click Red");
            Assert.Equal(Each(Red), Board());
            // ClearLast removes only the last number placed, 36.
            Run("click ClearLast");
            Assert.Equal(Each(Red.SkipLast(1)), Board());
            Run("click Clear", "click Black");
            Assert.Equal(Each(numbers.Except(Red)), Board());
            Run("click Clear", "click Odd");
            Assert.Equal(Each(numbers.Where(n => n % 2 == 1)), Board());
            // Double turns every "=1" into "=2".
            Run("click Clear", "click Even", "click Double");
            Assert.Equal(Each(numbers.Where(n => n % 2 == 0)).Replace("=1", "=2"), Board());
            // Low and High together cover 1 to 36, and right-clicking Low takes 1 to 18 off again,
            // which leaves 19 to 36.
            Run("click Clear", "click Low", "click High", "rclick Low");
            Assert.Equal(Each(numbers.Skip(18)), Board());
            // r_0_1 is expected to pick 3, 6 … 36.
            Run("click Clear", "click r_0_1");
            Assert.Equal(Each(numbers.Where(n => n % 3 == 0)), Board());
            // The random picks aren't known, so only the Total of 5 is checked.
            Run("click Clear", "click Random_5_1");
            Assert.Equal("5", Text("Total"));
            // Clearing a board that holds bets shows the cleared message and resets Total to 0.
            Run("click Clear");
            Assert.Equal(Static_FixedVariable.Message_BoardCleared, Text("Popup/TxtMessage"));
            Assert.Equal("0", Text("Total"));

            Fixture.Open(Lobby, RuntimePlatform.Android);
            Fixture.OpenGame("BtnTripleChance");
            Run("click Tab_3");
            Assert.Contains("active True", Run("show Page_3"));
            Assert.Contains("active False", Run("show Page_0"));
            // Page 3 holds 300 to 399, so the regex expects ten distinct-looking "3xx=1" spots.
            Run("click Random_10_3");
            Assert.Matches("^(3\\d\\d=1 ){9}3\\d\\d=1$", Board());
            Run("click Clear", "click r_2_3", "click c_4_2");
            // The column spots 04, 14 … 94 are expected first, then 320 to 329, in the order the
            // screen prints them.
            Assert.Equal(Each(Enumerable.Range(0, 10).Select(r => r * 10 + 4), "00") + " " + Each(Enumerable.Range(320, 10)), Board());
        }

        [Fact]
        public void BetRefusedUnderMinimumTotalSpotMinimumOrOverBalanceThenAcceptedAndLocked()
        {
            Enter("BtnAndarBahar");
            // An empty board is refused with the minimum-bet message before anything else is
            // checked.
            Run("click Bet");
            Assert.Equal(Static_FixedVariable.Message_MinimumBet, Text("Popup/TxtMessage"));
            Run("key RightArrow", "key LeftArrow", "key Alpha5", "click Item_B", "click Bet");
            Assert.Equal(Static_FixedVariable.Message_LimitLow, Text("Popup/TxtMessage"));
            // Two 5000 chips on A and one on B total 15000, more than the 10000 balance.
            Run("click Clear", "click Chip5000", "click Item_A", "click Item_A", "click Item_B", "click Bet");
            Assert.Equal(Static_FixedVariable.Message_LowBalance, Text("Popup/TxtMessage"));

            // After an accepted bet of 10 and a second's wait, the click on Item_B must not place
            // anything, so its count stays empty.
            Run("click Clear", "click Chip10", "click Item_A", "click Bet", "wait 1", "click Item_B");
            Assert.Equal(Static_FixedVariable.Message_TicketPostSucceded, Text("Popup/TxtMessage"));
            // 10000 - 10.
            Assert.Equal("9990", Text("Balance"));
            Assert.Equal("", Text("Item_B/TxtCount"));
        }

        [Fact]
        public void RoundAutoBetsSpinsToAWinOpensTheNextDrawAndTakeClaimsThePendingWin()
        {
            // The finally stops the service this round advanced, so the next Enter or Login starts
            // a new one.
            try
            {
                Enter("BtnTripleChance");
                // Auto bet has to be on so the board left below is placed without a click on Bet.
                Run("click Settings", "click CheckAutoBetLocal", "click BtnSave");
                Fixture.WaitFor("Settings saved");
                Run("click BtnBack");
                Fixture.WaitFor("GameID [text] \"");
                int draw = Static_RuntimeVariable.Draw_Data.GameID;
                // Chance 1 on every digit: a sure win of 9 times the draw's jackpot, left on the board for auto bet to place at "no more bets".
                Run(Enumerable.Range(0, 10).Select(d => "click Item_" + d).ToArray());
                // Up to 30 s, since auto bet only posts when betting closes.
                Fixture.WaitFor(Static_FixedVariable.Message_TicketPostSucceded, 30);
                Assert.Contains("Animate=True", Run("show Timer"));
                // Ten spots at one point each take 10 off the 10000 start.
                Assert.Equal("9990", Text("Balance"));
                Fixture.WaitFor(Static_FixedVariable.Message_WheelSpinMessage, 15);
                Assert.Contains("scale (1.50, 1.50, 1.50)", Run("show Wheel"));

                // A declared "2X" gives 9 × 2 = 18, and "N" gives 9.
                var win = 9 * Fixture.Jackpot(draw);
                var screen = Fixture.WaitFor("TxtWin [text] \"" + win + "\"", 15);
                var result = Static_RuntimeVariable.Result_Data.Result;
                Assert.Contains("Wheel/Result [text] \"" + result + "\"", screen);
                // The third digit of the result is the spot that wins, and the first picks the
                // page shown.
                Assert.Contains("Winner=True", Run("show Item_" + result[2]));
                Assert.Contains("active True", Run("show Page_" + result[0]));

                // The next draw's number is expected to be draw + 1.
                screen = Fixture.WaitFor("GameID [text] \"" + (draw + 1) + "\"", 10);
                Assert.Contains("Result_0/Result [text] \"" + result + "\"", screen);
                Assert.Contains("WinPoint [text] \"" + win + "\"", screen);
                Assert.Contains("Animate=True", Run("show Take"));
                // Take credits the pending win, so the balance becomes 9990 + win.
                Run("click Take");
                Fixture.WaitFor("Balance [text] \"" + (9990 + win) + "\"");
                // Repeat must restore the last board: one point on each digit 0 to 9.
                Run("click Repeat");
                Assert.Equal(Each(Enumerable.Range(0, 10)), Board());
            }
            finally
            {
                Fixture.StopService();
            }
        }

        [Fact]
        public void ReentryShowsTheBetLockedOnTheBoard()
        {
            Enter("BtnRoulette");
            Run("click Item_7", "click Bet");
            Fixture.WaitFor(Static_FixedVariable.Message_TicketPostSucceded);
            // The service keeps running here, so the ticket from the first visit is still there
            // when the game is reopened.
            Fixture.Login();
            Fixture.OpenGame("BtnRoulette");
            Fixture.WaitFor("Item_7/TxtCount [text] \"1\"");
            // The bet is locked, so Item_8 and Bet change nothing and Balance stays at 10000 - 1 =
            // 9999.
            Run("click Item_8", "click Bet");
            Assert.Equal("7=1", Board());
            Assert.Equal("1", Text("Total"));
            Assert.Equal("9999", Text("Balance"));
        }

        [Fact]
        public void LateBetIsRefusedAndADrawWithoutResultShowsItsErrorLeadingToTheLobby()
        {
            // Entered with less than the betting time left; then a service that has lost the session refuses the result twice.
            Enter("BtnAndarBahar");
            Run("click Home");
            // Waits until 9 s before the draw, which is inside the closed betting window.
            PlayerHost.Wait(SecondsLeft - 9);
            Fixture.OpenGame("BtnAndarBahar");
            Run("click Item_A", "click Bet");
            Assert.Equal(Static_FixedVariable.Message_BetTimeOver, Text("Popup/TxtMessage"));
            // Restarting drops the session the player still uses.
            Fixture.StopService();
            Fixture.StartService();
            // Invariant formatting makes the wait length print with "." as decimal separator
            // whatever the current culture is.
            var log = Run(FormattableString.Invariant($"wait {SecondsLeft + 5}"));
            // The regex accepts either "\r\n" or "\n" after each "Result received " line.
            Assert.Equal(2, Regex.Matches(log, "Result received \r?\n").Count);
            Assert.Contains("BtnAction/Text [text] \"Reload\"", Fixture.WaitFor(Static_FixedVariable.Message_TicketPostError));
            Run("click BtnAction");
            Fixture.WaitFor("Popup/TxtMessage [text] \"" + Static_FixedVariable.Error_Code_NetworkIssue);
        }

        [Fact]
        public void WheelZoomButtonsSetTheZoomAndEraseSwitchMakesALeftClickRemove()
        {
            Enter("BtnSpinToWin", RuntimePlatform.Android);
            Run("click ZoomOff");
            Assert.False(Static_RuntimeVariable.WheelZoomOn);
            Run("click ZoomOn");
            Assert.True(Static_RuntimeVariable.WheelZoomOn);

            // Two clicks give 2, and with Erase on a left click takes one off to 1. Turning Erase
            // off makes the next left click add again, to 2.
            Run("click Item_1", "click Item_1", "click Erase");
            Assert.Contains("[toggle] on", Run("show Erase"));
            Run("click Item_1");
            Assert.Equal("1", Text("Item_1/TxtCount"));
            Run("click Erase", "click Item_1");
            Assert.Equal("2", Text("Item_1/TxtCount"));
        }
    }
}
