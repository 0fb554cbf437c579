/*
 * One stock movement of a food item: which item and category, when and by whom, with an optional
 * remaining amount, amount received and amount written off, plus notes. Serialized as a data
 * contract, with display names for its columns.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using EVLALIX.Library.SystemModels;
using Evlalix.Cafe.Library.Enums;

namespace Evlalix.Cafe.Library.Models
{
    [DataContract]
    public class ProductFlow : BaseModel<Guid>
    {
        public ProductFlow() : base() { }
        public ProductFlow(IBaseModel<Guid> baseModel) : base(baseModel) { }

        [DataMember()]
        public Guid FoodId { get; set; }
        [DataMember()]
        [DisplayName("Категория")]
        public string FoodCategory { get; set; }
        [DataMember()]
        [DisplayName("Товар")]
        public string Food { get; set; }
        [DataMember()]
        [DisplayName("Дата и время")]
        public DateTime DateTime { get; set; }
        [DataMember()]
        [DisplayName("Пользователь")]
        public string UserName { get; set; }
        /// <summary>
        /// The three amounts are nullable, so a record may carry any of them; null is distinct from
        /// zero.
        /// </summary>
        [DataMember()]
        [DisplayName("Остаток")]
        public decimal? Rest { get; set; }
        [DataMember()]
        [DisplayName("Приход")]
        public decimal? Income { get; set; }
        [DataMember()]
        [DisplayName("Списание")]
        public decimal? WriteOff { get; set; }
        [DataMember()]
        [DisplayName("Комментарии")]
        public string Notes { get; set; }
    }
}
