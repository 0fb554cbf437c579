/*
 * Writes an audit trail alongside every save. Before saving, it walks the context's tracked
 * entries that are added, deleted or modified, and builds one DbSensitiveInformationAudit per
 * entry. Each audit holds the user's name and IP, the entity's type name, and one data row per
 * property value. The audit records are added to the same context, so the single SaveChanges call
 * then writes them together with the audited changes. Validation and other save failures are
 * logged and rethrown.
 */
using EVLALIX.Core.Library.Audit;
using EVLALIX.Library.Enums;
using EVLALIX.Library.Models.Security;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace EVLALIX.Core.SystemCore
{
    /// <summary>
    /// Keeps no state between calls apart from the context and user given at construction, so one
    /// instance can audit several saves for the same user.
    /// </summary>
    internal class AuditManager<TContext> where TContext : DbContext, new()
    {
        /// <summary>
        /// Provides the context whose changes are audited and to which the audit records are added.
        /// </summary>
        private DataAccessHelper<TContext> _DataAccess;
        /// <summary>
        /// Supplies the user name and IP stamped on each audit, and the identity passed to the
        /// logger on failure.
        /// </summary>
        private User _User;

        internal AuditManager(DataAccessHelper<TContext> dataAccess, User user)
        {
            this._DataAccess = dataAccess;
            this._User = user;
        }

        internal int AuditAndSaveChanges()
        {
            // Runs change detection first so that edited properties have moved their entries to
            // Modified before the states are read below.
            this._DataAccess._Context.ChangeTracker.DetectChanges();

            // Unchanged and detached entries are skipped, so they produce no audit record.
            foreach (var entity in this._DataAccess._Context.ChangeTracker.Entries().Where(p => p.State == EntityState.Added
                     || p.State == EntityState.Deleted
                     || p.State == EntityState.Modified))
            {
                switch (entity.State)
                {
                    case EntityState.Added:
                        this.auditCreateOperation(entity);
                        break;
                    case EntityState.Deleted:
                        this.auditDeleteOperation(entity);
                        break;
                    case EntityState.Modified:
                        this.auditUpdateOperation(entity);
                        break;
                }
            }

            try
            {
                // The returned count comes from SaveChanges and so includes the audit records
                // added above, not just the user's own changes.
                return this._DataAccess._Context.SaveChanges();
            }
            catch (DbEntityValidationException dbEx)
            {
                // Builds one "Property: message" line for each validation error across all failing
                // entities.
                var validationErrors = dbEx.EntityValidationErrors.ToList();
                var messageError = new StringBuilder();

                foreach (var errors in validationErrors)
                    foreach (var error in errors.ValidationErrors)
                        messageError.AppendLine(error.PropertyName + ": " + error.ErrorMessage);

                Logger.Write(messageError.ToString(), EventLogEntryType.Error);

                // A bare throw rethrows the original exception with its stack trace after it has
                // been logged.
                throw;
            }
            catch (Exception ex)
            {
                Logger.Write(ex, this._User);
                throw;
            }
        }

        private void auditCreateOperation(DbEntityEntry entry)
        {

            // The audit header for a new entity: the action, local time, the user truncated to 20
            // characters, and the type name truncated to 100.
            DbSensitiveInformationAudit sensitiveInformationAudit = new DbSensitiveInformationAudit();
            sensitiveInformationAudit.Id = Guid.NewGuid();
            sensitiveInformationAudit.Action = SensitiveInformationAuditAction.Create;
            sensitiveInformationAudit.ModifiedOn = DateTime.Now;
            sensitiveInformationAudit.UserName = cut(_User.UserName, 20);
            sensitiveInformationAudit.IPAddress = cut(_User.IPAddress, 20);
            sensitiveInformationAudit.ProtectedObjectId = cut(this.GetEntityId(entry), 100);

            foreach (var propertyName in entry.CurrentValues.PropertyNames)
            {
                // The rowguid column becomes the audit's AuditedObjectId rather than a data row.
                if (propertyName == "rowguid")
                {
                    sensitiveInformationAudit.AuditedObjectId = entry.CurrentValues.GetValue<Guid?>(propertyName);
                }
                else
                {
                    var newValue = entry.CurrentValues.GetValue<object>(propertyName);

                    // Null properties get no row on create, so only values actually set appear.
                    if (newValue != null)
                    {
                        var strNewValue = newValue != null ? newValue.ToString() : string.Empty;

                        // Strings over 1024 characters are replaced by a fixed message, then
                        // everything is cut to 50; a 60-character value keeps its first 50
                        // characters.
                        sensitiveInformationAudit.SensitiveInformationAuditDatas.Add(new DbSensitiveInformationAuditData()
                        {
                            Id = Guid.NewGuid(),
                            PropertyName = cut(propertyName, 50),
                            OldValue = cut(string.Empty, 50),
                            NewValue = cut(newValue != null ? (strNewValue.Length <= 1024 ? strNewValue : "The data more than 1024 symbols.") : "null", 50)
                        });
                    }
                }
            }
            this._DataAccess._Context.Set<DbSensitiveInformationAudit>().Add(sensitiveInformationAudit);
        }

        private void auditDeleteOperation(DbEntityEntry entry)
        {
            DbSensitiveInformationAudit sensitiveInformationAudit = new DbSensitiveInformationAudit();
            sensitiveInformationAudit.Id = Guid.NewGuid();
            sensitiveInformationAudit.Action = SensitiveInformationAuditAction.Delete;
            sensitiveInformationAudit.ModifiedOn = DateTime.Now;
            sensitiveInformationAudit.UserName = cut(_User.UserName, 20);
            sensitiveInformationAudit.IPAddress = cut(_User.IPAddress, 20);
            sensitiveInformationAudit.ProtectedObjectId = cut(this.GetEntityId(entry), 100);

            // Deletion reads OriginalValues, so the row records what was removed, with NewValue
            // left empty.
            foreach (var propertyName in entry.OriginalValues.PropertyNames)
            {
                if (propertyName == "rowguid")
                {
                    sensitiveInformationAudit.AuditedObjectId = entry.OriginalValues.GetValue<Guid?>(propertyName);
                }
                else
                {
                    var oldValue = entry.OriginalValues.GetValue<object>(propertyName);

                    if (oldValue != null)
                    {
                        var strOldValue = oldValue != null ? oldValue.ToString() : string.Empty;

                        sensitiveInformationAudit.SensitiveInformationAuditDatas.Add(new DbSensitiveInformationAuditData()
                                                                                     {
                                                                                         Id = Guid.NewGuid(),
                                                                                         PropertyName = cut(propertyName, 50),
                                                                                         OldValue = cut(oldValue != null ? (strOldValue.Length <= 1024 ? strOldValue : "The data more than 1024 symbols.") : "null", 50),
                                                                                         NewValue = string.Empty
                                                                                     });
                    }
                }
            }
            this._DataAccess._Context.Set<DbSensitiveInformationAudit>().Add(sensitiveInformationAudit);
        }

        private void auditUpdateOperation(DbEntityEntry entry)
        {
            DbSensitiveInformationAudit sensitiveInformationAudit = new DbSensitiveInformationAudit();
            sensitiveInformationAudit.Id = Guid.NewGuid();
            sensitiveInformationAudit.Action = SensitiveInformationAuditAction.Update;
            sensitiveInformationAudit.ModifiedOn = DateTime.Now;
            sensitiveInformationAudit.UserName = cut(_User.UserName, 20);
            sensitiveInformationAudit.IPAddress = cut(_User.IPAddress, 20);
            sensitiveInformationAudit.ProtectedObjectId = cut(this.GetEntityId(entry), 100);

            // Compares each property's original value with its current one; rowguid is taken from
            // the current values.
            foreach (var propertyName in entry.OriginalValues.PropertyNames)
            {
                if (propertyName == "rowguid")
                {
                    sensitiveInformationAudit.AuditedObjectId = entry.CurrentValues.GetValue<Guid?>(propertyName);
                }
                else
                {
                    var originalValue = entry.OriginalValues.GetValue<object>(propertyName);
                    var currentValue = entry.CurrentValues.GetValue<object>(propertyName);
                    var strOriginalValue = originalValue != null ? originalValue.ToString() : string.Empty;
                    var strCurrentValue = currentValue != null ? currentValue.ToString() : string.Empty;

                    // Object.Equals compares boxed values by value, so an int 5 against 5 gives no
                    // row; null against null is equal too, while a value changed to null is
                    // written as "null".
                    if (!Object.Equals(originalValue, currentValue))
                    {
                        sensitiveInformationAudit.SensitiveInformationAuditDatas.Add(new DbSensitiveInformationAuditData()
                        {
                            Id = Guid.NewGuid(),
                            PropertyName = cut(propertyName, 50),
                            OldValue = cut(originalValue != null ? (strOriginalValue.Length <= 1024 ? strOriginalValue : "The data more than 1024 symbols.") : "null", 50),
                            NewValue = cut(currentValue != null ? (strCurrentValue.Length <= 1024 ? strCurrentValue : "The data more than 1024 symbols.") : "null", 50)
                        });
                    }
                }
            }
            this._DataAccess._Context.Set<DbSensitiveInformationAudit>().Add(sensitiveInformationAudit);
        }

        /// <summary>
        /// Uses the name from a [Table] attribute, including one inherited from a base class, if
        /// there is one; otherwise it derives a name from the class hierarchy.
        /// </summary>
        private string GetTableName(DbEntityEntry entry)
        {
            var tableAttribute = entry.Entity.GetType().GetCustomAttributes(typeof(TableAttribute), true).SingleOrDefault() as TableAttribute;

            if (tableAttribute != null)
            {
                return tableAttribute.Name;
            }

            Type entityType = entry.Entity.GetType();

            // Climbs base types until the parent is Object or BaseObject, returning the class just
            // below that root.
            while (entityType.BaseType.Name != "Object" && entityType.BaseType.Name != "BaseObject")
            {
                entityType = entityType.BaseType;
            }

            return entityType.Name;
        }

        /// <summary>
        /// Gives the full name of the class directly beneath one of the four named roots, so a
        /// subclass is recorded under the root-level entity class.
        /// </summary>
        private string GetEntityId(DbEntityEntry entry)
        {
            Type entityType = entry.Entity.GetType();

            // Example: for B : A with A : BaseObject, the loop moves from B to A, then stops
            // because A's base is BaseObject, and A's full name is returned.
            while (entityType.BaseType.Name != "Object" && entityType.BaseType.Name != "BaseObject" 
                && entityType.BaseType.Name != "BaseObject`1" && entityType.BaseType.Name != "DocBase")
            {
                entityType = entityType.BaseType;
            }
            return entityType.FullName;
        }

        /// <summary>
        /// Truncates to at most count characters; null, empty or whitespace-only strings come back
        /// unchanged whatever their length.
        /// </summary>
        private static string cut(string value, int count)
        {
            // Example: cut("abcdef", 4) gives "abcd", while cut("abc", 4) gives "abc".
            if (!string.IsNullOrWhiteSpace(value) && value.Length > count)
            {
                value = value.Substring(0, count);
            }
            return value;
        }
    }
}
