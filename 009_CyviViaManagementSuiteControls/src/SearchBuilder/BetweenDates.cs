/*
 * Holds two settable dates, FirstDate and LastDate; nothing here checks their order.
 */
using System;

namespace CyviVia.ManagementSuite.Controls.SearchBuilder
{
    public class BetweenDates
    {
        public BetweenDates() { }
        public DateTime FirstDate
        { get; set; }
        public DateTime LastDate
        { get; set; }
    }
}
