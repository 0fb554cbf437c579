/*
 * Records one stock movement for a food: when it happened, by which user, how much came in as
 * Income and how much went out as WriteOff, with notes. GetModel turns it into the library
 * ProductFlow model and replaces the food link with the food's name.
 */
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.Library;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evlalix.Cafe.Core.Library
{
    [Table("ProductFlow")]
    public class DbProductFlow : BaseObject<Guid>
    {
        public DbProductFlow()
            : base()
        {
        }
        public DbProductFlow(Guid Id)
            : base(Id)
        {
        }
        [ForeignKey("Food")]
        public Guid FoodId { get; set; }
        public virtual DbFood Food { get; set; }
        public DateTime DateTime { get; set; }
        [Required]
        [StringLength(50)]
        public string UserName { get; set; }
        public decimal Income { get; set; }
        public decimal WriteOff { get; set; }
        public string Notes { get; set; }
        public Evlalix.Cafe.Library.Models.ProductFlow GetModel()
        {
            return new Evlalix.Cafe.Library.Models.ProductFlow(this)
            {
                Id = this.Id,
                Food = this.Food != null ? this.Food.Name : string.Empty,
                FoodId = this.FoodId,
                DateTime = this.DateTime,
                UserName = this.UserName,
                Income = this.Income,
                WriteOff = this.WriteOff,
                Notes = this.Notes
            };
        }
    }
}
