/*
 * Response listing draw slots, each pairing game and game-type IDs with a draw time and a settable
 * selection flag.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class DrawTimeList_Response : ResponseBase
    {
        public List<DrawTimeList> Datalist { get; set; }
        public class DrawTimeList
        {
            public int GameID { get; set; }
            public int GameTypeID { get; set; }
            public DateTime DrawTime { get; set; }
            public bool IsSelected { get; set; }
        }
    }
}
