/*
 * Plain data holder pairing an integer id with an optional name.
 */
using EVLALIX.Library.SystemModels;

namespace Evlalix.Cafe.Library.Models
{
    public class Cashier
    {
        #region Properties

        public int Id { get; set; }

        public string? Name { get; set; }

        #endregion
    }
}
