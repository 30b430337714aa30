/*
 * Fixed service settings: the access code and certificate key strings, request timeouts, the JSON
 * header pair, and endpoint addresses built by joining a base address with an API path. Every
 * member is a getter-only property set once when the class is first used, so none can change at
 * run time. Endpoints containing {0}, {1} and similar markers are composite format strings that
 * callers must fill, for example with string.Format, before sending; the others are used as they
 * are.
 */
using System;

namespace Static
{
    public static class Static_ServiceVariable
    {
        /// <summary>
        /// Copied into the shared Common_Request when Static_RuntimeVariable initializes; PingTest
        /// also takes the access code as a query value.
        /// </summary>
        public static string AccessCode { get; } = "YOUR_ACCESS_CODE";

        public static string CetfiticatePublicKey { get; } = "3082010A0282010100D9C2A964D2ED24DAC3CF3AFDFCAC24EC680AB3D0EC96FC8D9CA01B11577D31348C908F09C95E5F02DC1A7BC43AEC9A0E173651A4AAA8A3CF41B90CE7AA83D03C893B03882CB4F84C354FDE67B927F38AC38C5F995B12DC6F3ECC9D4A30F825CDE07D70B669923B32314595E08BB357653070B8404790C377120A0A97F13559479B95FEE3FEA03664D539593118C66C3D831E0569065A32549F26FE2301D48E969E448893D3B01EDA3EBE0127BF3FEB1A8C1EE8AE082986F0B8BB805DAC9CC5522F447A65D985D7DFEE437D3CD58C86B025BD25FB2BF35656CFFC12D3ED274C48EF8A2697759EA3EC464234E2338C4842BDF013A63AC1304E67A347169D622A810203010001";
        /// <summary>
        /// DrawDataRequestTimeout is three times this value, 60 against 20. Both are plain
        /// integers, so their unit depends on the code that applies them.
        /// </summary>
        public static int ServiceRequestTimeout { get; } = 20;
        public static int DrawDataRequestTimeout { get; } = 60;
        /// <summary>
        /// Header name and value meant to be set together on requests with a JSON body.
        /// </summary>
        public static string ServiceRequestContentHeader { get; } = "Content-Type";
        public static string ServiceRequestContentType { get; } = "application/json";

        /// <summary>
        /// Read from the GAME_SERVICE_URL environment variable once, at type initialization,
        /// falling back to the built-in address when the variable is unset; later changes to the
        /// variable have no effect. The value must end with a slash, because each endpoint appends
        /// its path directly. Static initializers run in textual order, so this must stay above
        /// every endpoint; moved below, it would still be null and each endpoint would hold only
        /// its relative path.
        /// </summary>
        private static string ServiceBaseURL { get; } = Environment.GetEnvironmentVariable("GAME_SERVICE_URL") ?? "https://api.gameservice.example/";
        /// <summary>
        /// Used here only by DownloadURL_APK; SecurityBaseURL below is public and is not joined
        /// with any path in this class.
        /// </summary>
        private static string DomainBaseURL { get; } = "https://www.portal.example/";

        public static string SecurityBaseURL { get; } = "https://security.portal.example/";

