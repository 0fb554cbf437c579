/*
 * Describes one audited action on a protected object: who did it, from which IP address, when,
 * what kind of action, on which object, and the property changes held as
 * SensitiveInformationAuditData items. The setters are internal, so code outside this assembly can
 * only read these records; the DisplayName attributes give captions for display.
 */
using EVLALIX.Library.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace EVLALIX.Library.Models.Audit
{
    [DataContract]
    public class SensitiveInformationAudit
    {
        /// <summary>
        /// The details list starts empty rather than null, so entries can be added right after
        /// construction.
        /// </summary>
        public SensitiveInformationAudit()
        {
            SensitiveInformationAuditDatas = new List<SensitiveInformationAuditData>();
        }

        [DataMember]
        public Guid Id { get; internal set; }

        [DataMember]
        [DisplayName("Пользователь")]
        public string UserName { get; internal set; }

        [DataMember]
        [DisplayName("IP-адрес")]
        public string IPAddress { get; internal set; }

        [DataMember]
        [DisplayName("Дата изменения")]
        public DateTime ModifiedOn { get; internal set; }

        [DataMember]
        [DisplayName("Действие")]
        public SensitiveInformationAuditAction Action { get; internal set; }

        [DataMember]
        [DisplayName("Защищенный Объект")]
        public string ProtectedObjectName { get; internal set; }

        [DataMember]
        [DisplayName("Детали")]
        public List<SensitiveInformationAuditData> SensitiveInformationAuditDatas { get; internal set; }
    }
}
