/*
 * Holds a hall with an int Id and a name. The public constructor requires a non-null name, the
 * parameterless one is private, and Edit renames a hall from within this assembly.
 */
using Evlalix.Cafe.Library.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evlalix.Cafe.Core.Library
{
    [Table("TableHalls")]
    public class DbTableHall
    {
        private DbTableHall()
        { }

        public DbTableHall(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public int Id { get; private set; }
        [StringLength(50)]
        public string Name { get; private set; }

        internal void Edit(string name)
        {
            Name = name;
        }
    }
}
