/*
 * Per-category sales row that carries sold units, revenue and profit as plain stored values, with
 * nothing derived.
 */
using Evlalix.Cafe.Library.Enums;
using EVLALIX.Library.SystemModels;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Evlalix.Cafe.Library.ReportModels
{
    [DataContract]
    public class ReportFoodCategory
    {
        #region Properties

        /// <summary>
        /// The class is a DataContract and Id has no DataMember, so the data contract serializer
        /// leaves Id out.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Категория
        /// </summary>
        [DataMember]
        [DisplayName("Название")]
        public string Name { get; set; }

        [DataMember]
        [DisplayName("Количество проданных единиц")]
        public decimal QuantityOfSoldUnits { get; set; }

        [DataMember]
        [DisplayName("Выручка")]
        public decimal Revenue { get; set; }

        [DataMember]
        [DisplayName("Доход")]
        public decimal Profit { get; set; }

        #endregion
    }
}
