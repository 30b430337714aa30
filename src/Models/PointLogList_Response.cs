/*
 * Response listing a retailer's point ledger entries. Each entry ties a ticket and user code to a
 * game and records the balance before, the points added and removed, the balance after, a
 * timestamp and an adjustment-type label.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class PointLogList_Response : ResponseBase
    {
        public List<RetailerPointLogList> datalist { get; set; }
        public class RetailerPointLogList
        {
            public int TicketID { get; set; }
            public string UserCode { get; set; }
            public string GameName { get; set; }
            public decimal PrevBal { get; set; }
            public decimal AddPoint { get; set; }
            public decimal MinusPoint { get; set; }
            public decimal NewBal { get; set; }
            public DateTime DnT { get; set; }
            public string TicketAdjType { get; set; }
        }
    }
}
