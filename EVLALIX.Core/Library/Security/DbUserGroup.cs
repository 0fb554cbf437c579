/*
 * Entity Framework entity for a named group of users inside one organization, mapped to
 * UserGroups. Its name is 3 to 50 characters, and both constructors start Users as an empty list.
 * Users join a group through their optional GroupId.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVLALIX.Core.Library.Security
{
    [Table("UserGroups")]
    public class DbUserGroup : BaseObject<System.Guid>
    {
        public DbUserGroup()
        {
            Users = new List<DbUser>();
        }

        public DbUserGroup(System.Guid Id)
            : base(Id)
        {
            Users = new List<DbUser>();
        }

        [MaxLength(50), MinLength(3), Required]
        public string Name { get; set; }

        [ForeignKey("Organization")]
        public System.Guid OrganizationId { get; set; }
        public virtual DbOrganization Organization { get; set; }

        public ICollection<DbUser> Users { get; set; }
    }
}
