/*
 * Reads every cashier row not flagged IsDeleted from a new CafeContext and returns them as library
 * Cashier models. Any exception is logged and then rethrown unchanged.
 */
using EVLALIX.Core.SystemCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    public class CashierManager
    {
        public List<Evlalix.Cafe.Library.Models.Cashier> GetCashiers()
        {
            try
            {
                using (var db = new CafeContext())
                {
                    var query = from c in db.Cashiers
                                where !c.IsDeleted
                                select c;
                    var models = new List<Evlalix.Cafe.Library.Models.Cashier>();
                    // ToList runs the query once before mapping, and mapping happens inside the
                    // using block while the context is still open. No matching rows give an empty
                    // list, not null.
                    foreach (var item in query.ToList())
                    {
                        models.Add(item.GetModel());
                    }
                    return models;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex, "");
                throw;
            }
        }
    }
}
