/*
 * Response listing messages, each with its text, an unread flag, a timestamp and a broadcast flag.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class RetailerMessage_Response : ResponseBase
    {
        public List<RetailerMessage> datalist { get; set; }
        public class RetailerMessage
        {
            public string Message { get; set; }
            public bool IsUnread { get; set; }
            public DateTime DnT { get; set; }
            public bool ISBroadCast { get; set; }
        }
    }
}
