/*
 * Organization record keyed by a Guid through BaseModel, holding contact, tax, bank and location
 * details as plain strings with DisplayName captions. Like the other models, it carries the
 * inherited deletion flag, row Guid, change date and entity state in its data contract. Every
 * property here is publicly settable, so the class enforces no formats or required fields.
 */
using EVLALIX.Library.SystemModels;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace EVLALIX.Library.Models.Security
{
    [DataContract]
    public class Organization : BaseModel<System.Guid>
    {
        [DataMember]
        [DisplayName("Название")]
        public string Name { get; set; }

        /// <summary>
        /// Type is a bare byte; this class attaches no enum or range to it.
        /// </summary>
        [DataMember]
        [DisplayName("Тип")]
        public byte Type { get; set; }

        [DataMember]
        [DisplayName("Телефон")]
        public string Phone { get; set; }

        [DataMember]
        [DisplayName("E-mail")]
        public string Email { get; set; }

        [DataMember]
        [DisplayName("ОКОНХ")]
        public string SectorCode { get; set; }

        [DataMember]
        [DisplayName("ИНН")]
        public string TaxPayerCode { get; set; }

        [DataMember]
        [DisplayName("Адрес")]
        public string Address { get; set; }

        [DataMember]
        [DisplayName("Расчётный счёт")]
        public string LegalAccount { get; set; }

        [DataMember]
        [DisplayName("Банк")]
        public string Bank { get; set; }

        [DataMember]
        [DisplayName("МФО")]
        public string BankCode { get; set; }

        [DataMember]
        [DisplayName("Регион")]
        public string Region { get; set; }

        [DataMember]
        [DisplayName("Район")]
        public string City { get; set; }

        [DataMember]
        [DisplayName("Точка Продаж")]
        public string SalesPoint { get; set; }

        [DataMember]
        [DisplayName("Комментарии")]
        public string Notes { get; set; }

        /// <summary>
        /// Anything that formats an organization through ToString shows its Name; an unset Name
        /// yields null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
