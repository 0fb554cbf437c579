/*
 * A flat report row for one ordered item, carrying the time, the order, waiter, table, shop, food
 * name, prices, quantity, total and state, with DisplayName captions for grid columns. Only
 * DataMember properties go into the DataContract form, so Id, StateCode and IsDeleted are left
 * out. Revenue is computed from Amount, FoodCostPrice, Quantity and State, and its setter is
 * empty, so any value assigned to it, including one read back during deserialization, is
 * discarded.
 */
using Evlalix.Cafe.Library.Enums;
using EVLALIX.Library.SystemModels;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Evlalix.Cafe.Library.ReportModels
{
    [DataContract]
    public class ReportOrderItem
    {
        #region Properties

        /// <summary>
        /// Not a DataMember, so it is not serialized with the row.
        /// </summary>
        public Guid Id { get; set; }

        [DataMember]
        [DisplayName("Время")]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        [DisplayName("Заказ")]
        public int OrderId { get; set; }

        [DataMember]
        [DisplayName("Номер заказа")]
        public string? OrderNumber { get; set; }

        [DataMember]
        [DisplayName("Официант")]
        public string? Waiter { get; set; }

        [DataMember]
        [DisplayName("Стол")]
        public string? Table { get; set; }

        [DataMember]
        [DisplayName("Цех")]
        public string? Shop { get; set; }

        [DataMember]
        [DisplayName("Наименование")]
        public string? Food { get; set; }

        /// <summary>
        /// Revenue multiplies this by Quantity, so it is treated as the cost of one unit of
        /// Quantity.
        /// </summary>
        [DataMember]
        [DisplayName("Себестоимость")]
        public decimal FoodCostPrice { get; set; }

        [DataMember]
        [DisplayName("Цена")]
        public decimal FoodPrice { get; set; }

        [DataMember]
        [DisplayName("В упаковке")]
        public decimal FoodPiecesInUnit { get; set; }

        [DataMember]
        [DisplayName("Кол-во")]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Taken as given rather than computed from FoodPrice times Quantity; Revenue subtracts the
        /// total cost from it.
        /// </summary>
        [DataMember]
        [DisplayName("Итого")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Margin counts only for items in the Ordered state; every other state gives 0. Example:
        /// Amount 30, cost 8, quantity 3 gives 30 - 24 = 6.
        /// </summary>
        [DataMember]
        [DisplayName("Доход")]
        public decimal Revenue { get => State != OrderItemState.Ordered ? 0 : Amount - FoodCostPrice * Quantity; private set { } }

        /// <summary>
        /// Besides labelling the row, this decides whether Revenue is computed or forced to 0.
        /// </summary>
        [DataMember]
        [DisplayName("Статус")]
        public OrderItemState State { get; set; }

        /// <summary>
        /// Numeric form of State for filtering or sorting; not serialized.
        /// </summary>
        public byte StateCode { get => (byte)State; }

        [DataMember]
        [DisplayName("№")]
        public int PrintNumber { get; set; }

        [DataMember]
        [DisplayName("Примечание")]
        public string? Notes { get; set; }

        /// <summary>
        /// Carries no DataMember, so it is not serialized.
        /// </summary>
        public bool IsDeleted { get; set; }

        #endregion
    }
}
