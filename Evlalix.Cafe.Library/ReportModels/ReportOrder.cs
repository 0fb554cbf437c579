/*
 * Flattened copy of an order for reports, adding a cashier name and a deleted flag. Values that
 * Order computes, such as DiscountPercentage and the amount shown under Order's Invoice caption,
 * are plain settable properties here. They hold whatever the filling code assigns and raise no
 * change events. The nested ItemModel is one item line with cost, price, quantity, amount, state,
 * print number and its own deleted flag.
 */
using Evlalix.Cafe.Library.Enums;
using EVLALIX.Library.SystemModels;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evlalix.Cafe.Library.ReportModels
{
    public class ReportOrder
    {
        #region Properties

        public int Id { get; set; }

        /// <summary>
        /// Kept as data only; nothing here filters on it, unlike Order.Total, which skips deleted
        /// items.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// A plain name string, not the Cashier model.
        /// </summary>
        [System.ComponentModel.DisplayName("Касса")]
        public string? Cashier { get; set; }

        [System.ComponentModel.DisplayName("Смена")]
        public int SessionId { get; set; }

        [System.ComponentModel.DisplayName("Номер")]
        public int Number { get; set; }

        [System.ComponentModel.DisplayName("Открыт")]
        public DateTime OpenDate { get; set; }

        [System.ComponentModel.DisplayName("Официант")]
        public string? Waiter { get; set; }

        [System.ComponentModel.DisplayName("Официант Ид")]
        public Guid WaiterId { get; set; }

        [System.ComponentModel.DisplayName("Стол")]
        public string? Table { get; set; }

        [System.ComponentModel.DisplayName("Стол Ид")]
        public Guid TableId { get; set; }

        /// <summary>
        /// Reuses the full Client model, so report rows carry its discount and address fields too.
        /// </summary>
        [System.ComponentModel.DisplayName("Клиент")]
        public Models.Client? Client { get; set; }

        [System.ComponentModel.DisplayName("% за обслуживание")]
        public decimal TableServicePercentage { get; set; }

        [System.ComponentModel.DisplayName("Метод обслуживание")]
        public ServiceType ServiceType { get; set; }

        [System.ComponentModel.DisplayName("Статус")]
        public OrderState State { get; set; }

        [System.ComponentModel.DisplayName("Закрыт")]
        public DateTime? ClosedDate { get; set; }

        [System.ComponentModel.DisplayName("Наличными")]
        public decimal Cash { get; set; }

        [System.ComponentModel.DisplayName("Карточкой")]
        public decimal Cashless { get; set; }

        [System.ComponentModel.DisplayName("Онлайн")]
        public decimal Online { get; set; }

        [System.ComponentModel.DisplayName("Скидка")]
        public decimal Discount { get; set; }

        /// <summary>
        /// Stored as given, whereas Order computes the same value as Discount divided by Invoice.
        /// </summary>
        [System.ComponentModel.DisplayName("Скидка(%)")]
        public decimal DiscountPercentage { get; set; }

        [System.ComponentModel.DisplayName("Долг")]
        public decimal Debt { get; set; }

        [System.ComponentModel.DisplayName("Сдача")]
        public decimal ReturnMoney { get; set; }

        [System.ComponentModel.DisplayName("Комментарии")]
        public string? Notes { get; set; }

        [System.ComponentModel.DisplayName("OFD")]
        public bool OfdRegistered { get; set; }

        /// <summary>
        /// Товары заказа
        /// </summary>
        [DataMember]
        [System.ComponentModel.DisplayName("Товары заказа")]
        public List<ItemModel> Items { get; set; }

        /// <summary>
        /// Stored rather than derived from Items, so it need not match their sum.
        /// </summary>
        [System.ComponentModel.DisplayName("К оплате")]
        public decimal Amount { get; set; }

        #endregion

        #region ItemModel

        /// <summary>
        /// Holds product data as its own values rather than as a reference to Food, so a row keeps
        /// whatever was assigned to it.
        /// </summary>
        public class ItemModel
        {
            [System.ComponentModel.DisplayName("Время")]
            public DateTime TimeStamp { get; set; }

            [System.ComponentModel.DisplayName("Цех")]
            public string? Shop { get; set; }

            [System.ComponentModel.DisplayName("Наименование")]
            public string? Food { get; set; }

            [System.ComponentModel.DisplayName("Себестоимость")]
            public decimal FoodCostPrice { get; set; }

            [System.ComponentModel.DisplayName("Цена")]
            public decimal FoodPrice { get; set; }

            /// <summary>
            /// A decimal here although Food.PiecesInUnit is an int, which converts implicitly.
            /// </summary>
            [System.ComponentModel.DisplayName("В упаковке")]
            public decimal FoodPiecesInUnit { get; set; }

            [System.ComponentModel.DisplayName("Кол-во")]
            public decimal Quantity { get; set; }

            /// <summary>
            /// Stored independently; nothing ties it to Quantity times FoodPrice.
            /// </summary>
            [System.ComponentModel.DisplayName("Итого")]
            public decimal Amount { get; set; }

            [System.ComponentModel.DisplayName("Статус")]
            public OrderItemState State { get; set; }

            [System.ComponentModel.DisplayName("№")]
            public int PrintNumber { get; set; }

            [System.ComponentModel.DisplayName("Примечание")]
            public string? Notes { get; set; }

            /// <summary>
            /// Item-level counterpart of the order's IsDeleted, and likewise not filtered here.
            /// </summary>
            public bool IsDeleted { get; set; }
        }

        #endregion
    }
}
