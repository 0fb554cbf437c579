/*
 * Link row in ComboItems that joins a combo to one of the foods it contains, with a price and
 * quantity for that item. Both ends are DbFood rows reached through Guid foreign keys, and
 * GetModel flattens the row into the shared ComboItem model.
 */
using Evlalix.Cafe.Library.Models;
using System;
using System.ComponentModel.DataAnnotations.Schema;


namespace Evlalix.Cafe.Core.Library
{
    [Table("ComboItems")]
    public class DbComboItem
    {
        public int Id { get; set; }

        [ForeignKey(nameof(Combo))]
        public Guid ComboId { get; set; }
        public virtual DbFood Combo { get; set; }

        [ForeignKey(nameof(Item))]
        public Guid ItemId { get; set; }
        public virtual DbFood Item { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }

        /// <summary>
        /// The item's name is copied only when the Item navigation is loaded; otherwise the model
        /// gets an empty string.
        /// </summary>
        internal ComboItem GetModel()
        {
            return new ComboItem()
            {
                Id = Id,
                ComboId = ComboId,
                ItemId = ItemId,
                Price = Price,
                Quantity = Quantity,
                Item = this.Item != null ? this.Item.Name : ""
            };
        }
    }
}
