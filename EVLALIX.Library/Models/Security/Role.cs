/*
 * Named role whose Permissions list holds RolePermission entries; the list is not created here, so
 * it stays null until assigned, and ToString shows the name.
 */
using EVLALIX.Library.SystemModels;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace EVLALIX.Library.Models.Security
{
    [DataContract]
    public class Role : BaseModel<System.Guid>
    {
        [DataMember]
        [DisplayName("Название")]
        public string Name { get; set; }

        [DataMember]
        [DisplayName("Разрешение")]
        public List<RolePermission> Permissions { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
