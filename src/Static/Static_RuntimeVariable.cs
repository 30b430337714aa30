/*
 * Shared, process-wide state held in static members. It covers the selected game and chip, the
 * latest login, result, ticket and draw responses, and one reusable request object. It also holds
 * the repeat and advance-draw lists, common settings, and UI flags such as the input lock that
 * button scripts check before reacting. Any code can read or replace these values, so each holds
 * whatever was last assigned.
 */
using Assets.scripts;
using Assets.scripts.Common;
using Models;
using System.Collections.Generic;

namespace Static
{
    public static class Static_RuntimeVariable
    {
        public static GameType SelectedGameType { get; set; }
        public static int DefaultChip { get; set; } = 1;
        public static int AdvanceSelectedCount { get; set; } = 0;
        /// <summary>
        /// Static initializers run in textual order, so DefaultChip is already 1 here and
        /// SelectedChip starts at 1; placed above DefaultChip, it would start at 0.
        /// </summary>
        public static int SelectedChip { get; set; } = DefaultChip;
        public static bool EraseModeEnabled { get; set; } = false;
        public static RetailerLogin_Response Retailer_Data { get; set; }
        public static GetResult_Response Result_Data { get; set; }
        public static TicketPost_Response Ticket_Data { get; set; }
        public static GetGameDetails_Response Draw_Data { get; set; }
        public static bool LockUserInput { get; set; } = false;
        /// <summary>
        /// One shared request whose AccessCode is copied from Static_ServiceVariable when this
        /// class initializes; its other fields start at their defaults.
        /// </summary>
        public static Common_Request Common_Request { get; set; } = new Common_Request()
        {
            AccessCode = Static_ServiceVariable.AccessCode
        };
        public static List<TicketPost_Request.TicketDetails> RepeatCardData = new List<TicketPost_Request.TicketDetails>();
        public static List<DrawTimeList_Response.DrawTimeList> AdvanceDrawData = new List<DrawTimeList_Response.DrawTimeList>();

        public static List<Sett_CommonKeyVal_Response.Sett_CommonKeyVal> CommonSettings = new List<Sett_CommonKeyVal_Response.Sett_CommonKeyVal>();

        /// <summary>
        /// The clear methods swap in a new empty response rather than null, so code reading after a
        /// clear gets default field values, not a null reference.
        /// </summary>
        public static void Retailer_Data_clear()
        {
            Retailer_Data = new RetailerLogin_Response();
        }
        public static void Result_Data_clear()
        {
            Result_Data = new GetResult_Response();
        }
        public static void Ticket_Data_clear()
        {
            Ticket_Data = new TicketPost_Response();
        }

        public static int LobbyPageSelectedGameIndex { get; set; }

        public static int LastOpenedGame { get; set; }
        public static bool NetworkError = false;
        public static PlayCards LastPlacedItem { get; set; }
        public static bool SettingsFromLobby { get; set; } = false;
        public static bool ChangePassFromLobby { get; set; } = false;
        public static bool WheelZoomOn = false;
        public static bool LobbyFromLogin { get; set; } = false;
    }
}
