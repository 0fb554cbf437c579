/*
 * Holds a named modifier with a Guid key and cost and sale prices. It carries no Table attribute
 * and no model mapping.
 */
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.Library;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evlalix.Cafe.Core.Library
{
    public class DbModifier : BaseObject<Guid>
    {
        public DbModifier()
            : base()
        {
        }
        public DbModifier(Guid Id)
            : base(Id)
        {
        }
        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        public decimal CostPrice { get; set; }
        public decimal Price { get; set; }
    }
}
