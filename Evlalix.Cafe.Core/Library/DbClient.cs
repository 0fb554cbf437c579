/*
 * Entity stored in the Clients table that holds a client's contact details and discount
 * percentage. Values are set only through the constructor or the internal Edit method. Both reject
 * a null name but accept null phone, region and address.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evlalix.Cafe.Core.Library
{
    [Table("Clients")]
    public class DbClient
    {

        /// <summary>
        /// Kept private so that outside code has to create a client through the constructor that
        /// requires a name.
        /// </summary>
        private DbClient()
        {

        }
        public DbClient(string name, string phone, string region, string addressLine, decimal discountPercentage)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Phone = phone;
            Region = region;
            AddressLine = addressLine;
            DiscountPercentage = discountPercentage;
        }

        public int Id { get; private set; }

        /// <summary>
        /// The 3-to-50 length rule is checked by validation attributes; the constructor and Edit
        /// check the name only for null.
        /// </summary>
        [StringLength(50, MinimumLength = 3)]
        public string Name { get; private set; }

        [StringLength(50)]
        public string Phone { get; private set; }

        [StringLength(50)]
        public string Region { get; private set; }

        [StringLength(250)]
        public string AddressLine { get; private set; }

        public decimal DiscountPercentage { get; private set; }

        /// <summary>
        /// Replaces every field at once, so a caller that changes one value must pass the current
        /// values of the others. Nothing is changed when the name is null, because the exception is
        /// thrown before the first assignment.
        /// </summary>
        internal void Edit(string name, string phone, string region, string addressLine, decimal discountPercentage)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Phone = phone;
            Region = region;
            AddressLine = addressLine;
            DiscountPercentage = discountPercentage;
        }
    }
}
