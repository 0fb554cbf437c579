/*
 * A table in a hall as a data contract: name, hall id, service percentage, default waiter by name
 * and id, its current Order, size and position, and how it is served. A table may also name a
 * time-priced item, charged by minutes or hours as TablePriceChargeMethod says. TableHall pairs a
 * hall id with a name.
 */
using System;
using System.Runtime.Serialization;
using EVLALIX.Library.SystemModels;
using Evlalix.Cafe.Library.Enums;

namespace Evlalix.Cafe.Library.Models
{
    [DataContract]
    public class Table : BaseModel<Guid>
    {
        public Table() : base() { }
        public Table(IBaseModel<Guid> baseModel) : base(baseModel) { }

        [DataMember()]
        [System.ComponentModel.DisplayName("Название")]
        public string Name { get; set; }
        [DataMember()]
        [System.ComponentModel.DisplayName("Зал")]
        public int HallId { get; set; }
        [DataMember()]
        [System.ComponentModel.DisplayName("За Обслугу")]
        public decimal ServicePercentage { get; set; }
        [DataMember()]
        [System.ComponentModel.DisplayName("Официант по умолчанию")]
        public string DefaultWaiter { get; set; }
        [DataMember()]
        [System.ComponentModel.DisplayName("Официант по умолчанию")]
        public Guid DefaultWaiterId { get; set; }
        [DataMember()]
        [System.ComponentModel.DisplayName("Заказ")]
        public Order Order { get; set; }
        [DataMember()]
        [System.ComponentModel.DisplayName("Ширина")]
        public int Width { get; set; }
        [DataMember()]
        [System.ComponentModel.DisplayName("Высота")]
        public int Height { get; set; }
        [DataMember()]
        [System.ComponentModel.DisplayName("Расположение X")]
        public int LocationX { get; set; }
        [DataMember()]
        [System.ComponentModel.DisplayName("Расположение Y")]
        public int LocationY { get; set; }
        [DataMember()]
        [System.ComponentModel.DisplayName("Метод обслуживание")]
        public ServiceType ServiceType { get; set; }
        /// <summary>
        /// Null when no time-priced item applies to the table.
        /// </summary>
        [DataMember()]
        [System.ComponentModel.DisplayName("Цена за время")]
        public Guid? PriceForTimeItemId { get; set; }
        [DataMember()]
        [System.ComponentModel.DisplayName("Тариф")]
        public TablePriceChargeMethod PriceChargeMethod { get; set; }
    }

    /// <summary>
    /// ByMinutes is 0, so a table whose method is never set reads as ByMinutes.
    /// </summary>
    public enum TablePriceChargeMethod : byte
    {
        [System.ComponentModel.Description("Поминутный")]
        ByMinutes = 0,
        [System.ComponentModel.Description("Почасовой")]
        ByHours = 1,
    }

    /// <summary>
    /// Holds only an id and a name, and unlike Table it is not a data contract.
    /// </summary>
    public class TableHall
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
