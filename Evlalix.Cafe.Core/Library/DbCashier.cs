/*
 * Entity stored in the Cashiers table that holds a cashier's name and a deleted flag. GetModel
 * turns it into the shared Cashier model. It copies only Id and Name, so IsDeleted never reaches
 * callers of the model.
 */
using Evlalix.Cafe.Library.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evlalix.Cafe.Core.Library
{
    [Table("Cashiers")]
    public class DbCashier
    {
        /// <summary>
        /// Kept private so that outside code has to create a cashier through the constructor that
        /// requires a name.
        /// </summary>
        private DbCashier()
        {

        }

        public DbCashier(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }
        public int Id { get; private set; }

        [StringLength(50)]
        public string Name { get; private set; }
        public bool IsDeleted { get; private set; }

        public Cashier GetModel()
        {
            return new Cashier()
            {
                Id = Id,
                Name = Name
            };
        }
    }
}
