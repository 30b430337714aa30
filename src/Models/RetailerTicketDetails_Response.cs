/*
 * Response listing the entries of one ticket: the item text, the points placed on it and a
 * play-type label.
 */
using System.Collections.Generic;

namespace Models
{
    public class RetailerTicketDetails_Response : ResponseBase
    {
        public List<RetailerTicketDetails> datalist { get; set; }
        public class RetailerTicketDetails
        {
            public string Item { get; set; }
            public double Point { get; set; }
            public string PlayType { get; set; }
        }
    }
}
