/*
 * Stores payments against the cashier's current cash session, lists distinct payment notes, and
 * sums a set of payments into totals. PaymentManager maps between Payment models and DbPayment
 * entities through the base manager's GetEntity and GetModel overrides, and it writes through the
 * shared data-access context. PaymentTotals is a plain holder whose income and outcome are fixed
 * at construction.
 */
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.SystemCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    class PaymentManager : BaseManager<DbPayment, int, Payment, CafeContext>
    {
        internal PaymentManager(string SessionId) : base(SessionId)
        {
            // Both constructors turn auditing off for this manager.
            Audit = false;
        }

        internal PaymentManager(string SessionId, DataAccessHelper<CafeContext> dataAccess) : base(SessionId, dataAccess)
        {
            Audit = false;
        }

        /// <summary>
        /// With a null model, the passed entity comes back unchanged, possibly null. Otherwise a
        /// new entity keyed by model.Id is created only when none is given, and every listed field
        /// is copied over.
        /// </summary>
        protected override DbPayment GetEntity(Payment model, DbPayment entity = null)
        {
            if (model != null)
            {
                if (entity == null)
                {
                    entity = new DbPayment(model.Id);
                }
                entity.SessionId = model.SessionId;
                entity.Type = model.Type;
                entity.DateTime = model.DateTime;
                entity.Amount = model.Amount;
                entity.OrderId = model.OrderId;
                entity.ClientId = model.ClientId;
                entity.UserName = model.UserName;
                entity.Notes = model.Notes;
            }
            return entity;
        }

        protected override Payment GetModel(DbPayment entity)
        {
            if (entity != null)
            {
                return entity.GetModel();
            }
            return null;
        }

        public List<String> GetNotes()
        {
            try
            {
                // Grouping by Notes yields one entry per distinct value, including a null entry
                // when some payments have no notes.
                return _DataAccess._Context.Payments
                .GroupBy(p => p.Notes)
                .Select(uniqueNotes => uniqueNotes.Key)
                .ToList();
            }
            catch (Exception ex)
            {
                Logger.Write(ex, _User);
                throw;
            }
        }

        public void SavePayment(Payment payment)
        {
            try
            {
                // A cashier number is required. A session is found for that cashier or opened
                // under the current user, and the caller's payment object is overwritten with that
                // session id and user name before it is saved.
                if (!AppSettings.CashierId.HasValue)
                {
                    throw new Exception("Номер касса не найдена.");
                }
                SessionManager sessionManager = new SessionManager();
                var sessionId = sessionManager.GetCurrentSessionId(AppSettings.CashierId.Value);
                if (!sessionId.HasValue)
                {
                    sessionId = sessionManager.New(AppSettings.CashierId.Value, _User.UserName);
                }
                payment.SessionId = sessionId.Value;
                payment.UserName = _User.UserName;
                _DataAccess._Context.Payments.Add(GetEntity(payment));
                _DataAccess._Context.SaveChanges();
            }
            catch (Exception ex)
            {
                Logger.Write(ex, _User);
                throw;
            }
        }
    }

    public class PaymentTotals
    {
        public PaymentTotals(decimal cash, decimal card, decimal online,
            List<Payment> payments)
        {
            this.Cash = cash;
            this.Card = card;
            this.Online = online;
            if (payments == null)
                throw new ArgumentNullException("payments");
            this.Payments = payments;
            // Income sums the positive amounts and Outcome the negative ones, so Outcome is zero
            // or below. Both are computed once here and do not follow later changes to Payments.
            Income = Payments.Sum(s => s.Amount > 0 ? s.Amount : 0);
            Outcome = Payments.Sum(s => s.Amount < 0 ? s.Amount : 0);
        }
        public decimal Cash { set; get; }
        public decimal Card { set; get; }
        public decimal Online { set; get; }
        public decimal Income { get; private set; }
        public decimal Outcome { get; private set; }
        public decimal Summary
        {
            get
            {
                // Card and Online are not part of the sum. Example: Cash 100 with payments of +30
                // and -20 gives Income 30, Outcome -20 and Summary 110.
                return Cash + Income + Outcome;
            }
        }
        public List<Payment> Payments { set; get; }
    }
}
