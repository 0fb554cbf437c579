/*
 * Sets the date range of an export and three flags for which kinds of records to remove from the
 * database.
 */
using System;

namespace Evlalix.Cafe.Library.Filter
{
    public class ExportFilter
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public bool RemoveItemsFromDb { get; set; }
        public bool RemoveSessionsFromDb { get; set; }
        public bool RemoveRestFromDb { get; set; }
    }
}
