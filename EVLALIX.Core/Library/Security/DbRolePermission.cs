/*
 * Entity Framework entity linking one role to one protected object, with five allow flags for
 * read, write, create, delete and navigate. ProtectedObjectId is a required string foreign key to
 * DbProtectedObject, and RoleId ties the row to its DbRole. All flags default to false.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVLALIX.Core.Library.Security
{
    [Table("RolePermissions")]
    public class DbRolePermission : BaseObject<System.Guid>
    {
        public DbRolePermission()
        {
        }

        public DbRolePermission(System.Guid Id)
            : base(Id)
        {
        }

        [ForeignKey("ProtectedObject")]
        [Required]
        public string ProtectedObjectId { get; set; }

        public virtual DbProtectedObject ProtectedObject { get; set; }

        public bool AllowRead { get; set; }

        public bool AllowWrite { get; set; }

        public bool AllowCreate { get; set; }

        public bool AllowDelete { get; set; }

        public bool AllowNavigate { get; set; }

        public System.Guid RoleId { get; set; }

        public virtual DbRole Role { get; set; }
    }
}
