/*
 * Holds shared settings, user-facing text and small lookup helpers for the client; everything is
 * static and needs no instance. Static_BrandVariable holds branding and file names that can be
 * reassigned at runtime. Static_FixedVariable holds scene names, message text and key names;
 * SceneNameByGameTypeID turns a game-type number into one of those scene names. Some scene names
 * are worked out from the platform each time they are read, so one build serves Android and
 * desktop. Static_Function holds colour and name lookups for result strings, and ChipCounter,
 * which splits a point amount into chip denominations from the list its static constructor builds.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using System.Linq;

namespace Static {
    /// <summary>
    /// Every member has a public setter, so these defaults hold only until other code assigns a new
    /// value.
    /// </summary>
    public static class Static_BrandVariable {
        public static string BrandName { get; set; } = "EVLAVO CLIENT";
        public static string ApkName { get; set; } = "pcmclient.apk";
        public static string InstallerName { get; set; } = "pcmclient.msi";
        public static string UpdaterName { get; set; } = "updater.exe";
        public static string PrintLogoLocation { get; set; } = "";
    }

    /// <summary>
    /// Members declared with "{ get; } =" are fixed once when the type initializes, while members
    /// with a get body, such as the platform-dependent scene names, run their body again on every
    /// read.
    /// </summary>
    public static class Static_FixedVariable {
        /// <summary>
        /// Has no initializer, so it reads 0 until something assigns it.
        /// </summary>
        public static int AppVersionIDServer { get; set; }

        public static int AppVersionID { get; set; } = 17;//app version

        public static bool AppVersionForceRequired { get; set; } = false;//determine new version availability

        public static string SceneName_Home { get; } = "sceneStartPage";
        /// <summary>
        /// Android gets the mobile login scene; every other platform, the Unity editor included,
        /// gets the desktop one, because Application.platform reports the editor rather than the
        /// build target.
        /// </summary>
        public static string SceneName_Login { get { return Application.platform == RuntimePlatform.Android ? "sceneLoginmobile" : "sceneLogin"; } }
        public static string SceneName_Registration { get; } = "sceneGameRegistration";
        public static string SceneName_GameSelection { get { return Application.platform == RuntimePlatform.Android ? "sceneGameSelectionMobile" : "sceneGameSelection"; } }
        public static string SceneTerms_Condition { get; } = "sceneTermsConditions";

        /// <summary>
        /// The int is cast straight to GameType with no range check, so a number with no matching
        /// case, even one outside the enum, falls to default and yields an empty string rather than
        /// an exception. Because the platform-dependent properties are read here, Spin_to_Win gives
        /// "sceneGameFunTargetMobile" on Android and "sceneGameFunTarget" elsewhere.
        /// </summary>
        public static string SceneNameByGameTypeID(int GameTypeID) {
            switch ((GameType)GameTypeID) {
                case GameType.Spin_to_Win:
                    return SceneName_GM_9;
                case GameType.Andar_Bahar:
                    return SceneName_GM_DC;
                case GameType.Triple_Chance:
                    return SceneName_GM_TCA;
                case GameType.Amerikan_Roulette:
                    return SceneName_GM_AR;
                case GameType.European_Roulette:
                    return SceneName_GM_ER;
                case GameType.Mini_Roulette:
                    return SceneName_GM_MR;
                case GameType.Card_Joker:
                    return SceneName_GM_12;
                case GameType.Card_16:
                    return SceneName_GM_16;
                case GameType.Card_24:
                    return SceneName_GM_24;
                case GameType.Card_12Twist:
                    return SceneName_GM_12Twist;
                case GameType.DoubleTwist:
                    return SceneName_GM_DCT;
                // TripleTwist goes through SceneName_GM_TCT; SceneName_GM_TCTwist holds the same
                // scene name but this switch does not use it.
                case GameType.TripleTwist:
                    return SceneName_GM_TCT;
                case GameType.Card52:
                    return SceneName_GM_52;
                case GameType.Card16Twist:
                    return SceneName_GM_16T;
                case GameType.Spin2WinTwist:
                    return SceneName_GM_9T;
                case GameType.LC10:
                    return SceneName_GM_LC10;
                case GameType.LC12:
                    return SceneName_GM_LC12;
                case GameType.LCHorse:
                    return SceneName_GM_LCHR;
                case GameType.Card120:
                    return SceneName_GM_120;
                case GameType.FunAB:
                    return SceneName_GM_FUNAB;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Like the other bodied getters, this checks the platform on each read and returns the
        /// name with the "Mobile" suffix only on Android.
        /// </summary>
        public static string SceneName_GM_9 { get { return Application.platform == RuntimePlatform.Android ? "sceneGameFunTargetMobile" : "sceneGameFunTarget"; } }
        public static string SceneName_GM_9T { get; } = "sceneGameNumb9Twist";
        public static string SceneName_GM_DC { get; } = "sceneGameDC";
        public static string SceneName_GM_TCA { get { return Application.platform == RuntimePlatform.Android ? "sceneGameNumbTCMobile" : "sceneGameNumbTC"; } }
        public static string SceneName_GM_TCTwist { get; } = "sceneGameNumbTCTwist";
        public static string SceneName_GM_AR { get { return Application.platform == RuntimePlatform.Android ? "sceneGameRltARmobile" : "sceneGameRltAR"; } }
        public static string SceneName_GM_12 { get; } = "sceneGameCard12";
        public static string SceneName_GM_16 { get; } = "sceneGameCard16";
        public static string SceneName_GM_16T { get; } = "sceneGameCard16T";
        public static string SceneName_GM_52 { get; } = "sceneGameCard52";
        public static string SceneName_GM_12Twist { get; } = "sceneGameCard12Twist";
        public static string SceneName_GM_24 { get; } = "sceneGameCard24";
        public static string SceneName_GM_DCT { get; } = "sceneGameDCTwist";
        public static string SceneName_GM_TCT { get; } = "sceneGameNumbTCTwist";
        public static string SceneName_GM_ER { get; } = "sceneGameRltER";
        public static string SceneName_GM_MR { get; } = "sceneGameRltMR";
        public static string SceneName_GM_120 { get; } = "sceneGameCard120";
        public static string SceneName_GM_LC10 { get; } = "sceneGameLC10";
        public static string SceneName_GM_LC12 { get; } = "sceneGameLC12";
        public static string SceneName_GM_LCHR { get; } = "sceneGameHorseRace";
        public static string SceneName_GM_FUNAB { get { return Application.platform == RuntimePlatform.Android ? "sceneGameFunAndarBaharMobile" : "sceneGameFunAndarBahar"; } }

        /// <summary>
        /// The Error_Code_ members hold display text, not numeric codes, so they can be shown to
        /// the user directly.
        /// </summary>
        public static string Error_Code_NetworkIssue { get; } = "Could Not Connect To Server";
        public static string Error_Code_LoginProblem { get; } = "Login not succedded.";
        public static string Error_Code_InvalidCredential { get; } = "Invalid login credential.";
        public static string Error_Code_ServerDisconnected { get; } = "Unable to connect to server.";
        public static string Error_Code_ServerError { get; } = "Server not responding.";
        public static string Error_Code_UnableToGetDrawDetails { get; } = "Unable to collect draw details.";
        public static string Error_Code_InternalSystemError { get; } = "Internal system error.";
        public static string Error_Code_System_Bug { get; } = "An unknown error has occurred. Please contact Administrator.";
        public static string Error_Code_RequiredInput { get; } = "Required field.";
        public static string Error_Code_UpdaterMissing { get; } = "Update system missing.";

        public static string SceneName_ErrorDialog { get; } = "sceneErrorDialog";
        public static string SceneName_TicketDetails { get; } = "sceneTicketDetails";
        public static string SceneName_Settings { get; } = "sceneSettings";
        public static string SceneName_LogReport { get; } = "sceneLogData";
        public static string SceneName_Updater { get; } = "sceneUpdater";
        public static string SceneName_ChangePassword { get; } = "scenePassword";
        public static string SceneName_Message { get; } = "sceneMessage";
        public static string SceneName_MigrationWindow { get; } = "SceneMigrationWindow";

        public static string Message_NewVersion { get; } = "New version available.";
        public static string Message_BetTimeOver { get; } = "Bet Time Over.";
        public static string Message_TicketPostSucceded { get; } = "Your Bet Has Been Accepted.";

        public static string Message_TicketPostError { get; } = "Unable to post bet details.";
        /// <summary>
        /// Message_MinimumBet holds identical text, so changing the minimum-bet wording means
        /// editing both members.
        /// </summary>
        public static string Message_PlaceYourBetPlz { get; } = "YOUR MINIMUM BET IS=20";

        /// <summary>
        /// Same text as Message_BetTimeOver; they are separate members, so one can change without
        /// the other.
        /// </summary>
        public static string Message_NoMoreBet { get; } = "Bet Time Over.";
        public static string Message_LastChance { get; } = "Last chance.";

        public static string Message_BoardCleared { get; } = "Board Cleared.";
        public static string Message_BoardMultiplied { get; } = "Board Multiplied.";
        public static string Message_BoardRepeated { get; } = "Board Repeated.";
        public static string Message_PleaseWait { get; } = "Please wait...";
        public static string Message_Saved { get; } = "Successfully saved.";
        public static string Message_LimitExceeded { get; } = "Max Limit exceeded.";
        public static string Message_ClaimSuccedded { get; } = "Claim Succedded.";
        public static string Message_ClaimNotFound { get; } = "No claim found.";
        public static string Message_TicketClaimError { get; } = "Claim not succedded.";
        public static string Message_CancelSuccedded { get; } = "Successfuly cancelled.";
        public static string Message_CancelNotAllowed { get; } = "Cancellation not allowed.";
        public static string Message_TicketCancelError { get; } = "Error on ticket cancellation.";
        public static string Message_TicketDetailsError { get; } = "Unable to collect ticket details.";
        public static string Message_TicketDataLoad { get; } = "Unable to fetch ticket list.";
        public static string Message_PasswordBlank { get; } = "Password cannot be blank.";
        public static string Message_PasswordNotMatch { get; } = "Password not matched.";
        public static string Message_PasswordMinRequire { get; } = "Minimum 5 character required.";
        public static string Message_UnableToCollectReport { get; } = "Unable to show retailer report.";
        public static string Message_UpdateToContinue { get; } = " Please update the game to continue.";
        public static string Message_DownloadCompleted { get; } = "Download completed. Installing application.";

        public static string Message_WinMessage { get; } = "Congratulations!! You Win!!";
        public static string Message_TakeMessage { get; } = "Please Take the winning Points";
        public static string Message_WheelSpinMessage { get; } = "FOR AMUSEMENT ONLY NO CASH VALUE";
        public static string Message_GameEndMessage { get; } = "Game Over";

        /// <summary>
        /// Each getter returns a fixed key name. Changing a string means every lookup through that
        /// member uses the new name from then on, and values saved under the old name are no longer
        /// reached through it.
        /// </summary>
        public static string Key_UserName { get { return "UsernameSecured"; } }
        public static string Key_Password { get { return "PasswordSecured"; } }
        public static string Key_SystemID { get { return "Key_SystemID"; } }
        public static string key_PrinterAddress { get { return "PrinterAddress"; } }
        public static string key_PrinterName { get { return "PrinterName"; } }
        public static string key_FavList { get { return "favGameList"; } }
        public static string key_TicketViewPrefab { get { return "TicketViewPrefab"; } }


        public static string Message_PointLogLoad { get; } = "Unable to fetch point log data.";
        public static string Message_PrinterNotSelected { get; } = "Printer not selected.";
        public static string Message_BluetoothNotReady { get; } = "Bluetooth not read.";
        public static string Message_LimitLow { get; } = "Your Bet is Less than Minimum Bet";
        public static string Message_LowBalance { get; } = "Retailer limit point low.";
        public static string Message_InputBarcode { get; } = "Enter barcode.";
        public static string Message_Removed { get; } = "Successfully removed.";
        public static string Message_BetInProgress { get; } = "Previous bet not completed yet.";
        public static string Message_BalanceUpdated { get; } = "Retailer balance changed.";
        public static string Error_Code_Contact_RequiredFName { get; } = "Please provide full name.";
        public static string Error_Code_Contact_RequiredPhone { get; } = "Please provide 10 digit mobile number.";
        public static string Error_Code_Contact_RequiredEmail { get; } = "Please provide valid email ID.";
        public static string Error_Code_Contact_RequiredDetails { get; } = "Please provide details.";
        public static string Error_Code_Contact_Submit { get; } = "Mail is not sent please try again later.";
        public static string Message_MinimumBet { get; } = "YOUR MINIMUM BET IS=20";
        public static string Message_EnterLoginID { get; } = "Please Enter Ten Digit LoginID";
        public static string Message_EnterPassword { get; } = "Please Enter Correct Password";
        public static string Message_LastItemCleared { get; } = "Cleared.";
    }

    public static class Static_Function {
        public enum MathAction { Add, Substract, Fixed }

        /// <summary>
        /// Extension method: null or empty input comes back unchanged. Otherwise it keeps the first
        /// maxLength characters, so "abcdef" with 3 gives "abc" and a string shorter than maxLength
        /// comes back whole. A negative maxLength makes Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string TruncateLongString(this string str, int maxLength = 100) {
            if (string.IsNullOrEmpty(str)) return str;
            return str.Substring(0, Math.Min(str.Length, maxLength));
        }

        /// <summary>
        /// Maps a roulette result string to its display colour. Results match as exact strings, so
        /// " 1" or "01" are not found in either list and fall to the black or white fallback.
        /// </summary>
        public static Color RouletteColorByResult(string result, bool IsMini = false, bool ReverBlack = false) {
            string[] RouletteRed = { "1", "3", "5", "7", "9", "12", "14", "16", "18", "19", "21", "23", "25", "27", "30", "32", "34", "36" };
            string[] RouletteGreen = { "0", "00" };

            // Green is tested before red, so "0" and "00" are green whatever the flags. Every
            // other value, null included, becomes white when ReverBlack is set and black
            // otherwise.
            Color SelectedColor =
                RouletteGreen.Contains(result) ? Color.green :
                RouletteRed.Contains(result) ? Color.red :
                ReverBlack ? Color.white : Color.black;

            // In mini mode "11" is not in the red list but is forced red, and "12" is in the red
            // list but is forced black.
            if (IsMini && result == "11")
                SelectedColor = Color.red;

            if (IsMini && result == "12")
                SelectedColor = Color.black;

            // This must stay after the "12" override so that it wins. With IsMini and ReverBlack
            // set, "12" goes red from the list, then black, then white.
            if (IsMini && result == "12" && ReverBlack)
                SelectedColor = Color.white;

            return SelectedColor;
        }

        /// <summary>
        /// LC12 results "1", "2", "5", "6", "9" and "10" are red; any other string, unknown values
        /// included, is black.
        /// </summary>
        public static Color LC12ColorByResult(string result) {
            string[] LC12Red = { "1", "2", "5", "6", "9", "10" };

            return LC12Red.Contains(result) ? Color.red : Color.black;
        }

        /// <summary>
        /// Odd horse results from "1" to "11" are red; everything else, including "12" and unknown
        /// strings, is black.
        /// </summary>
        public static Color LCHorseColorByResult(string result) {
            string[] LCHorseRed = { "1", "3", "5", "7", "9", "11" };

            return LCHorseRed.Contains(result) ? Color.red : Color.black;
        }

        /// <summary>
        /// Exact string match on "1" to "12"; any other input, such as "13" or "01", gives an empty
        /// string.
        /// </summary>
        public static string GetHorseNameByResult(string result) {
            switch (result) {
                case "1":
                    return "CHETAK";
                case "2":
                    return "LUCKY";
                case "3":
                    return "BAAZIGAR";
                case "4":
                    return "JEET";
                case "5":
                    return "TIGER";
                case "6":
                    return "ROCKY";
                case "7":
                    return "TOOFAN";
                case "8":
                    return "RANGEELA";
                case "9":
                    return "ARJUN";
                case "10":
                    return "ROYAL";
                case "11":
                    return "TARZAN";
                case "12":
                    return "STAR";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A public static list, so any caller can replace or change it. ChipCounter reads the
        /// first eight entries by index and expects them in descending order, as the static
        /// constructor sets them.
        /// </summary>
        public static List<int> notes;
        /// <summary>
        /// Runs once, before the first use of any Static_Function member, so notes is filled before
        /// ChipCounter can index it.
        /// </summary>
        static Static_Function() {

            List<int> setNotes = new List<int>();
            setNotes.Add(10000);
            setNotes.Add(5000);
            setNotes.Add(1000);
            setNotes.Add(500);
            setNotes.Add(100);
            setNotes.Add(50);
            setNotes.Add(25);
            setNotes.Add(10);
            notes = setNotes;



        }

        /// <summary>
        /// Greedy split from the largest denomination down, with counts keyed by denomination. A
        /// note is skipped when taking exactly one of it would leave 5 or 15, because the 10s
        /// cannot make up either amount. For example, 30 skips 25 (leaves 5) and gives {10:3}, and
        /// 75 gives {50:1, 25:1}. Only one note is tested, so 65 skips 50, takes two 25s and then
        /// finds 15 left with 10. It returns {25:2}, and the 15 is not counted.
        /// </summary>
        public static Dictionary<int, int> ChipCounter(int chipPoint) {
            int[] requiredNotesCount = new int[8];
            Dictionary<int, int> returnNotes = new Dictionary<int, int>();

            for (int i = 0; i < 8; i++) {
                if (chipPoint >= notes[i]) {
                    // Taking one note would leave 5, for example 55 minus 50. That leftover can't
                    // be paid in 10s, so this denomination is passed over.
                    if (chipPoint - notes[i] != 5)
                    {
                        if (chipPoint - notes[i] != 15)
                        {
                            // Takes as many of this denomination as fit. The remainder goes to the
                            // smaller ones, so 1260 becomes one 1000, two 100s, one 50 and one 10.
                            requiredNotesCount[i] = chipPoint / notes[i];
                            chipPoint %= notes[i];
                        }
                    }
                }
            }

            // Only denominations that were used are added, largest first. An amount below 10, zero
            // or negative gives an empty dictionary, and any leftover under 10, such as the 7 in
            // 37, is left out.
            for (int j = 0; j < 8; j++) {
                if (requiredNotesCount[j] != 0) {
                    returnNotes.Add(notes[j], requiredNotesCount[j]);
                }
            }

            return returnNotes;
        }
    }
}
