/*
 * Request and response for posting a ticket. The request names the game, the retailer and the
 * chosen entries with their points, and may list several game and draw-time pairs. The response
 * returns the ticket ID or IDs, the new balance and the server times.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class TicketPost_Request : RequestBase
    {
        public int GameID { get; set; }
        public List<GameIDList> GameIDLists { get; set; }
        public int RetailerID { get; set; }
        public int GameTypeID { get; set; }
        /// <summary>
        /// TotalAmount is a double, while each entry's Point is a decimal.
        /// </summary>
        public double TotalAmount { get; set; }
        public bool AutoClaim { get; set; }
        public List<TicketDetails> Details { get; set; }
        /// <summary>
        /// The same entry type backs GetGameDetails_Response.BoardData and
        /// Static_RuntimeVariable.RepeatCardData.
        /// </summary>
        public class TicketDetails
        {
            public string Item { get; set; }
            public decimal Point { get; set; }
            public int ChanceID { get; set; }
        }
        /// <summary>
        /// Pairs a game ID with its draw time for posts that cover several draws.
        /// </summary>
        public class GameIDList
        {
            public int ID { get; set; }
            public DateTime DrawTime { get; set; }
        }
    }
    public class TicketPost_Response : ResponseBase
    {
        public int TicketID { get; set; }
        public decimal Balance { get; set; }
        public DateTime CurrentTime { get; set; }
        public DateTime TicketTime { get; set; }
        public int GameID { get; set; }
        public List<GameIDList> GameIDLists { get; set; }
        public List<int> TicketIDList { get; set; }
        /// <summary>
        /// A separate nested type with only an integer ID, distinct from
        /// TicketPost_Request.GameIDList despite the shared name, so the two don't convert into
        /// each other.
        /// </summary>
        public class GameIDList
        {
            public int IntegerID { get; set; }
        }
    }
}
