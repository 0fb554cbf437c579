/*
 * Maps one line of an order: a food, its price and cost at that time, quantity, state, print count
 * and notes. CalcAmount stores the line's money value in Amount, which DbOrder.CalcAmount sums.
 * GetModel flattens order, waiter, table and shop into names for display.
 */
using Evlalix.Cafe.Library.Enums;
using EVLALIX.Core.Library;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evlalix.Cafe.Core.Library
{
    [Table("OrderItems")]
    public class DbOrderItem : BaseObject<Guid>
    {
        public DbOrderItem()
            : base()
        {
        }
        public DbOrderItem(Guid Id)
            : base(Id)
        {
        }
        [ForeignKey("Order")]
        public int OrderId
        {
            get;
            set;
        }
        public virtual DbOrder Order
        {
            get;
            set;
        }
        [ForeignKey("Food")]
        public Guid FoodId
        {
            get;
            set;
        }
        public virtual DbFood Food
        {
            get;
            set;
        }
        public decimal FoodCostPrice
        {
            get;
            set;
        }
        public decimal FoodPrice
        {
            get;
            set;
        }
        public decimal Quantity
        {
            get;
            set;
        }
        public DateTime TimeStamp
        {
            get;
            set;
        }
        public OrderItemState State
        {
            get;
            set;
        }
        public decimal Amount { get; set; }

        /// <summary>
        /// PrintNumber can be changed only from inside this assembly.
        /// </summary>
        public int PrintNumber
        {
            get;
            internal set;
        }
        [StringLength(250)]
        public string Notes
        {
            get;
            set;
        }

        /// <summary>
        /// Each nested link falls back to an empty string when it is not loaded, and
        /// FoodPiecesInUnit falls back to 1.
        /// </summary>
        public Evlalix.Cafe.Library.Models.OrderItem GetModel()
        {
            return new Evlalix.Cafe.Library.Models.OrderItem(this)
            {
                OrderId = this.OrderId,
                OrderNumber = this.Order != null ? this.Order.Number.ToString("#####000") : string.Empty,
                Waiter = this.Order != null ? this.Order.Waiter != null ? this.Order.Waiter.Name : string.Empty : string.Empty,
                Table = this.Order != null ? this.Order.Table != null ? this.Order.Table.FullName : string.Empty : string.Empty,
                Shop = this.Food != null ? this.Food.Shop != null ? this.Food.Shop.Name : string.Empty : string.Empty,
                FoodId = this.FoodId,
                Food = this.Food != null ? this.Food.Name : string.Empty,
                FoodCostPrice = this.FoodCostPrice,
                FoodPrice = this.FoodPrice,
                FoodPiecesInUnit = this.Food != null ? this.Food.PiecesInUnit : 1,
                Quantity = this.Quantity,
                TimeStamp = this.TimeStamp,
                State = this.State,
                PrintNumber = this.PrintNumber,
                Notes = this.Notes,
            };
        }
        public void CalcAmount()
        {
            // Only lines in the Ordered state that are not deleted count; any other line
            // contributes 0 to the order total.
            if (this.State != OrderItemState.Ordered || this.IsDeleted)
            {
                Amount = 0M;
                return;
            }
            var amount = this.FoodPrice * Quantity;

            var pricePrecision = AppSettings.RoundingPrecision;
            // A precision under 1, such as 0, skips rounding, which also avoids dividing by zero.
            if (pricePrecision < 1)
            {
                Amount = amount;
                return;
            }
            // Rounds to the nearest multiple of the precision, with Math.Round's default to-even
            // midpoints. Price 125 × 3 = 375 at precision 10 gives 37.5 → 38 → 380, while 365
            // gives 36.5 → 36 → 360.
            Amount = Math.Round((amount / pricePrecision), 0) * pricePrecision;
        }
    }
}
