/*
 * Maps a payment row in Payments: type, time, amount, the session it belongs to, an optional order
 * and client, and the user who took it. GetModel copies these into the library Payment model.
 */
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.Library;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evlalix.Cafe.Core.Library
{
    [Table("Payments")]
    public class DbPayment : BaseObject<int>
    {
        public DbPayment()
            : base()
        {
        }
        public DbPayment(int Id)
            : base(Id)
        {
        }
        public int SessionId { get; set; }
        public PaymentType Type { get; set; }
        public DateTime DateTime { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// OrderId has no ForeignKey attribute or navigation, so no order object is reachable from
        /// a payment, only this number.
        /// </summary>
        public int? OrderId { get; set; }
        [ForeignKey("Client")]
        public int? ClientId { get; set; }
        public virtual DbClient Client { get; set; }
        [Required]
        [StringLength(50)]
        public string UserName { get; set; }
        [StringLength(250)]
        public string Notes { get; set; }

        /// <summary>
        /// ClientId and Client are not copied into the model.
        /// </summary>
        public Payment GetModel()
        {
            var x = new Evlalix.Cafe.Library.Models.Payment(this);
            x.SessionId = this.SessionId;
            x.Type = this.Type;
            x.DateTime = this.DateTime;
            x.Amount = this.Amount;
            x.OrderId = this.OrderId;
            x.UserName = this.UserName;
            x.Notes = this.Notes;
            return x;
        }
    }
}
