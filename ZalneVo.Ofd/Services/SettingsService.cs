/*
 * Stores per-cashier settings as DataContract XML in the settings table under a key built from the
 * cashier id. Loading a missing or blank row yields a fresh default Settings. Saving updates the
 * row if present or inserts it, with a fixed title. Every call opens and disposes its own context
 * on the session connection string, so each load and save is independent.
 */
using Evlalix.Cafe.Core.Library;
using ZalneVo.Ofd.Data;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace ZalneVo.Ofd.Services
{
    public static class SettingsService
    {
        public static Settings GetFromDb(int cashierId)
        {
            using (var _db = new DatabaseContext(Session.ConnectionString))
            {
                var id = GenerateId(cashierId);
                var dbSettings = _db.Settings.FirstOrDefault(f => f.Key == id);
                if (dbSettings == null || string.IsNullOrWhiteSpace(dbSettings.Value))
                    return new Settings();

                // Malformed XML in the row is not caught and throws from the serializer.
                return XMLHelper.DeSerializeEntity<Settings>(dbSettings.Value);
            }
        }
        public static void SaveToDb(int cashierId, Settings settings)
        {
            var id = GenerateId(cashierId);
            string xmlSetting = XMLHelper.SerializeEntity(settings);
            using (var _db = new DatabaseContext(Session.ConnectionString))
            {
                var dbSettings = _db.Settings.FirstOrDefault(f => f.Key == id);

                if (dbSettings == null)
                {
                    // Type is set to the same key string as Key.
                    dbSettings = new DbSetting() { Key = id, Type = id, Value = xmlSetting, Title = "OFD Settings", Notes = "" };
                    _db.Settings.Add(dbSettings);
                    _db.SaveChanges();
                    return;
                }

                dbSettings.Value = xmlSetting;
                _db.SaveChanges();
            }
        }

        /// <summary>
        /// For cashier 5 the key is "VIRTUAL_CASHIER_5".
        /// </summary>
        private static string GenerateId(int cashierId) => string.Format("VIRTUAL_CASHIER_{0}",cashierId);
    }
}
