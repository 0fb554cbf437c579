/*
 * Reads and writes rows of the settings table, opening a fresh CafeContext for every lookup or
 * save, so each call is its own query or commit. The typed getters turn stored text into a string,
 * bool or int, falling back to a default when the row is missing or does not parse. Save inserts a
 * row for a new key or overwrites the existing one. A whole object can also be kept as serialized
 * text under the fixed key T.
 */
#region

using System;
using System.Linq;
using Evlalix.Cafe.Core.Helpers;
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Core.Services;

#endregion

namespace Evlalix.Cafe.Core.Settings
{
    public class SettingManager
    {
        public static DbSetting Find(string key)
        {
            try
            {
                using (var ctx = new CafeContext())
                {
                    // Returns null when no row has the key. The context is disposed on return, so
                    // the returned row is no longer tracked.
                    return ctx._Settings.Where(o => o.Key == key).FirstOrDefault();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        internal static void SaveType<T>(T settings, string title)
        {
            var strType = SerializeService.SerializeEntity(settings);
            // The key is always T, so a later SaveType with any type replaces the earlier one.
            Save(new DbSetting { Key = "T", Type = "T", Value = strType, Title = title });
        }

        internal static string GetStringByKey(string key, string def = "")
        {
            var set = Find(key);
            // A blank value counts as missing here. The bool and int getters fall back only on a
            // missing row or text that does not parse.
            if (set == null || string.IsNullOrWhiteSpace(set.Value))
            {
                return def;
            }
            return set.Value;
        }

        internal static bool GetBoolByKey(string key, bool def = false)
        {
            var set = Find(key);
            if (set == null)
            {
                return def;
            }
            bool result;
            // Save writes bools as True or False, which TryParse reads back regardless of case.
            if (bool.TryParse(set.Value, out result))
            {
                return result;
            }
            return def;
        }

        internal static int GetIntByKey(string key, int def = 0)
        {
            var set = Find(key);
            if (set == null)
            {
                return def;
            }
            int result;
            if (int.TryParse(set.Value, out result))
            {
                return result;
            }
            return def;
        }

        internal static T GetType<T>() where T : class, new()
        {
            var set = Find("T");
            if (set == null)
            {
                return new T();
            }

            return SerializeService.DeSerializeEntity<T>(set.Value);
        }

        public static void Save(DbSetting setting)
        {
            try
            {
                using (var ctx = new CafeContext())
                {
                    // Find looks the row up by its primary key value, which here is the setting
                    // key.
                    var set = ctx._Settings.Find(setting.Key);
                    if (set == null)
                    {
                        ctx._Settings.Add(setting);
                    }
                    else
                    {
                        set.Type = setting.Type;
                        set.Title = setting.Title;
                        set.Value = setting.Value;
                        set.Notes = setting.Notes;
                    }
                    ctx.SaveChanges();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static void Save(string key, object value)
        {
            // The value is stored as value.ToString(), so it must not be null.
            Save(new DbSetting(key, "", value.ToString(), "", ""));
        }
    }
}
