/*
 * Login exchange for a retailer. The request sends credentials along with device and location
 * details. The response returns the account profile, balances, an auth token and per-retailer
 * behaviour flags.
 */
using System;

namespace Models
{
    /// <summary>
    /// PlatformID is a single byte, while the other identifying details are strings.
    /// </summary>
    public class RetailerLogin_Request : RequestBase
    {
        public string Code { get; set; }
        public string Password { get; set; }
        public string DeviceID { get; set; }
        public string IPAddr { get; set; }
        public string SystemID { get; set; }
        public byte PlatformID { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string ISP { get; set; }
        public string Region { get; set; }
    }
    /// <summary>
    /// Balance and MaxBalance are decimal. The print, claim, jackpot, show-all-draw and auto-bet
    /// flags are independent booleans per retailer.
    /// </summary>
    public class RetailerLogin_Response : ResponseBase
    {
        public string Code { get; set; }
        public Int16 StockistID { get; set; }
        public string Pass { get; set; }
        public string UserName { get; set; }
        public string SystemID { get; set; }
        public DateTime DnT { get; set; }
        public bool IsActive { get; set; }
        public decimal MaxBalance { get; set; }
        public decimal Balance { get; set; }
        public bool IsPrintTicket { get; set; }
        public bool IsPrintCancel { get; set; }
        public bool IsPrintClaim { get; set; }
        public bool AutoClaim { get; set; }
        public bool ShowJackpot { get; set; }
        /// <summary>
        /// A string like RequestBase.AuthToken, so it can be copied directly into later requests.
        /// </summary>
        public string AuthToken { get; set; }
        public bool ShowAllDraw { get; set; }
        public bool AutoBet { get; set; }

    }
    
}
