/*
 * One order line: which food was ordered, for which order, waiter, table and shop, at what cost,
 * price and quantity, and in what state. Sum and SumEdit both derive the line total from FoodPrice
 * times Quantity and round it to a multiple of AppSettings.RoundingPrecision, which is read afresh
 * on each call. Sum is the serialized total and counts cancelled lines as zero. SumEdit ignores
 * the state and can be set to turn a total back into a quantity.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using EVLALIX.Library.SystemModels;
using Evlalix.Cafe.Library.Enums;

namespace Evlalix.Cafe.Library.Models
{
    [DataContract]
    public class OrderItem : BaseModel<Guid>
    {
        public OrderItem() : base() { }
        public OrderItem(IBaseModel<Guid> baseModel) : base(baseModel) { }

        [DataMember()]
        [DisplayName("Время")]
        public DateTime TimeStamp { get; set; }
        [DataMember()]
        [DisplayName("Заказ")]
        public int OrderId { get; set; }
        [DataMember()]
        [DisplayName("Номер заказа")]
        public string OrderNumber { get; set; }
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
        [DisplayName("Наименование Ид")]
        public Guid FoodId { get; set; }
        [DataMember()]
        [DisplayName("Наименование")]
        public string Food { get; set; }
        [DataMember()]
        [DisplayName("Себестоимость")]
        public decimal FoodCostPrice { get; set; }
        [DataMember()]
        [DisplayName("Цена")]
        public decimal FoodPrice { get; set; }
        [DataMember()]
        [DisplayName("В упаковке")]
        public decimal FoodPiecesInUnit { get; set; }
        [DataMember()]
        [DisplayName("Кол-во")]
        public decimal Quantity { get; set; }

        [DataMember()]
        [DisplayName("Итого")]
        public decimal Sum
        {
            get
            {
                // A cancelled line totals 0 whatever its price and quantity.
                decimal sum = State != OrderItemState.Cancelled ? FoodPrice * Quantity : 0;
                int precision = AppSettings.RoundingPrecision;
                // A precision below 1 means no rounding, and it also keeps the division below from
                // dividing by zero.
                if (precision < 1) return sum;

                // Rounds to the nearest multiple of precision using Math.Round's default to-even
                // midpoint rule: 135 × 3 = 405 with precision 10 gives 40.5 → 40 → 400, while 415
                // gives 41.5 → 42 → 420.
                return Math.Round(sum / precision, 0) * precision;
            }
            // The data contract serializer needs a setter; the value is always computed.
            private set { }
        }
        public decimal SumEdit
        {
            get
            {
                int precision = AppSettings.RoundingPrecision;
                if (precision < 1) return FoodPrice * Quantity;

                return Math.Round(FoodPrice * Quantity / precision, 0) * precision;
            }
            set
            {
                // With a zero price no quantity can yield the total, so the set is ignored, which
                // also avoids a division by zero.
                if (FoodPrice.Equals(0)) return;

                // A non-negative FoodPiecesInUnit keeps four decimals (100 at price 30 gives
                // 3.3333); a negative one rounds to whole units (3).
                if (FoodPiecesInUnit >= 0)
                {
                    Quantity = Math.Round((value / FoodPrice), 4);
                }
                else
                {
                    Quantity = Math.Round((value / FoodPrice), 0);
                }
            }
        }

        [DataMember()]
        [DisplayName("Статус")]
        public OrderItemState State { get; set; }
        /// <summary>
        /// Numeric form of State; it is not a data member, so it is not serialized.
        /// </summary>
        public byte StateCode => (byte)State;
        [DataMember()]
        [DisplayName("№")]
        public int PrintNumber { get; set; }
        [DataMember()]
        [DisplayName("Примечание")]
        public string Notes { get; set; }
    }
}
