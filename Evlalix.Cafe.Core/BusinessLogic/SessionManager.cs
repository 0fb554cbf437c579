/*
 * Manages cashier work sessions in the database: opening one, finding a cashier's open session,
 * closing it, handing out order numbers from it, reading one session, and building a per-session
 * cash report. An open session is one whose ClosedTime has no value. GetNextOrderNumber needs an
 * open session, so New must have run for that cashier first, or the call throws. Each public
 * method opens its own CafeContext and disposes it before returning, and every exception is logged
 * through Logger.Write and then rethrown.
 */
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.SystemCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    public class SessionManager
    {
        public int GetNextOrderNumber(int cashierId)
        {
            try
            {
                using (var db = new CafeContext())
                {
                    // With no ordering, if a cashier has several open sessions, whichever one the
                    // database returns first is used.
                    var session = db.Sessions.Where(w => w.CashierId == cashierId && !w.ClosedTime.HasValue).FirstOrDefault();
                    if (session == null)
                    {
                        // With no open session there is nothing to number orders against, so the
                        // caller gets an exception instead of a number.
                        throw new Exception("Смена не открыто.");
                    }
                    var num = session.NextOrderNumber();
                    // Saving here persists whatever NextOrderNumber changed on the tracked session
                    // before the number is returned.
                    db.SaveChanges();
                    return num;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                // A bare throw rethrows the same exception with its stack trace, after it has been
                // logged.
                throw;
            }
        }

        public int? GetCurrentSessionId(int cashierId)
        {
            try
            {
                using (var db = new CafeContext())
                {
                    var session = db.Sessions.Where(w => w.CashierId == cashierId && !w.ClosedTime.HasValue).FirstOrDefault();
                    if (session == null)
                    {
                        // Returning null, not throwing, lets callers test whether a cashier
                        // currently has a session open.
                        return null;
                    }
                    return session.Id;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw;
            }
        }

        public int? GetLastSessionId(int cashierId)
        {
            try
            {
                using (var db = new CafeContext())
                {
                    // The cast to int? makes Max return null for a cashier with no sessions
                    // instead of failing on an empty sequence. Closed sessions count too, so this
                    // is the highest Id ever opened.
                    return db.Sessions.Where(w => w.CashierId == cashierId).Max(m => (int?)m.Id);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw;
            }
        }


        public void CloseCurrent(int cashierId)
        {
            try
            {
                using (var db = new CafeContext())
                {
                    // ToList loads the sessions before they are changed, and every open one is
                    // closed. With none open, SaveChanges has nothing to write.
                    foreach (var s in db.Sessions.Where(w => w.CashierId == cashierId && !w.ClosedTime.HasValue).ToList())
                    {
                        s.Close();
                    }
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw;
            }
        }

        public int New(int cashierId, string userName)
        {
            try
            {
                using (var db = new CafeContext())
                {
                    // New does not check for or close a session that is already open for this
                    // cashier.
                    var s = new Evlalix.Cafe.Core.Library.DbSession(cashierId, userName);
                    db.Sessions.Add(s);
                    db.SaveChanges();
                    // The database assigns Id during SaveChanges, so it is read only after the
                    // save.
                    return s.Id;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex, userName);
                throw;
            }
        }

        public Session Get(int sessionId)
        {
            try
            {
                using (var db = new CafeContext())
                {
                    var session = db.Sessions.Where(f => f.Id == sessionId).FirstOrDefault();
                    if (session == null)
                    {
                        return null;
                    }
                    // The entity is turned into a Session model while the context is still open.
                    return session.GetModel();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// BeginCash is the cash carried into a session: the cash of closed, undeleted orders plus
        /// all cash payments from this cashier's sessions with a lower Id. For example, earlier
        /// order cash of 500 and payments of +100 and -200 give 400. OutcomeCash sums only negative
        /// amounts, so it comes out zero or negative.
        /// </summary>
        public List<SessionTotals> Get(SessionFilter filter)
        {
            try
            {
                using (var db = new CafeContext())
                {
                    // Select(s => s) gives a query that the optional filters below can narrow with
                    // Where before anything runs.
                    var sessions = db.Sessions.Select(s => s);
                    // A null filter returns every session.
                    if (filter != null)
                    {
                        if (filter.SessionId.HasValue)
                        {
                            sessions = sessions.Where(w => w.Id == filter.SessionId.Value);
                        }
                        if (filter.CashierId.HasValue)
                        {
                            sessions = sessions.Where(w => w.CashierId == filter.CashierId.Value);
                        }
                        if (filter.DateFrom.HasValue)
                        {
                            // DateFrom is inclusive and DateTo exclusive on OpenedTime, so
                            // DateFrom = D and DateTo = D plus one day select the sessions opened
                            // on day D.
                            sessions = sessions.Where(w => w.OpenedTime >= filter.DateFrom.Value);
                        }
                        if (filter.DateTo.HasValue)
                        {
                            sessions = sessions.Where(w => w.OpenedTime < filter.DateTo.Value);
                        }
                    }

                    // Each total is one subquery in a single database query. Orders count only
                    // when Closed and not deleted. Payments count only when Type is Cash, and
                    // the sign of Amount tells deposits from withdrawals.
                    return sessions.Select(i => new SessionTotals()
                    {
                        Id = i.Id,
                        CashierId = i.CashierId,
                        OpenedTime = i.OpenedTime,
                        ClosedTime = i.ClosedTime,
                        UserName = i.UserName,
                        OrdersCount = db.Orders.Where(o => o.SessionId == i.Id && o.State == OrderState.Closed && !o.IsDeleted).Count(),
                        BeginCash = (from o in db.Orders join s in db.Sessions on o.SessionId equals s.Id where s.CashierId == i.CashierId && o.SessionId < i.Id && o.State == OrderState.Closed && !o.IsDeleted select o.Cash).Sum() +
                        (from p in db.Payments join s in db.Sessions on p.SessionId equals s.Id where s.CashierId == i.CashierId && p.SessionId < i.Id && p.Type == PaymentType.Cash select p.Amount).Sum(),
                        OrdersAmount = (from o in db.Orders where o.SessionId == i.Id && o.State == OrderState.Closed && !o.IsDeleted select o.Amount).Sum(),
                        OrdersCash = (from o in db.Orders where o.SessionId == i.Id && o.State == OrderState.Closed && !o.IsDeleted select o.Cash).Sum(),
                        OrdersCashless = (from o in db.Orders where o.SessionId == i.Id && o.State == OrderState.Closed && !o.IsDeleted select o.Cashless).Sum(),
                        OrdersOnline = (from o in db.Orders where o.SessionId == i.Id && o.State == OrderState.Closed && !o.IsDeleted select o.Online).Sum(),
                        IncomeCash = (from p in db.Payments where p.SessionId == i.Id && p.Type == PaymentType.Cash && p.Amount > 0 select p.Amount).Sum(),
                        OutcomeCash = (from p in db.Payments where p.SessionId == i.Id && p.Type == PaymentType.Cash && p.Amount < 0 select p.Amount).Sum()
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                // Failures in the report query are logged here and passed on to the caller.
                Logger.Write(ex);
                throw;
            }
        }
    }
}
