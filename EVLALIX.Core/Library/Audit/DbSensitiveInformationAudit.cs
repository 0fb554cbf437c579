/*
 * Entity Framework entity for one audit record of an action on sensitive information. It stores
 * who acted, from which address, when, and on which audited or protected object. Its per-property
 * changes are held as DbSensitiveInformationAuditData rows in SensitiveInformationAuditDatas.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using EVLALIX.Library.Enums;
using EVLALIX.Library.Models.Security;

namespace EVLALIX.Core.Library.Audit
{
    [Table("SensitiveInformationAudits")]
    public class DbSensitiveInformationAudit
    {
        public DbSensitiveInformationAudit()
        {
            // The collection starts empty, so a new record can take detail rows at once. Being a
            // HashSet, it keeps one copy of any given detail object.
            SensitiveInformationAuditDatas = new HashSet<DbSensitiveInformationAuditData>();
        }

        public Guid Id { get; internal set; }

        [StringLength(20)]
        public string UserName { get; internal set; }

        [StringLength(20)]
        public string IPAddress { get; internal set; }

        public DateTime ModifiedOn { get; internal set; }

        public SensitiveInformationAuditAction Action { get; internal set; }

        /// <summary>
        ///     AuditedObjectId
        /// </summary>
        public Guid? AuditedObjectId { get; internal set; }

        [StringLength(100)]
        public string ProtectedObjectId { get; internal set; }

        public virtual ICollection<DbSensitiveInformationAuditData> SensitiveInformationAuditDatas { get; private set; }
    }
}
