/*
 * Checks the start page, terms, login and contact window, and the error box's action button,
 * through the Player's typed commands. Box and BoxShown reach the ErrorBox component and its
 * panel. Until collects everything printed, so a one-time line such as a scene change isn't missed
 * between polls. OpenLogin makes sure a service runs and waits for the version label, which
 * appears once the version check has answered. Tests that start the service with other settings,
 * or stop it, restore a default one in a finally.
 */
using System;
using System.Linq;
using Assets.scripts.Utility;
using Models;
using Player;
using Static;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Start page, terms, login and contact window.</summary>
    public class LoginTests
    {
        static ErrorMessageBox Box => Commands.Find("ErrorBox").GetComponent<ErrorMessageBox>();

        /// <summary>
        /// Reads activeSelf, so a hidden panel gives false.
        /// </summary>
        static bool BoxShown => Commands.Find("ErrorBox/Panel", false).activeSelf;

        /// <summary>Runs frames until the printed output holds the text; returns all that was printed.</summary>
        static string Until(string text, float seconds = 10)
        {
            // Unlike Fixture.WaitFor, which checks the current screen, this adds up the output of
            // 0.2 s waits, so a line printed once is still found later.
            var until = DateTime.Now.AddSeconds(seconds);
            var output = "";
            while (!output.Contains(text) && DateTime.Now < until)
            {
                output += Fixture.Run("wait 0.2");
            }
            Assert.Contains(text, output);
            return output;
        }

        static void OpenLogin(RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
        {
            Fixture.StartService();
            Fixture.Open(Static_FixedVariable.SceneName_Login, platform);
            Fixture.WaitFor("Running Version");
        }

        [Fact]
        public void PlayAndTheUpdateDialogsCloseShowPleaseWaitAndOpenTheTerms()
        {
            Fixture.Open(Static_FixedVariable.SceneName_Home);
            var popup = Commands.Find("Canvas/Popup", false).GetComponent<popupScript>();
            // Play leaves "Please wait..." on the popup as it moves to the terms.
            Assert.Contains("[scene] sceneTermsConditions", Fixture.Run("click BtnPlay"));
            Assert.Equal("Please wait...", popup.txtMessage.text);

            Fixture.Open(Static_FixedVariable.SceneName_Home);
            // Closing an update message on the home page must still continue to the terms.
            Box.ShowError(Static_FixedVariable.Message_NewVersion, "18", ErrorSeverity.Success, "Update", ErrorCategory.Update, true);
            Assert.Contains("[scene] sceneTermsConditions", Fixture.Run("click ErrorBox/Panel/BtnClose"));
        }

        [Fact]
        public void AgreeOpensTheLogin()
        {
            Fixture.Open(Static_FixedVariable.SceneTerms_Condition);
            Assert.Contains("[scene] sceneLogin", Fixture.Run("click BtnAgree"));
        }

        [Fact]
        public void VersionCheckFillsTheLabelAndSharedSettingsLoad()
        {
            // Cleared so the loop below sees the load made by this login scene.
            Static_RuntimeVariable.CommonSettings = null;
            OpenLogin();
            Fixture.WaitFor("\"Server Version: 17\\nRunning Version: 17\"");
            // At most 25 polls of 0.2 s, about 5 s.
            for (int i = 0; i < 25 && Static_RuntimeVariable.CommonSettings == null; i++)
            {
                Fixture.Run("wait 0.2");
            }
            // Must match the 30 s interval Fixture passes to the service.
            Assert.Equal(Fixture.DrawInterval.ToString(), Static_RuntimeVariable.CommonSettings.Single(x => x.SettKey == "DrawIntervalSeconds").SettValue);
            Assert.False(BoxShown);
        }

        [Fact]
        public void NewerServerVersionAsksToUpdateClosableUnlessForced()
        {
            try
            {
                // The first pass is an optional update and the second a forced one. Only the
                // optional one offers a close button.
                foreach (var forced in new[] { false, true })
                {
                    Fixture.StopService();
                    Fixture.StartService(latestVersion: 18, forceUpdate: forced);
                    OpenLogin();
                    var screen = Fixture.WaitFor("New version available. : 18");
                    // "\\n" matches a literal backslash-n, as the screen output prints the label's
                    // line break.
                    Assert.Contains("Server Version: 18\\nRunning Version: 17", screen);
                    Assert.Equal(!forced, screen.Contains("BtnClose"));
                }
                // Forced: the service refuses to record the old version, so the login stops there.
                Fixture.Run("type TextEmail 1000000001", "type TextPassword pass1234", "click BtnLogin");
                Fixture.WaitFor("Please update to version 18");
                // No retailer code means the login did not go through.
                Assert.Null(Static_RuntimeVariable.Retailer_Data.Code);
                Assert.Contains("[scene] sceneUpdater", Fixture.Run("click BtnAction"));
            }
            finally
            {
                // Restores a service with the default version 17 and no forced update.
                Fixture.StopService();
                Fixture.StartService();
            }
        }

        [Fact]
        public void ServiceDownOffersQuitAndInputStaysLocked()
        {
            // Stopped before the login scene opens, so its version check fails.
            Fixture.StopService();
            try
            {
                Fixture.Open(Static_FixedVariable.SceneName_Login);
                var screen = Fixture.WaitFor("Could Not Connect To Server");
                Assert.Contains("BtnAction/Text [text] \"Quit\"", screen);
                // The version label never fills without an answer.
                Assert.DoesNotContain("Running Version", screen);
                // Locked: the button and the contact form answer only "Please wait...", Enter and Tab do nothing.
                Assert.DoesNotContain("[scene]", Fixture.Run("type TextEmail 1000000001", "type TextPassword pass1234", "key Tab", "key Return", "wait 0.5"));
                Assert.DoesNotContain("(focused)", Fixture.Run("show"));
                Assert.Contains("Please wait...", Fixture.Run("click BtnLogin", "wait 0.5", "show Popup/TxtMessage"));
                Assert.Contains("Please wait...", Fixture.Run("click BtnContact", "click BtnSubmit", "show Popup/TxtMessage"));
                Assert.Contains("[quit]", Fixture.Run("click BtnAction"));
            }
            finally
            {
                Fixture.StartService();
            }
        }

        [Fact]
        public void EmptyFieldsAndAWrongPasswordAreRefused()
        {
            OpenLogin();
            // With both fields empty, the login ID is asked for first.
            Assert.Contains(Static_FixedVariable.Message_EnterLoginID, Fixture.Run("click BtnLogin", "show Popup/TxtMessage"));
            Fixture.Run("type TextEmail 1000000001");
            Assert.Contains(Static_FixedVariable.Message_EnterPassword, Fixture.Run("click BtnLogin", "show Popup/TxtMessage"));
            // A code set beforehand, so the null check below proves the failed login cleared it.
            Static_RuntimeVariable.Retailer_Data = new RetailerLogin_Response { Code = "1000000002" };
            Fixture.Run("type TextPassword wrong", "click BtnLogin");
            Fixture.WaitFor("Invalid login ID or password");
            Assert.Null(Static_RuntimeVariable.Retailer_Data.Code);
        }

        [Fact]
        public void RightLoginOpensTheLobbyAndOnWindowsTheSecurityPage()
        {
            foreach (var platform in new[] { RuntimePlatform.WindowsPlayer, RuntimePlatform.Android })
            {
                OpenLogin(platform);
                Fixture.Run("type TextEmail 1000000001", "type TextPassword pass1234", "click BtnLogin");
                var output = Until("[scene] " + Static_FixedVariable.SceneName_GameSelection);
                // Only Windows must open the security page URL with an "?id=" query.
                Assert.Equal(platform == RuntimePlatform.WindowsPlayer, output.Contains("[url] " + Static_ServiceVariable.SecurityBaseURL + "?id="));
                Assert.Equal("1000000001", Static_RuntimeVariable.Retailer_Data.Code);
            }
        }

        [Fact]
        public void TabMovesBetweenFieldsEnterLogsInCloseKeyQuits()
        {
            OpenLogin();
            // Tab cycles from login ID to password and back.
            Assert.Contains("TextEmail [input] \"\" (focused)", Fixture.Run("key Tab", "show"));
            Assert.Contains("TextPassword [input] \"\" (focused)", Fixture.Run("key Tab", "show"));
            Assert.Contains("TextEmail [input] \"\" (focused)", Fixture.Run("key Tab", "show"));
            // Return logs in just as the button does.
            Fixture.Run("type TextEmail 1000000001", "type TextPassword pass1234", "key Return");
            Until("[scene] sceneGameSelection");

            Fixture.Open(Static_FixedVariable.SceneName_Login);
            Assert.Contains("[quit]", Fixture.Run("key Escape"));
        }

        [Fact]
        public void ContactWindowRefusesEachEmptyFieldInFormOrder()
        {
            OpenLogin();
            Fixture.Run("click BtnContact");
            foreach (var (field, message) in new[]
            {
                ("FirstName", Static_FixedVariable.Error_Code_Contact_RequiredFName), ("MobileNo", Static_FixedVariable.Error_Code_Contact_RequiredPhone),
                ("Email", Static_FixedVariable.Error_Code_Contact_RequiredEmail), ("Details", Static_FixedVariable.Error_Code_Contact_RequiredDetails),
            })
            {
                // Each pass submits and expects the message for the first empty field, then fills
                // that field with "x", so the list must follow the form's check order.
                Assert.Contains(message, Fixture.Run("click BtnSubmit", "show Popup/TxtMessage"));
                Fixture.Run("type Contact/" + field + " x");
            }
            // With all four fields filled, the submit message shows.
            Assert.Contains(Static_FixedVariable.Error_Code_Contact_Submit, Fixture.Run("click BtnSubmit", "show Popup/TxtMessage"));
            Fixture.Run("click Contact/BtnClose");
            Assert.False(Commands.Find("Contact", false).activeSelf);
        }

        [Fact]
        public void ErrorBoxButtonQuitsUpdatesOrClosesByCategory()
        {
            Fixture.StartService();
            // Each category is checked on a new player in each of the three scenes.
            foreach (var scene in new[] { Static_FixedVariable.SceneName_Home, Static_FixedVariable.SceneTerms_Condition, "sceneLogin" })
            {
                foreach (ErrorCategory category in Enum.GetValues(typeof(ErrorCategory)))
                {
                    Fixture.Open(scene);
                    Box.ShowError("t", "m", ErrorSeverity.Danger, "Go", category);
                    var output = Fixture.Run("click BtnAction");
                    // Ethernet, Server, Danger and Bug quit. Update opens the updater except on
                    // the terms scene. Any other case must close the box.
                    bool quits = category is ErrorCategory.Ethernet or ErrorCategory.Server or ErrorCategory.Danger or ErrorCategory.Bug;
                    bool updates = category == ErrorCategory.Update && scene != Static_FixedVariable.SceneTerms_Condition;
                    Assert.True(quits == output.Contains("[quit]"), scene + " " + category);
                    Assert.True(updates == output.Contains("[scene] sceneUpdater"), scene + " " + category);
                    Assert.True(quits || updates || !BoxShown, scene + " " + category);
                }
            }
        }
    }
}
