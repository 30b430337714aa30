using System.Linq;
using System.Text.RegularExpressions;
using Player;
using Static;
using Xunit;

namespace Tests
{
    /// <summary>Claim window, advance draws, keyboard play and tool buttons in the game scenes.</summary>
    public class ClaimAdvanceKeyboardTests
    {
        const string Retailer2 = "1000000002";

        static string Run(params string[] lines) => Fixture.Run(lines);

        /// <summary>From the lobby into that game, ready to bet.</summary>
        static void Play(string game)
        {
            Fixture.OpenGame(game);
            Fixture.WaitForBetting();
        }

        /// <summary>From the start, with the printer saved in the lobby settings, into that game. Retailer 2 claims
        /// wins automatically, so no pending win (Take) locks its games; retailer 1 claims by hand.</summary>
        static void Enter(string game, string code = Retailer2, string password = "pass5678")
        {
            Fixture.Login(code, password, true);
            Fixture.SavePrinter();
            Run("click BtnBack");
            Play(game);
        }

        static decimal Balance() => decimal.Parse(Regex.Match(Run("show Timer/Balance"), "\\[text\\] \"([0-9.]+)\"").Groups[1].Value);

        /// <summary>Bets in that game as the commands set the board and returns the printed ticket number and (after the
        /// draw's result when asked) its jackpot multiplier; then the terminal starts again, as the bet locks that game until
        /// its draw, and opens Triple Chance.</summary>
        static (string number, int jackpot) Ticket(string game, bool afterDraw, params string[] commands)
        {
            Enter(game, "1000000001", "pass1234");
            var ticket = Regex.Match(Run(commands.Append("click Bet").Append("wait 1").ToArray()), "Ticket ID#(\\d+)").Groups[1].Value;
            Assert.NotEqual("", ticket);
            var jackpot = afterDraw ? Fixture.Jackpot(Static_RuntimeVariable.Draw_Data.GameID) : 1;
            Fixture.Login(fromStart: true);
            Play("BtnTripleChance");
            return (ticket, jackpot);
        }

        [Fact]
        public void ClaimWindowClaimsAWonTicketAfterItsDraw()
        {
            // Low and High cover every Spin to Win number, so the ticket wins 9 times the draw's jackpot; retailer 1 claims by hand.
            var (ticket, jackpot) = Ticket("BtnSpinToWin", true, "click Low", "click High");
            var before = Balance();
            var printed = Run("click Barcode", "type TicketNo " + ticket, "click Claim", "wait 1", "show Popup");
            Assert.Contains("Ticket " + ticket + " claimed: " + 9 * jackpot + " points", printed);
            Assert.Contains("[print] Claim Point:   " + 9 * jackpot, printed);
            Assert.Equal(before + 9 * jackpot, Balance());
            Run("click Claim");
            Fixture.WaitFor("Ticket already claimed");
            Assert.Contains("Cancellation not allowed.", Run("click CancelTicket", "wait 1", "show Popup"));
        }

        [Fact]
        public void ClaimWindowCancelsBeforeTheDrawRefusesBadNumbersAndAnswersKeysAndScans()
        {
            // On a draw far ahead, so that the ticket locks no draw the other tests play.
            var ticket = Ticket("BtnRoulette", false, "click Item_7", "click Advance", "wait 1", "click Draw(Clone)/Selected#28").number;
            var before = Balance();
            Assert.Contains("ClaimWindow active True", Run("key F5", "show ClaimWindow"));
            Assert.Contains("Enter barcode.", Run("key F6", "show Popup"));
            Assert.Contains("Enter barcode.", Run("type TicketNo 12a", "key F7", "show Popup"));
            // A scan fills the number and stops the camera, which takes no other code until started again.
            var screen = Run("scan " + ticket, "scan 999", "show");
            Assert.Contains("TicketNo [input] \"" + ticket + "\"", screen);
            Assert.Contains("Capture/Text [text] \"start capture\"", screen);
            Assert.Contains("Capture/Text [text] \"stop capture\"", Run("click Capture", "show"));
            var printed = Run("scan " + ticket, "key F7", "wait 1", "show Popup");
            Assert.Contains("Successfuly cancelled.", printed);
            Assert.Contains("[print] CANCEL RECEIPT", printed);
            Assert.Equal(before + 1, Balance());
            Assert.Contains("Cancellation not allowed.", Run("click CancelTicket", "wait 1", "show Popup"));
            Run("key F6");
            Fixture.WaitFor("Ticket was cancelled");
            printed = Run("key Escape", "show");
            Assert.DoesNotContain("[scene]", printed);
            Assert.DoesNotContain("ClaimWindow", printed);
            Fixture.WaitForBetting();
            Assert.Contains("active True", Run("key F5", "show ClaimWindow"));
            Assert.Contains("active False", Run("key F5", "show ClaimWindow"));
        }

