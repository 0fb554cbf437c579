/*
 * Holds a cafe name, a support string and an expiration date; ToString yields just the cafe name.
 */
using System;

namespace Evlalix.Cafe.Library.Helper
{
    public class SalesPoint
    {
        public string Cafe { get; set; }
        public string Support { get; set; }
        public DateTime ExpirationDate { get; set; }

        public override string ToString() => Cafe;
    }
}
