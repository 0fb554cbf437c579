/*
 * One changed property inside an audit record, with its name and its values before and after as
 * strings; like the parent record, it can be filled only from inside this assembly.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace EVLALIX.Library.Models.Audit
{
    [DataContract]
    public class SensitiveInformationAuditData
    {
        [DataMember]
        public Guid Id { get; internal set; }

        [DataMember]
        [DisplayName("Свойство")]
        public string PropertyName { get; internal set; }

        [DataMember]
        [DisplayName("Старый значение")]
        public string OldValue { get; internal set; }

        [DataMember]
        [DisplayName("Новое значение")]
        public string NewValue { get; internal set; }
    }
}
