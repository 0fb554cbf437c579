/*
 * Named user group tied to one organization, storing both the organization's Guid and its name;
 * unlike in User, both are publicly settable, and ToString shows the group name.
 */
using EVLALIX.Library.SystemModels;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace EVLALIX.Library.Models.Security
{
    [DataContract]
    public class UserGroup : BaseModel<System.Guid>
    {
        [DataMember]
        [DisplayName("Название")]
        public string Name { get; set; }

        [DataMember]
        [DisplayName("Идентификатор Организации")]
        public System.Guid OrganizationId { get; set; }

        [DataMember]
        [DisplayName("Организация")]
        public string Organization { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
