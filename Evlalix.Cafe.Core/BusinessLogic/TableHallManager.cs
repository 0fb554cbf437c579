/*
 * Creates, removes, reads and renames table halls, each call opening its own CafeContext and
 * logging then rethrowing any exception. GetHallName looks names up from a static id-to-name map
 * that it builds lazily from the static Get. New and Edit clear that map so the next lookup
 * reloads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.SystemCore;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    public class TableHallManager
    {
        #region[Fields]
        /// <summary>
        /// Hall id to name. It is filled from all halls on the first GetHallName call, and again
        /// on the first one after a hall is created or renamed.
        /// </summary>
        static Dictionary<int, string> _cachedHalls;
        #endregion[Fields]

        public TableHall New(string name)
        {
            try
            {
                using (var context = new CafeContext())
                {
                    var dbTableHall = new DbTableHall(name);
                    context.TableHalls.Add(dbTableHall);
                    context.SaveChanges();
                    // Dropping the map makes the next GetHallName rebuild it, so the new hall's
                    // name is found.
                    _cachedHalls = null;
                    return (new TableHall{ Id = dbTableHall.Id, Name = dbTableHall.Name});
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw;
            }
        }

        public void Remove(int hallId)
        {
            try
            {
                using (var context = new CafeContext())
                {
                    // A hall that still has tables is refused; the exception is logged by the
                    // catch below and rethrown to the caller.
                    if (context.Tables.Any(a => a.HallId == hallId))
                        throw new Exception("Зал не пустой.");
                    var dbTableHall = context.TableHalls.FirstOrDefault(f => f.Id == hallId);
                    // An id with no hall is ignored, so removing a hall twice is not an error.
                    if (dbTableHall == null) return;
                    context.TableHalls.Remove(dbTableHall);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw;
            }
        }

        public TableHall Get(int hallId)
        {
            try
            {
                using (var context = new CafeContext())
                {

                    // Gives null when no hall has the id, because FirstOrDefault finds nothing.
                    return
                        context.TableHalls.Where(h => h.Id == hallId)
                        .Select(h => (new TableHall { Id = h.Id, Name = h.Name }))
                        .FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw;
            }
        }

        public static List<TableHall> Get()
        {
            try
            {
                using (var context = new CafeContext())
                {
                    return
                        context.TableHalls
                        .Select(h => (new TableHall { Id = h.Id, Name = h.Name }))
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw;
            }
        }

        internal void Edit(TableHall hall)
        {
            try
            {
                using (var context = new CafeContext())
                {
                    // If no hall has the id, Find gives null and the Edit call below throws; that
                    // exception is logged and rethrown.
                    var dbHall = context.TableHalls.Find(hall.Id);
                    dbHall.Edit(hall.Name);
                    context.SaveChanges();
                    _cachedHalls = null;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                throw;
            }
        }

        public static string GetHallName(int hallId)
        {
            // A null map is rebuilt from every hall in one query; ToDictionary would throw on
            // duplicate ids.
            if (_cachedHalls == null)
                _cachedHalls = Get().ToDictionary(s => s.Id, k => k.Name);
            if(_cachedHalls.ContainsKey(hallId))
                return _cachedHalls[hallId];
            // An unknown id gives an empty string rather than an exception, e.g. with the map {1:
            // "Main"}, id 2 returns "".
            return "";
        }
    }
}
