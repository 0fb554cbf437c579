/*
 * Minimal Guid-keyed model that carries only a Name beside the inherited fields.
 */
using System.Runtime.Serialization;

namespace EVLALIX.Library.SystemModels
{
    [DataContract]
    public class ShortModel : BaseModel<System.Guid>
    {
        [DataMember]
        public string Name { get; set; }
    }
}