        public static string ServiceURL_RetailerLogin { get; } = ServiceBaseURL + "api/Client/RetailerLogin";
        public static string ServiceURL_AuthTokenHit { get; } = ServiceBaseURL + "api/Client/AuthTokenHit";
        public static string ServiceURL_TicketPost { get; } = ServiceBaseURL + "api/Client/TicketPost";
        public static string ServiceURL_GetResult { get; } = ServiceBaseURL + "api/Client/GetResult";
        /// <summary>
        /// The single placeholder fills LeaveFootprint; formatting with true gives a query ending
        /// in LeaveFootprint=True.
        /// </summary>
        public static string ServiceURL_GetGameDetails { get; } = ServiceBaseURL + "api/Client/GetGameDetailsNew?LeaveFootprint={0}";
        public static string ServiceURL_GetRecentResult { get; } = ServiceBaseURL + "api/Client/GetRecentResult";
        public static string ServiceURL_RetailerLogout { get; } = ServiceBaseURL + "api/Client/RetailerLogout";
        /// <summary>
        /// Both passwords travel in the JSON body as OldPass and NewPass, not in the query string,
        /// so they stay out of request logs.
        /// </summary>
        public static string ServiceURL_RetailerPasswordChange { get; } = ServiceBaseURL + "api/Client/RetailerPasswordChange";
        /// <summary>
        /// {0} fills Date and {1} fills UnclaimOnly; the caller decides how the date is written.
        /// </summary>
        public static string ServiceURL_RetailerTicketList { get; } = ServiceBaseURL + "api/Client/RetailerTicketList?Date={0}&UnclaimOnly={1}";
        public static string ServiceURL_RetailerTicketDetails { get; } = ServiceBaseURL + "api/Client/RetailerTicketDetails?TicketID={0}";
        public static string ServiceURL_RetailerSaleReport { get; } = ServiceBaseURL + "api/Client/RetailerSaleReport?FromDate={0}&ToDate={1}";
        public static string ServiceURL_PingTest { get; } = ServiceBaseURL + "api/Client/PingTest?AccessCode={0}";
        public static string ServiceURL_GameVersionID { get; } = ServiceBaseURL + "api/Client/GameVersionID";
        /// <summary>
        /// Five placeholders in order: print ticket, print cancel, print claim, auto claim and auto
        /// bet, matching the flags in RetailerLogin_Response.
        /// </summary>
        public static string ServiceURL_RetailerSettUpdate { get; } = ServiceBaseURL + "api/Client/RetailerSettUpdate?IsPrintTicket={0}&PrintCancel={1}&PrintClaim={2}&AutoClaim={3}&AutoBet={4}";
        /// <summary>
        /// Takes a ticket ID and an auto-claim flag; TicketClaimAll below takes no query values.
        /// </summary>
        public static string ServiceURL_TicketClaim { get; } = ServiceBaseURL + "api/Client/TicketClaim?TicketID={0}&AutoClaim={1}";
        public static string ServiceURL_TicketClaimAll { get; } = ServiceBaseURL + "api/Client/TicketClaimAll";
        public static string ServiceURL_TicketCancel { get; } = ServiceBaseURL + "api/Client/TicketCancel?TicketID={0}";
        public static string ServiceURL_ResultList { get; } = ServiceBaseURL + "api/Client/ResultList?ResultDate={0}";
        public static string ServiceURL_RetailerVersionIDUpdate { get; } = ServiceBaseURL + "api/Client/RetailerVersionIDUpdate?VersionID={0}";
        public static string ServiceURL_RetailerMessageList { get; } = ServiceBaseURL + "api/Client/RetailerMessageList";
        public static string ServiceURL_RetailerMessageCount { get; } = ServiceBaseURL + "api/Client/RetailerMessageCount";
        public static string ServiceURL_RetailerGameList { get; } = ServiceBaseURL + "api/Client/RetailerGameList";
        public static string ServiceURL_DrawTimeList { get; } = ServiceBaseURL + "api/Client/DrawTimeList";
        public static string ServiceURL_TicketPostAdvance { get; } = ServiceBaseURL + "api/Client/TicketPostAdvance";
        /// <summary>
        /// VersionID is the only placeholder, as in RetailerVersionIDUpdate above.
        /// </summary>
        public static string ServiceURL_UpdateCheck { get; } = ServiceBaseURL + "api/Client/UpdateCheck?VersionID={0}";
        public static string DownloadURL_APK { get; } = DomainBaseURL + "download/";
        public static string ServiceURL_PointLogList { get; } = ServiceBaseURL + "api/Client/PointLogList?Date={0}";
        public static string ServiceURL_SettKeyValList { get; } = ServiceBaseURL + "api/Client/SettKeyValList";
        public static string ServiceURL_TestPrintStatusUpdate { get; } = ServiceBaseURL + "api/Client/TestPrintStatusUpdate";

        /// <summary>
        /// Three placeholders: sender, receiver, points; the sender's password travels in the JSON
        /// body as TransferFromPass, as with the change-password call.
        /// </summary>
        public static string ServiceURL_PointTransferSend { get; } = ServiceBaseURL + "api/Client/PointTransferSend?TransferFrom={0}&TransferTo={1}&TransferPoint={2}";
        /// <summary>
        /// Takes a TransferID and an IsReceived flag; the two list endpoints below each take a
        /// UserID.
        /// </summary>
        public static string ServiceURL_PointTransferReceive { get; } = ServiceBaseURL + "api/Client/PointTransferReceive?TransferID={0}&IsReceived={1}";
        public static string ServiceURL_PointTransferListReceive { get; } = ServiceBaseURL + "api/Client/PointTransferListReceive?UserID={0}";
        public static string ServiceURL_PointTransferListSent { get; } = ServiceBaseURL + "api/Client/PointTransferListSent?UserID={0}";
    }
}
