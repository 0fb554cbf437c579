/*
 * A shop as a data contract: its name, the name of its printer, and a flag for printing any
 * orders, each with a display label.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using EVLALIX.Library.SystemModels;

namespace Evlalix.Cafe.Library.Models
{
    [DataContract]
    public class Shop : BaseModel<int>
    {
        public Shop() : base() { }
        public Shop(IBaseModel<int> baseModel) : base(baseModel) { }

        [DataMember()]
        [DisplayName("Название")]
        public string Name { get; set; }
        [DataMember()]
        [DisplayName("Принтер")]
        public string PrinterName { get; set; }
        [DataMember()]
        [DisplayName("Печать любых заказов")]
        public bool PrintAnyOrders { get; set; }
    }
}
