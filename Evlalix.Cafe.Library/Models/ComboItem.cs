/*
 * One row of a combo, linking a combo id to an item id and carrying the item's name, price and
 * quantity.
 */
using EVLALIX.Library.SystemModels;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Evlalix.Cafe.Library.Models
{
    public class ComboItem
    {
        #region Properties
        public int Id { get; set; }
        public Guid ComboId { get; set; }
        public Guid ItemId { get; set; }

        [DisplayName("Товар")]
        public string Item { get; set; } = null!;

        /// <summary>
        /// The format groups thousands and keeps at most four decimals, so 1234.5 shows as 1,234.5,
        /// and it applies while editing as well.
        /// </summary>
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "#,0.####")]
        [DisplayName("Цена")]
        public decimal Price { get; set; }

        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "#,0.####")]
        [DisplayName("Количество")]
        public decimal Quantity { get; set; }
        #endregion
    }
}
