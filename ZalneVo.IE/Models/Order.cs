/*
 * Data classes for orders and their items, plus the per-day wrapper that Export writes as one
 * file. All are marked Serializable, and BinaryFormatter stores their fields by name, so renaming
 * a property also renames its backing field as stored in the data. The DisplayName, DisplayFormat
 * and Browsable attributes shape how values are labeled, formatted or hidden when shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ZalneVo.IE.Models
{
    #region Сериализуемые классы

    /// <summary>
    /// Items has no initializer, so a new Order holds null there until a list is assigned.
    /// </summary>
    [Serializable]
    public class Order
    {
        public int Id { get; set; }

        [DisplayName("Стол")]
        public string Table { get; set; }

        /// <summary>
        /// Дата открытия стола
        /// </summary>
        [DisplayName("Открыт")]
        [DisplayFormat(DataFormatString = "{0:g}")]
        public DateTime OpenDate { get; set; }

        /// <summary>
        /// Дата закрытия стола
        /// </summary>
        [DisplayName("Закрыт")]
        [DisplayFormat(DataFormatString = "{0:g}")]
        public DateTime ClosedDate { get; set; }

        [DisplayName("Официант")]
        public string Waiter { get; set; }

        /// <summary>
        /// The pattern 0.## shows at most two decimals and drops trailing zeros: 12.50 shows as
        /// 12.5 and 12.00 as 12.
        /// </summary>
        [DisplayName("% за обслуживание")]
        [DisplayFormat(DataFormatString = "{0:0.##}")]
        public decimal TableServicePercentage { get; set; }

        [DisplayName("Наличными")]
        [DisplayFormat(DataFormatString = "{0:0.##}")]
        public decimal Cash { get; set; }
        [DisplayName("Карточкой")]
        [DisplayFormat(DataFormatString = "{0:0.##}")]
        public decimal Cashless { get; set; }
        [DisplayName("Онлайн")]
        [DisplayFormat(DataFormatString = "{0:0.##}")]
        public decimal Online { get; set; }

        /// <summary>
        /// Комментарии
        /// </summary>
        [DisplayName("Комментарии")]
        public string Notes { get; set; }

        /// <summary>
        /// Товары заказа
        /// </summary>
        [DisplayName("Товары заказа")]
        public List<OrderItem> Items { get; set; }
    }

    [Serializable]
    public class OrderItem
    {
        /// <summary>
        /// Both ids are hidden from views that honor Browsable but are still serialized with the
        /// rest of the item.
        /// </summary>
        [Browsable(false)]
        public Guid Id { get; set; }
        [Browsable(false)]
        public int OrderId { get; set; }

        /// <summary>
        /// Время добавления
        /// </summary>
        [DisplayName("Время")]
        [DisplayFormat(DataFormatString = "{0:g}")]
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Наименование товара
        /// </summary>
        [DisplayName("Наименование")]
        public string Food { get; set; }

        /// <summary>
        /// Себестоимость товара
        /// </summary>
        [DisplayName("Себестоимость")]
        [DisplayFormat(DataFormatString = "{0:0.##}")]
        public decimal FoodCostPrice { get; set; }

        /// <summary>
        /// Цена товара
        /// </summary>
        [DisplayName("Цена")]
        [DisplayFormat(DataFormatString = "{0:0.##}")]
        public decimal FoodPrice { get; set; }

        /// <summary>
        /// Количество товара
        /// </summary>
        [DisplayName("Кол-во")]
        [DisplayFormat(DataFormatString = "{0:0.##}")]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Стоимость товара.
        /// </summary>
        [DisplayName("Итого")]
        [DisplayFormat(DataFormatString = "{0:0.##}")]
        public decimal Sum { get { return FoodPrice * Quantity; } }

        /// <summary>
        /// Cостояние товара
        /// </summary>
        [DisplayName("Статус")]
        public string State { get; set; }
    }

    #endregion

    /// <summary>
    /// The root object of each exported file; Import casts the deserialized data to this type, so
    /// it must stay in an assembly that AllowedTypesBinder accepts.
    /// </summary>
    [Serializable]
    public class OrdersInDay
    {
        /// <summary>
        /// Export sets this to midnight of the date shared by the orders' OpenDate, and the same
        /// date names the file.
        /// </summary>
        public DateTime Day { get; set; }
        public List<Order> Orders { get; set; }
    }
}
