/*
 * Order model that keeps the payment split across cash, card, online, discount and debt, and
 * derives its amounts from the item list on every read. Each payment setter raises PropertyChanged
 * for itself and for IsPaid, so a bound view can re-check the balance; no setter compares the old
 * and new values first. Total feeds Invoice, Invoice feeds DiscountPercentage and IsPaid, and the
 * Payments list is rebuilt from the stored amounts on each read. IsPaid compares with exact
 * decimal equality, so a gap of 0.01 already counts as unpaid.
 */
using Evlalix.Cafe.Library.Enums;
using EVLALIX.Library.SystemModels;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Evlalix.Cafe.Library.Models
{
    /// <summary>
    /// Заказ
    /// </summary>
    [DataContract]
    public class Order : BaseModel<int>, INotifyPropertyChanged
    {
        #region
        /// <summary>
        /// Data contract deserialization skips constructors, so this empty list is guaranteed only
        /// for objects built in code; Total still guards against null.
        /// </summary>
        public Order() : base() { Items = new List<OrderItem>(); }
        public Order(IBaseModel<int> baseModel) : base(baseModel) { Items = new List<OrderItem>(); }
        #endregion

        [DataMember]
        [DisplayName("Смена")]
        public int SessionId { get; set; }

        [DataMember]
        [DisplayName("Номер")]
        public int Number { get; set; }

        [DataMember]
        [DisplayName("Открыт")]
        public DateTime OpenDate { get; set; }

        [DataMember]
        [DisplayName("Официант")]
        public string? Waiter { get; set; }

        [DataMember]
        [DisplayName("Официант Ид")]
        public Guid WaiterId { get; set; }

        [DataMember]
        [DisplayName("Стол")]
        public string? Table { get; set; }

        [DataMember]
        [DisplayName("Стол Ид")]
        public Guid TableId { get; set; }

        [DataMember]
        [DisplayName("Клиент")]
        public Client? Client { get; set; }

        /// <summary>
        /// A fraction, not a percent: Invoice is Total times one plus this value, so 0.1 on a Total
        /// of 80 gives 88.
        /// </summary>
        [DataMember]
        [DisplayName("% за обслуживание")]
        public decimal TableServicePercentage { get; set; }

        [DataMember]
        [DisplayName("Метод обслуживание")]
        public ServiceType ServiceType { get; set; }

        [DataMember]
        [DisplayName("Статус")]
        public OrderState State { get; set; }

        [DataMember]
        [DisplayName("Закрыт")]
        public DateTime? ClosedDate { get; set; }

        private decimal cash;
        [DataMember]
        [DisplayName("Наличные")]
        public decimal Cash
        {
            get => cash;
            set
            {
                cash = value;
                NotifyPropertyChanged(nameof(Cash));
                // IsPaid reads this amount, so listeners are told to re-read it as well.
                NotifyPropertyChanged(nameof(IsPaid));
            }
        }

        private decimal cashless;
        [DataMember]
        [DisplayName("Банк. карта")]
        public decimal Cashless
        {
            get => cashless;
            set
            {
                cashless = value;
                NotifyPropertyChanged(nameof(Cashless));
                NotifyPropertyChanged(nameof(IsPaid));
            }
        }

        private decimal online;
        [DataMember]
        [DisplayName("Онлайн")]
        public decimal Online
        {
            get => online;
            set
            {
                online = value;
                NotifyPropertyChanged(nameof(Online));
                NotifyPropertyChanged(nameof(IsPaid));
            }
        }

        private decimal discount;
        [DataMember]
        [DisplayName("Скидка")]
        public decimal Discount
        {
            get => discount;
            set
            {
                discount = value;
                NotifyPropertyChanged(nameof(Discount));
                NotifyPropertyChanged(nameof(IsPaid));
            }
        }

        /// <summary>
        /// A fraction of Invoice, not of Total: a discount of 15 on an invoice of 150 gives 0.1,
        /// which Payments formats with P0 as 10 %.
        /// </summary>
        [DataMember]
        [DisplayName("Скидка(%)")]
        public decimal DiscountPercentage
        {
            get
            {
                decimal invoice = Invoice;
                // An invoice of zero, such as an order whose items are all cancelled, yields zero
                // instead of dividing by zero.
                if (invoice == decimal.Zero) return decimal.Zero;
                return discount / invoice;
            }
            // The data contract serializer needs a setter; the value is always computed.
            private set { }
        }

        private decimal debt;
        [DataMember]
        [DisplayName("Долг")]
        public decimal Debt
        {
            get => debt;
            set
            {
                debt = value;
                NotifyPropertyChanged(nameof(Debt));
                NotifyPropertyChanged(nameof(IsPaid));
            }
        }

        private decimal returnMoney;
        [DataMember]
        [DisplayName("Сдача")]
        public decimal ReturnMoney
        {
            get => returnMoney;
            set
            {
                returnMoney = value;
                NotifyPropertyChanged(nameof(ReturnMoney));
            }
        }
        
        [DataMember]
        [DisplayName("Комментарии")]
        public string? Notes { get; set; }

        [DataMember]
        [DisplayName("OFD")]
        public bool OfdRegistered { get; set; }

        /// <summary>
        /// Товары заказа
        /// </summary>
        [DataMember]
        [DisplayName("Товары заказа")]
        public List<OrderItem> Items { get; set; }

        /// <summary>
        /// Has no DataMember, so it is never serialized; it lists only nonzero amounts, added in
        /// SortIndex order from 0 to 5.
        /// </summary>
        public List<OrderPayment> Payments
        {
            get
            {
                var list = new List<OrderPayment>();

                // The label embeds DiscountPercentage, so its text depends on the current Invoice
                // as well as on Discount.
                if (Discount != decimal.Zero)
                    list.Add(new OrderPayment { SortIndex = 0, Method = $"Скидка ({DiscountPercentage:P0})", Amount = Discount });

                if (Cash != decimal.Zero)
                    list.Add(new OrderPayment { SortIndex = 1, Method = "Наличными", Amount = Cash + ReturnMoney });
                
                if (Cashless != decimal.Zero)
                    list.Add(new OrderPayment { SortIndex = 2, Method = "Карточкой", Amount = Cashless });

                if (Online != decimal.Zero)
                    list.Add(new OrderPayment { SortIndex = 3, Method = "Онлайн", Amount = Online });
              
                if (ReturnMoney != decimal.Zero)
                    list.Add(new OrderPayment { SortIndex = 4, Method = "Сдача", Amount = ReturnMoney });

                if (Debt != decimal.Zero)
                    list.Add(new OrderPayment { SortIndex = 5, Method = "Долг", Amount = Debt });

                return list;
            }
        }

        /// <summary>
        /// Сумма без обслуживания
        /// </summary>
        [DisplayName("Итого")]
        public decimal Total
        {
            get
            {
                if (Items == null) return decimal.Zero;
                // Cancelled or deleted items are skipped: items of 50 and 30 plus a cancelled item
                // of 20 give 80.
                return Items.Where(s => s.State != OrderItemState.Cancelled && !s.IsDeleted).Sum(s => s.Sum);
            }
        }

        /// <summary>
        /// К оплате
        /// </summary>
        [DisplayName("К оплате")]
        public decimal Invoice => Total * (decimal.One + TableServicePercentage);

        /// <summary>
        /// Проверка на совпадения сумм
        /// </summary>
        public bool IsPaid => (Invoice - Discount) == (Cash - ReturnMoney + Cashless + Online + Debt);

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Every caller here passes a name; by the INotifyPropertyChanged convention, the empty
        /// default would mean that all properties changed.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName = "")
        {
            // With no subscriber, the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