        [Fact]
        public void AdvanceDrawsMultiplyTheTotalAndEachGetsATicket()
        {
            // A fresh service: no earlier ticket is paid out (auto claim) while the shown balance is checked.
            Fixture.StopService();
            Enter("BtnSpinToWin");
            var before = Balance();
            Run("click Item_4", "click Advance", "wait 1", "click Draw(Clone)/Selected#2", "click Draw(Clone)/Selected#3");
            Assert.Contains("[text] \"2\"", Run("show Total"));
            Assert.Equal(before - 2, Balance());
            Run("click Advance");
            Assert.Contains("[text] \"1\"", Run("show Total"));
            Run("click Advance", "wait 1");
            Run(Enumerable.Range(1, 21).Select(i => "click Draw(Clone)/Selected#" + i).ToArray());
            Assert.Contains("[text] \"20\"", Run("show Total"));
            Assert.Contains("[toggle] off", Run("show Draw(Clone)/Selected#21"));
            // Draws far ahead, so that the tickets lock no draw the other tests play.
            Run("click Clear", "click Item_4", "click Advance", "wait 1", "click Draw(Clone)/Selected#26", "click Draw(Clone)/Selected#27", "click Draw(Clone)/Selected#29");
            Assert.Equal(3, Regex.Matches(Run("click Bet", "wait 1"), "Ticket ID#").Count);
            Assert.Equal(before - 3, Balance());
        }

        [Fact]
        public void KeyboardPlaysTripleChanceBoardsAndShortcuts()
        {
            Fixture.Login(Retailer2, "pass5678");
            Play("BtnTripleChance");
            // Single "1", F10 double "11", F10 F10 triple tab 1, its row r_0_3 (digits in a row make one number).
            Run("key RightArrow", "key Alpha2", "key Alpha0", "key F10", "key DownArrow", "key RightArrow", "key Keypad4", "key F10", "key F10");
            Run(Enumerable.Repeat("key RightArrow", 10).Append("key Alpha1").Append("key Alpha2").ToArray());
            var screen = Run("show");
            Assert.Contains("Single/Item_1/TxtCount [text] \"20\"", screen);
            Assert.Contains("Double/Item_11/TxtCount [text] \"4\"", screen);
            Assert.Contains("Page_1/Item_105/TxtCount [text] \"12\"", screen);
            Assert.Contains("Total [text] \"144\"", screen);
            // Delete clears the row; eight more tabs and back to the single board, where Backspace clears "1".
            Run(Enumerable.Repeat("key F10", 9).Prepend("key Delete").Append("key RightArrow").Append("key Backspace").ToArray());
            Assert.Contains("[text] \"4\"", Run("show Total"));
            Assert.Contains("Board Multiplied.", Run("key F4", "show Popup"));
            Assert.Contains("[text] \"8\"", Run("show Total"));
            Assert.Contains("Board Repeated.", Run("key F3", "show Popup"));
            Assert.Contains("Board Cleared.", Run("key F2", "show Popup"));
            Assert.Contains("[scene] sceneTicketDetails", Run("key F8"));
            Run("load sceneGameNumbTC");
            Fixture.WaitForBetting();
            Assert.Contains("[scene] sceneLogData", Run("key F9"));
            Run("load sceneGameNumbTC");
            Fixture.WaitForBetting();
            Assert.Contains("[scene] sceneGameSelection", Run("key Escape"));
            // A single-board game: the board-change key takes the focus off Item_21, and after a move the digit goes to Item_26 only.
            Play("BtnRoulette");
            Run(new[] { "key RightArrow", "key RightArrow", "key RightArrow", "key F10", "key DownArrow" }.Concat(Enumerable.Repeat("key RightArrow", 9)).Append("key Alpha5").ToArray());
            Assert.Contains("Item_21/Focus active False", Run("show Item_21/Focus"));
            Assert.Contains("[text] \"\"", Run("show Item_21/TxtCount"));
            Assert.Contains("[text] \"5\"", Run("show Item_26/TxtCount"));
            Assert.Contains("[text] \"5\"", Run("show Total"));
        }

        static void ToggleAutoBet()
        {
            Run("click Settings", "click CheckAutoBetLocal", "click BtnSave");
            Fixture.WaitFor("Settings saved");
            Run("click BtnBack");
            Fixture.WaitForBetting();
        }

        [Fact]
        public void BetKeyPostsTheBoardUnlessTheRetailerBetsAutomatically()
        {
            Fixture.Login(Retailer2, "pass5678");
            Play("BtnTripleChance");
            ToggleAutoBet();
            Assert.DoesNotContain("Accepted", Run("key RightArrow", "key Alpha3", "key F1", "wait 1", "show Popup"));
            ToggleAutoBet();
            Run("key RightArrow", "key Alpha3", "key F1");
            Fixture.WaitFor("Your Bet Has Been Accepted.");
        }

        [Fact]
        public void ToolButtonsOpenTheirScenesFromTheGame()
        {
            Fixture.Login(Retailer2, "pass5678");
            Play("BtnAndarBahar");
            foreach (var (tool, scene) in new[] { ("Tickets", "sceneTicketDetails"), ("Log", "sceneLogData"), ("Reports", "sceneTicketDetails"), ("Settings", "sceneSettings"), ("Password", "scenePassword") })
            {
                Assert.Contains("[scene] " + scene, Run("click " + tool, "load sceneGameFunAndarBahar"));
                Fixture.WaitForBetting();
            }
        }
    }
}
