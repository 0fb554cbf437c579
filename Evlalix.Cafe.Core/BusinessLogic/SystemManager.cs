/*
 * Throws when the local clock and the database server's clock differ by more than five minutes.
 */
using Evlalix.Cafe.Core.Library;
using System;
using System.Linq;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    public class SystemManager
    {
        public static void ThrowIfTimeNotSynced()
        {
            using(CafeContext context = new CafeContext())
            {
                DateTime dbServerDate = context.Database.SqlQuery<DateTime>("SELECT GETDATE()").First();
                // The difference counts in either direction, and exactly five minutes passes.
                // Example: local 10:07 against server 10:00 is 7 minutes apart and throws.
                if(Math.Abs((DateTime.Now-dbServerDate).TotalMinutes)>5)
                {
                    throw new Exception("Время базы данных и время компьютера отличается больше чем на 5 минут." + Environment.NewLine +
                                        "Пожалуйста, исправьте время компьютера.");
                }
            }
        }
    }
}
