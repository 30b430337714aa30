/*
 * Response with one row per date for a sales report: sale, win, claim and ends points, Commi, NTP,
 * BONUS and ClaimCommi. All are double, unlike the decimal point fields in the other models.
 */
using System;
using System.Collections.Generic;

namespace Models
{
    public class RetailerSaleReport_Response : ResponseBase
    {
        public List<RetailerSaleReport> datalist { get; set; }
        public class RetailerSaleReport
        {
            public DateTime Date { get; set; }
            public double SalePoint { get; set; }
            public double WinPoint { get; set; }
            public double ClaimPoint { get; set; }
            public double EndsPoint { get; set; }
            public double Commi { get; set; }
            public double NTP { get; set; }
            public double BONUS { get; set; }
            public double ClaimCommi { get; set; }
        }
    }
}
