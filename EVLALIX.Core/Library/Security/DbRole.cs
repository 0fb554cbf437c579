/*
 * Entity Framework entity for a role: a 3 to 30 character name, an administrator flag settable
 * only inside this assembly, its users, and the permissions it grants on protected objects. Both
 * constructors start Permissions as an empty list, while Users starts null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVLALIX.Core.Library.Security
{
    [Table("Roles")]
    public class DbRole : BaseObject<System.Guid>
    {
        public DbRole()
        {
            Permissions = new List<DbRolePermission>();
        }

        public DbRole(System.Guid Id)
            : base(Id)
        {
            Permissions = new List<DbRolePermission>();
        }

        [MaxLength(30), MinLength(3), Required]
        public string Name { get; set; }

        public bool IsAdministrator
        {
            get; internal set;
        }

        public ICollection<DbUser> Users { get; set; }

        public virtual ICollection<DbRolePermission> Permissions { get; set; }
    }
}
