/*
 * Outcome of a ticket claim: the balance, claimed and cancelled flags, play and claim amounts, and
 * game, draw and ticket identity. The draw, cancel and claim times arrive as strings, not
 * DateTime.
 */
using System;

namespace Models
{
    public class TicketClaim_Response : ResponseBase
    {
        public Int16 RetailerID { get; set; }
        public decimal Balance { get; set; }
        public Boolean IsClaimed { get; set; }
        public int GameID { get; set; }
        public decimal PlayAmt { get; set; }
        public decimal ClaimAmt { get; set; }
        public string DrawTime { get; set; }
        public string DrawName { get; set; }
        public Boolean IsCancelled { get; set; }
        public string CancelTime { get; set; }
        public string ClaimTime { get; set; }
        public int TicketID { get; set; }
    }
}
