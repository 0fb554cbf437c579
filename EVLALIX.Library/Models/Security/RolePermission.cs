/*
 * Links one ProtectedObject to five separate flags for read, write, create, delete and navigate
 * rights, so each right can be granted on its own.
 */
using EVLALIX.Library.SystemModels;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace EVLALIX.Library.Models.Security
{
    [DataContract]
    public class RolePermission : BaseModel<System.Guid>
    {
        /// <summary>
        /// Name is always derived from ProtectedObject, or is "?" when none is attached. The empty
        /// private setter lets the serializer treat Name as a read-write DataMember while
        /// discarding any value it receives.
        /// </summary>
        [DataMember]
        [DisplayName("Объект")]
        public string Name
        {
            get { return ProtectedObject == null ? "?" : ProtectedObject.Name; }
            private set { }
        }

        [DataMember]
        [DisplayName("Защищенный объект")]
        public ProtectedObject ProtectedObject { get; set; }

        [DataMember]
        [DisplayName("Разрешение на чтение")]
        public bool AllowRead { get; set; }

        [DataMember]
        [DisplayName("Разрешение на запись")]
        public bool AllowWrite { get; set; }

        [DataMember]
        [DisplayName("Разрешение на создание")]
        public bool AllowCreate { get; set; }

        [DataMember]
        [DisplayName("Разрешение на удалиние")]
        public bool AllowDelete { get; set; }

        [DataMember]
        [DisplayName("Разрешение на навигацию")]
        public bool AllowNavigate { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
