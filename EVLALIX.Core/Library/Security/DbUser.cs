/*
 * Entity Framework entity for a user account: names, organization, role and optional group,
 * security classification, a bot flag and an address field. Password state changes only through
 * the internal methods. They store a hash made by PasswordManager, stamp the change time and set
 * whether the user must change the password at next logon.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVLALIX.Core.Managers;

namespace EVLALIX.Core.Library.Security
{
    [Table("Users")]
    public class DbUser : BaseObject<System.Guid>
    {
        public DbUser()
        {
        }

        public DbUser(System.Guid Id)
            : base(Id)
        {
        }

        [MaxLength(30), MinLength(3), Required]
        public string Name { get; set; }

        [MaxLength(30), MinLength(3), Required]
        public string UserName { get; set; }

        [MaxLength(256), MinLength(6)]
        public string StoredPassword { get; private set; }

        [Required, DefaultValue(false)]
        public bool ChangePasswordOnFirstLogon { get; private set; }

        public DateTime? LastPasswordChangeTime { get; private set; }

        [ForeignKey("Organization")]
        public Guid OrganizationId { get; set; }

        public virtual DbOrganization Organization { get; set; }

        [ForeignKey("Role")]
        public Guid RoleId { get; set; }

        public virtual DbRole Role { get; set; }


        [ForeignKey("Group")]
        public Guid? GroupId { get; set; }
        public virtual DbUserGroup Group { get; set; }

        [Required]
        public byte SecurityClassification { get; set; }

        public bool IsBot { get; set; }

        [StringLength(250)]
        public string IPAddress { get; set; }

        internal bool ComparePassword(string password)
        {
            // Checks the plain password against the stored hash through PasswordManager; this
            // method does not keep the plain text.
            return PasswordManager.VerifyHashedPassword(StoredPassword, password);
        }

        internal void SetPassword(string newPassword)
        {
            StoredPassword = PasswordManager.HashPassword(newPassword);
            LastPasswordChangeTime = DateTime.Now;
            // Clears the first-logon flag, unlike ResetPassword, which sets it.
            ChangePasswordOnFirstLogon = false;
        }
        internal string ResetPassword()
        {
            // Only the hash is stored. The generated plain password is returned so it can be
            // handed to the user, who must replace it at next logon.
            var passwordReset = PasswordManager.GeneratePassword();
            StoredPassword = PasswordManager.HashPassword(passwordReset);
            LastPasswordChangeTime = DateTime.Now;
            ChangePasswordOnFirstLogon = true;
            return passwordReset;
        }
    }
}
