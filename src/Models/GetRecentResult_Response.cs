/*
 * Response listing past results, each with a result string, its draw time and a multiplier kept as
 * text.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class GetRecentResult_Response : ResponseBase
    {
        public List<RecentResultList> datalist { get; set; }
        public class RecentResultList
        {
            public string Result { get; set; }
            public DateTime DrawTime { get; set; }
            public string Multiply { get; set; }
        }
    }
}
