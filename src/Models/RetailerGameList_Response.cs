/*
 * Response listing games for a retailer, each with ID, name, an active flag and a byte sort order
 * from 0 to 255.
 */
using System.Collections.Generic;

namespace Models
{
    public class RetailerGameList_Response : ResponseBase
    {
        public List<RetailerGameList> datalist { get; set; }
        public class RetailerGameList
        {
            public int GameID { get; set; }
            public bool ActiveInGame { get; set; }
            public string GameName { get; set; }
            public byte SortOrder { get; set; }
        }
    }
}
