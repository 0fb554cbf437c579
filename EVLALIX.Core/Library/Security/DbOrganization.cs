/*
 * Entity Framework entity for an organization, mapped to the Organizations table. It has a
 * required name and type byte plus optional contact, banking, location and note fields, each
 * length-capped by StringLength. Users and user groups refer to it through OrganizationId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVLALIX.Core.Library.Security
{
    [Table("Organizations")]
    public class DbOrganization : BaseObject<System.Guid>
    {
        public DbOrganization()
        {
        }

        public DbOrganization(System.Guid Id)
            : base(Id)
        {
        }

        [StringLength(50)]
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// A byte code from 0 to 255. Being non-nullable, it is always stored, and is 0 when never
        /// set.
        /// </summary>
        [Required]
        public byte Type { get; set; }

        [StringLength(250)]
        public string Phone { get; set; }

        [StringLength(250)]
        public string Email { get; set; }

        [StringLength(5)]
        public string SectorCode { get; set; }

        [StringLength(9)]
        public string TaxPayerCode { get; set; }

        [StringLength(100)]
        public string Address { get; set; }

        [StringLength(100)]
        public string LegalAccount { get; set; }

        [StringLength(50)]
        public string Bank { get; set; }

        [StringLength(5)]
        public string BankCode { get; set; }

        [StringLength(50)]
        public string Region { get; set; }

        [StringLength(50)]
        public string City { get; set; }

        [StringLength(50)]
        public string SalesPoint { get; set; }

        /// <summary>
        /// A plain int with no foreign key declared here; it is 0 unless set.
        /// </summary>
        public int ZoneId { get; set; }

        [StringLength(1000)]
        public string Notes { get; set; }
    }
}
