/*
 * A money movement in a session, optionally tied to an order and a client; the sign of Amount
 * tells income from expense. PropertyChanged is exposed for binding.
 */
using System;
using System.ComponentModel;
using EVLALIX.Library.SystemModels;

namespace Evlalix.Cafe.Library.Models
{
    /// <summary>
    /// No member has the value 0, so a Payment whose Type is never set holds an unnamed value.
    /// </summary>
    public enum PaymentType : byte
    {
        Cash = 1,
        Card = 2,
    }

    public class Payment : BaseModel<int>, INotifyPropertyChanged
    {
        public Payment() : base() { }
        public Payment(IBaseModel<int> baseModel) : base(baseModel) { }

        public int SessionId { get; set; }
        public PaymentType Type { get; set; }
        public DateTime DateTime { get; set; }
        public decimal Amount { get; set; }
        public int? OrderId { get; set; }
        public int? ClientId { get; set; }
        public string Client { get; set; }
        public string UserName { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// Zero counts as an expense (Расход), since only positive amounts are income.
        /// </summary>
        public string OperationType => Amount > 0 ? "Приход" : "Расход";

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
