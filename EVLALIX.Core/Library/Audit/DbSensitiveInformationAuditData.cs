/*
 * Entity Framework entity for one changed property inside an audit record: its name, old and new
 * values, and old and new object ids. SensitiveInformationAuditId and its navigation tie the row
 * back to its parent DbSensitiveInformationAudit.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EVLALIX.Core.Library.Audit
{
    [Table("SensitiveInformationAuditDatas")]
    public class DbSensitiveInformationAuditData
    {
        public Guid Id { get; internal set; }

        [StringLength(50)]
        public string PropertyName { get; internal set; }

        [StringLength(50)]
        public string OldValue { get; internal set; }

        [StringLength(50)]
        public string NewValue { get; internal set; }

        public Guid? OldObjectId { get; internal set; }

        [StringLength(20)]
        public string NewObjectId { get; internal set; }

        public Guid SensitiveInformationAuditId { get; internal set; }

        public virtual DbSensitiveInformationAudit SensitiveInformationAudit { get; internal set; }
    }
}
