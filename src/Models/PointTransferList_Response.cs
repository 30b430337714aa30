/*
 * Response listing point transfers between users. Each record holds the sender and receiver IDs,
 * role IDs, codes and role names, the amount, a status, and a flag for transfers from the system.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class PointTransferList_Response : ResponseBase
    {
        public List<PointTransferList> datalist { get; set; }
        public class PointTransferList
        {
            public int ID { get; set; }
            public int TransferFrom_UserID { get; set; }
            public int TransferTo_UserID { get; set; }
            public decimal TransferPoint { get; set; }
            public DateTime SendTime { get; set; }
            public DateTime ReceivedTime { get; set; }
            /// <summary>
            /// StatusID is numeric and StatusName carries its text; SendTime and ReceivedTime are
            /// separate from the record timestamp DnT.
            /// </summary>
            public Int16 StatusID { get; set; }
            public DateTime DnT { get; set; }
            public Int16 FromRoleID { get; set; }
            public Int16 ToRoleID { get; set; }
            public bool FromSystem { get; set; }
            public string StatusName { get; set; }
            public string SenderCode { get; set; }
            public string ReceiverCode { get; set; }
            public string SenderRole { get; set; }
            public string ReceiverRole { get; set; }
        }
    }
}
