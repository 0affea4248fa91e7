using System;
using System.Collections.Generic;

namespace Models
{
    /// <summary>
    /// One ticket with its items (PlayType filled), for the details view and the reprint.
    /// </summary>
    public class RetailerTicketDetails_Response : ResponseBase
    {
        public int TicketID { get; set; }
        public int GameID { get; set; }
        public int GameTypeID { get; set; }
        public string GameName { get; set; }
        public DateTime DrawTime { get; set; }
        public DateTime TicketTime { get; set; }
        public decimal SalePoint { get; set; }
        public List<TicketPost_Request.TicketDetails> datalist { get; set; } = new List<TicketPost_Request.TicketDetails>();
    }

    /// <summary>
    /// Answer to a claim or a cancel: the ticket's draw and points, when it was done (ActionTime)
    /// and the retailer's balance after it. Message gives the reason when Status is false.
    /// </summary>
    public class TicketClaim_Response : ResponseBase
    {
        public int TicketID { get; set; }
        public int GameID { get; set; }
        public string GameName { get; set; }
        public DateTime DrawTime { get; set; }
        public decimal SalePoint { get; set; }
        public decimal ClaimPoint { get; set; }
        public DateTime ActionTime { get; set; }
        public decimal Balance { get; set; }
    }

    /// <summary>
    /// The coming draws of the game type that a ticket may be posted for in advance.
    /// </summary>
    public class AdvanceDrawList_Response : ResponseBase
    {
        public List<AdvanceDraw> datalist { get; set; } = new List<AdvanceDraw>();

        public class AdvanceDraw
        {
            public int GameID { get; set; }
            public DateTime DrawTime { get; set; }
        }
    }

    /// <summary>
    /// The retailer's sale over a range of days: a row a day and the range's Total (its SaleDate
    /// is the last day). NTP is sale - claim - commission - bonus.
    /// </summary>
    public class RetailerSaleReport_Response : ResponseBase
    {
        public string RetailerName { get; set; }
        public SaleReport Total { get; set; }
        public List<SaleReport> datalist { get; set; } = new List<SaleReport>();

        public class SaleReport
        {
            public DateTime SaleDate { get; set; }
            public decimal SalePoint { get; set; }
            public decimal ClaimPoint { get; set; }
            public decimal CommiPoint { get; set; }
            public decimal BonusPoint { get; set; }
            public decimal NTP { get; set; }
        }
    }
}
