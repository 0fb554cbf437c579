/*
 * Stores one application setting as a string Value under a string Key in the _Settings table, with
 * a Type label, title and notes. The full constructor rejects a null key or value; the
 * parameterless one leaves every field null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Evlalix.Cafe.Core.Library
{
    [Table("_Settings")]
    public class DbSetting
    {
        public DbSetting()
        {
        }

        public DbSetting(string key, string type, string value, string title, string notes)
        {
            Key = key ?? throw new ArgumentNullException(nameof(key));
            Type = type;
            Value = value ?? throw new ArgumentNullException(nameof(value));
            Title = title;
            Notes = notes;
        }

        /// <summary>
        /// Key is the primary key, so each setting name can appear only once.
        /// </summary>
        [Key]
        [StringLength(50)]
        public string Key { get; set; }
        [StringLength(50)]
        public string Type { get; set; }
        public string Value { get; set; }
        [StringLength(50)]
        public string Title { get; set; }
        [StringLength(250)]
        public string Notes { get; set; }
    }
}
