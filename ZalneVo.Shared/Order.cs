/*
 * Declares the order, its items and three byte-backed enums, all plain data with no logic. The
 * classes are [Serializable], so BinaryFormatter can write them, as Serializer does.
 */
using System;
using System.Collections.Generic;
using Evlalix.Cafe.Library.Enums;

namespace ZalneVo.Shared
{
    /// <summary>
    /// An order as the kitchen queue receives it.
    /// </summary>
    [Serializable]
    public class Order
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public DateTime OpenTime { get; set; }
        public DateTime? ClosedTime { get; set; }
        public string Table { get; set; }
        public OrderServiceType ServiceType { get; set; }
        public string Waiter { get; set; }
        public OrderState State { get; set; }
        public OrderCookState CookState { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// No constructor sets Items, so a new Order has null Items until one is assigned.
        /// </summary>
        public List<OrderItem> Items { get; set; }
    }

    [Serializable]
    public class OrderItem
    {
        /// <summary>
        /// The constructor sets only five members. ProductId, TimeStamp, State and CookState keep
        /// their defaults: an empty Guid, DateTime.MinValue and the enums' zero values.
        /// </summary>
        public OrderItem(Guid id, string shop, string food, decimal quantity, string notes)
        {
            Id = id;
            Shop = shop;
            Food = food;
            Quantity = quantity;
            Notes = notes;
        }

        public Guid Id { get; set; }
        public string Shop { get; set; }
        public string Food { get; set; }
        public decimal Quantity { get; set; }
        public string Notes { get; set; }
        public Guid ProductId { get; set; }
        public DateTime TimeStamp { get; set; }
        public OrderItemState State { get; set; }
        public OrderItemCookState CookState { get; set; }
    }

    /// <summary>
    /// The values follow declaration order: TakeOut 0, Hall 1, Delivery 2. Reordering them changes
    /// what serialized data means.
    /// </summary>
    public enum OrderServiceType : byte
    {
        TakeOut,
        Hall,
        Delivery
    }

    public enum OrderCookState : byte
    {
        /// <summary>
        /// NoSet is the only value, 0.
        /// </summary>
        NoSet
    }

    public enum OrderItemCookState : byte
    {
        NoSet
    }
}
