/*
 * Groups order lines for a shop into a numbered request, carrying the order, waiter and table they
 * belong to; serialized as a data contract. Unlike in OrderItem, OrderNumber here is an int.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Evlalix.Cafe.Library.Enums;


namespace Evlalix.Cafe.Library.Models
{
    [DataContract()]
    public class OrderRequest
    {
        /// <summary>
        /// Starts Items as an empty list. The data contract serializer does not run constructors,
        /// so after deserialization Items holds only what the payload supplied.
        /// </summary>
        public OrderRequest()
        {
            Items = new List<OrderItem>();
        }

        [DataMember()]
        [DisplayName("Время")]
        public DateTime TimeStamp { get; set; }
        [DataMember()]
        [DisplayName("Заказ")]
        public int OrderId { get; set; }
        [DataMember()]
        [DisplayName("Номер заказа")]
        public int OrderNumber { get; set; }
        [DataMember()]
        [DisplayName("Официант")]
        public string Waiter { get; set; }
        [DataMember()]
        [DisplayName("Стол")]
        public string Table { get; set; }
        [DataMember()]
        [DisplayName("Цех")]
        public string Shop { get; set; }
        [DataMember()]
        [DisplayName("Запрос №")]
        public int PrintNumber { get; set; }
        [DataMember()]
        [DisplayName("Товары запроса")]
        public List<OrderItem> Items { get; set; }
    }
}
