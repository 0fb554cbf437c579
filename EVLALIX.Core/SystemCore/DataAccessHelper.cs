/*
 * Lazily creates and caches one DbContext of the given type, creates its database with initial
 * data when none exists, and disposes the cached context. Reads of _Context create the context on
 * first use and return that same object until CreateDataBaseIfNotExist clears it. Dispose releases
 * whatever context is still cached. Errors during database creation are logged and rethrown as a
 * FaultException.
 */
using System;
using System.Data.Entity;
using System.Diagnostics;
using EVLALIX.Library.Enums;
using EVLALIX.Core.Helpers;
using System.ServiceModel;

namespace EVLALIX.Core.SystemCore
{
    public sealed class DataAccessHelper<TContext> : IDisposable where TContext : DbContext, new()
    {
        /// <summary>
        /// The new() constraint lets the getter build the context with its parameterless
        /// constructor; every later read returns the cached object.
        /// </summary>
        public TContext _Context
        {
            get
            {
                if (instance == null)
                {
                    instance = new TContext();
                    if (instance == null)
                    {
                        throw new Exception(ActionResults.CreateDataContextOnDaoError.ToDescription());
                    }
                }

                return instance;
            }
        }

        internal void CreateDataBaseIfNotExist()
        {
            try
            {
                // The using block disposes the cached instance itself at its end, not a separate
                // copy, so the helper forgets it then and a later read creates a new one.
                using (var context = _Context)
                {
                    if (context.Database.Exists() == false)
                    {
                        // В случае ненайденой БД, создаём БД и внедряем ей изначальные данные.
                        Logger.Write("Создание базы данных...", EventLogEntryType.Information);

                        context.Database.Create();

                        // This reads the same cached context the using block holds, so the initial
                        // data goes through the context that just created the database.
                        PrimaryData.InsertPrimaryData(_Context);

                        Logger.Write($"Базы данных успешно создано с названием \"{context.Database.Connection.Database}\"",
                            EventLogEntryType.Information);
                    }
                }
                // Clearing the field stops later reads from returning the context the using block
                // already disposed.
                instance = null;
            }
            catch (Exception err)
            {
                Logger.Write("При попытке создания базы данных произошла ошибка: " + err, EventLogEntryType.Error);
                // The caller gets only a fixed message, while the full exception text goes to the
                // log.
                throw new FaultException(ActionResults.COULD_NOT_CREATE_DB.ToDescription());
            }
        }

        #region IDisposable Implementation     

        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The flag makes every Dispose call after the first do nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    instance?.Dispose();
                }

                disposed = true;
            }
        }

        private TContext instance;

        #endregion
    }
}
