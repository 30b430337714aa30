/*
 * Response listing tickets. Each holds the ticket and game IDs, the game name, sale, claim and win
 * points as decimal, the result and jackpot multiplier as text, and the ticket and draw times.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class RetailerTicketList_Response : ResponseBase
    {
        public List<RetailerTicketList> datalist { get; set; }
        public class RetailerTicketList
        {
            public int TicketID { get; set; }
            public int GameID { get; set; }
            public decimal SalePoint { get; set; }
            public decimal ClaimPoint { get; set; }
            public decimal WinPoint { get; set; }
            public string Result { get; set; }
            public string JackpotMultiply { get; set; }
            public DateTime TicketTime { get; set; }
            public DateTime DrawTime { get; set; }
            public string GameName { get; set; }
        }
    }
}
