/*
 * Criteria for selecting sessions by id, cashier and date range; each is nullable so it can be
 * left unset.
 */
using System;

namespace Evlalix.Cafe.Library.Models
{
    public class SessionFilter
    {
        public int? SessionId { get; set; }
        public int? CashierId { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
    }
}
