/*
 * Describes a game's current round: its name and type, the server's current time and the draw
 * time, pending win data, and the previous result with a history list. Board entries reuse the
 * ticket-detail shape from TicketPost_Request.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class GetGameDetails_Response: ResponseBase
    {
        public int GameTypeID { get; set; }
        public Int16 TimeSpan { get; set; }
        public string GameName { get; set; }
        public DateTime CurrentTime { get; set; }
        public DateTime DrawTime { get; set; }
        public int GameID { get; set; }
        public int TakePendingID { get; set; }
        public decimal PendingWinAmt { get; set; }
        public string PrevResult { get; set; }
        public List<GetRecentResult_Response.RecentResultList> OldResultList { get; set; }
        public List<TicketPost_Request.TicketDetails> BoardData { get; set; }

        
    }
}
