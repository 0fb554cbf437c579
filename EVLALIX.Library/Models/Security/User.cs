/*
 * User account keyed by a Guid and joined to an organization, a role and an optional group through
 * their Ids, with the matching names carried alongside as strings. Properties with internal
 * setters can be filled only inside this assembly or by deserialization: the password flags, the
 * names of the linked records, the administrator flag and the permissions. The Ids and the plain
 * details stay writable by any caller. Logger.Write(Exception, User) records UserName.
 */
using EVLALIX.Library.SystemModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace EVLALIX.Library.Models.Security
{
    [DataContract]
    public class User : BaseModel<System.Guid>
    {
        [DataMember]
        [DisplayName("Название")]
        public string Name { get; set; }

        [DataMember]
        [DisplayName("Логин")]
        public string UserName { get; set; }

        [DataMember]
        [DisplayName("Изменить пароль при первом входе")]
        public bool ChangePasswordOnFirstLogon { get; internal set; }

        [DataMember]
        [DisplayName("Время последнего изменения пароля")]
        public DateTime? LastPasswordChangeTime { get; internal set; }

        [DataMember]
        [DisplayName("Идентификатор Организации")]
        public Guid OrganizationId { get; set; }

        [DataMember]
        [DisplayName("Организация")]
        public string Organization { get; internal set; }

        [DataMember]
        [DisplayName("Идентификатор Роль")]
        public Guid RoleId { get; set; }

        [DataMember]
        [DisplayName("Роль")]
        public string Role { get; internal set; }

        [DataMember]
        [DisplayName("Системный администратор")]
        public bool IsAdministrator { get; internal set; }

        [DataMember]
        [DisplayName("Робот (программа)")]
        public bool IsBot { get; set; }

        /// <summary>
        /// GroupId is nullable, so a user may belong to no group.
        /// </summary>
        [DataMember]
        [DisplayName("Идентификатор Групп")]
        public Guid? GroupId { get; set; }

        [DataMember]
        [DisplayName("Группа")]
        public string Group { get; internal set; }

        /// <summary>
        /// SecurityClassification is a raw byte; no range is checked here.
        /// </summary>
        [DataMember]
        [DisplayName("Гриф")]
        public byte SecurityClassification { get; set; }

        /// <summary>
        /// Permissions is not created in this class and stays null until filled.
        /// </summary>
        [DataMember]
        [DisplayName("Разрешение")]
        public List<RolePermission> Permissions { get; internal set; }

        [DataMember]
        [DisplayName("IP-адрес")]
        public string IPAddress { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
