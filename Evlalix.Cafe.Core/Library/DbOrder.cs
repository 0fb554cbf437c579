/*
 * Maps an order row: who opened it, for which table and client, the service percentage, state,
 * payment split and its item lines. CalcAmount totals the lines into Amount, and GetModel builds
 * the library Order, collapsing identical lines into one. Item amounts come from
 * DbOrderItem.CalcAmount, so those must be computed first for the total here to be current.
 */
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.Library.Security;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Evlalix.Cafe.Core.Library
{
    [Table("Orders")]
    public class DbOrder : EVLALIX.Core.Library.BaseObject<int>
    {
        public DbOrder()
            : base()
        {
        }
        public DbOrder(int Id)
            : base(Id)
        {
        }
        public int Number { get; set; }
        public int SessionId { get; set; }
        [Required]
        public DateTime OpenedDate { get; set; }
        [ForeignKey("Waiter")]
        public Guid WaiterId { get; set; }
        public virtual DbUser Waiter { get; set; }
        [ForeignKey("Table")]
        public Guid TableId { get; set; }
        public virtual DbTable Table { get; set; }
        public ServiceType ServiceType { get; set; }
        [ForeignKey("Client")]
        public int? ClientId { get; set; }
        public virtual DbClient Client { get; set; }
        /// <summary>
        /// Used as a fraction in CalcAmount, so 0.1 adds ten percent to the line total.
        /// </summary>
        public decimal TableServicePercentage { get; set; }
        public OrderState State { get; set; }
        public DateTime? ClosedDate { get; set; }
        public decimal Amount { get; set; }
        public decimal Cash { get; set; }
        public decimal Cashless { get; set; }
        public decimal Online { get; set; }
        public decimal ReturnMoney { get; set; }
        public decimal Discount { get; set; }
        public decimal Debt { get; set; }
        public string Notes { get; set; }
        public bool OfdRegistered { get; set; }
        /// <summary>
        /// [Timestamp] makes Version a row-version concurrency token, so a save over a row that
        /// changed since it was read is detected instead of silently overwriting it.
        /// </summary>
        [Timestamp]
        public byte[] Version { get; set; }
        /// <summary>
        /// The private setter means the collection comes from loading the order, not from callers.
        /// </summary>
        public virtual ICollection<DbOrderItem> Items { get; private set; }

        internal void CalcAmount()
        {
            if (Items == null)
            {
                Amount = 0M;
                return;
            }
            // Service is added on top as a fraction, then the flat Discount is subtracted: lines
            // of 600 and 400 with 0.1 and a discount of 50 give 1000 × 1.1 − 50 = 1050. A null
            // Items collection yields 0 and ignores Discount.
            Amount = Items.Sum(s => s.Amount) * (1 + TableServicePercentage) - Discount;
        }
        public Evlalix.Cafe.Library.Models.Order GetModel(bool loadItems = true)
        {
            var o = new Evlalix.Cafe.Library.Models.Order(this);
            o.SessionId = this.SessionId;
            o.Number = this.Number;
            o.OpenDate = this.OpenedDate;
            o.Waiter = this.Waiter != null ? this.Waiter.Name : string.Empty;
            o.WaiterId = this.WaiterId;
            o.Table = this.Table != null ? this.Table.FullName : string.Empty;
            o.TableId = this.TableId;
            o.ServiceType = this.ServiceType;
            // A fresh Client model is built only when the client was loaded; otherwise the model's
            // Client is null.
            o.Client = this.Client != null
                ? new Evlalix.Cafe.Library.Models.Client
                {
                    Id = this.Client.Id,
                    Name = this.Client.Name,
                    Phone = this.Client.Phone,
                    Region = this.Client.Region,
                    AddressLine = this.Client.AddressLine,
                    DiscountPercentage = this.Client.DiscountPercentage
                }
                : null;

            o.TableServicePercentage = this.TableServicePercentage;
            o.State = this.State;
            o.ClosedDate = this.ClosedDate;
            o.Discount = this.Discount;
            o.Cash = this.Cash;
            o.Cashless = this.Cashless;
            o.Online = this.Online;
            o.ReturnMoney = this.ReturnMoney;

            o.Debt = this.Debt;
            o.Notes = this.Notes;
            o.OfdRegistered = this.OfdRegistered;



            // With loadItems false, or Items null, o.Items keeps whatever the Order constructor
            // set.
            if (loadItems && this.Items != null)
            {
                o.Items = new List<OrderItem>();
                // Lines with the same Food, FoodPrice, State and Notes merge into one. Quantities
                // add up, Id is the newest line's, TimeStamp is the oldest and PrintNumber the
                // highest. For example, two Ordered rows of one food at 150, with quantity 1 at
                // 12:00 and quantity 2 at 12:05, become one line of 3 stamped 12:00 that carries
                // the 12:05 row's Id. Each line's Food must be loaded, because its Shop, Id and
                // prices are read directly. "#####000" pads the number to at least three digits,
                // so 7 gives "007".
                var orderItems = Items
                    .OrderByDescending(item => item.TimeStamp)
                    .GroupBy(item => new { item.Food, item.FoodPrice, item.State, item.Notes })
                    .Select(items => new OrderItem
                    {
                        Id = items.OrderByDescending(item => item.TimeStamp).First().Id,
                        OrderId = o.Id,
                        OrderNumber = o.Number.ToString("#####000"),
                        Waiter = o.Waiter,
                        Table = o.Table,

                        Shop = items.Key.Food.Shop != null ? items.Key.Food.Shop.Name : string.Empty,
                        FoodId = items.Key.Food.Id,
                        Food = items.Key != null ? items.Key.Food.Name : string.Empty,
                        FoodCostPrice = items.Key.Food.CostPrice,
                        FoodPrice = items.Key.FoodPrice,
                        FoodPiecesInUnit = items.Key.Food.PiecesInUnit,

                        Quantity = items.Sum(s => s.Quantity),
                        TimeStamp = items.Min(s => s.TimeStamp),
                        State = items.Key.State,
                        PrintNumber = items.Max(s => s.PrintNumber),
                        Notes = items.Key.Notes,
                    });
                // Merged lines are listed oldest first by their earliest timestamp.
                o.Items = orderItems.OrderBy(item => item.TimeStamp).ToList();
            }

            return o;
        }
    }
}
