/*
 * Item that permissions attach to, keyed by a string Id. Its Name is what RolePermission shows,
 * and it has one bool each for read, write, create, delete and navigate.
 */
using EVLALIX.Library.Enums;
using System.Runtime.Serialization;

namespace EVLALIX.Library.SystemModels
{
    [DataContract]
    public class ProtectedObject : BaseModel<string>
    {
        [DataMember]
        public string ModelId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ProtectedObjectGroup Group { get; set; }

        [DataMember]
        public bool IsReadable { get; set; }

        [DataMember]
        public bool IsWriteable { get; set; }

        [DataMember]
        public bool IsCreatable { get; set; }

        [DataMember]
        public bool IsDeletable { get; set; }

        [DataMember]
        public bool IsNavigatable { get; set; }
    }
}
