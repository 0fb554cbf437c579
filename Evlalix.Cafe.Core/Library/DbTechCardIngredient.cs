/*
 * Links two foods in TechCardIngredients, one as TechCard and one as Ingredient, with Brutto and
 * Netto quantities. Both links point at DbFood rows by Guid.
 */
using Evlalix.Cafe.Library.Models;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;

namespace Evlalix.Cafe.Core.Library
{
    [Table("TechCardIngredients")]
    public class DbTechCardIngredient
    {
        public Guid Id { get; set; }

        [ForeignKey("TechCard")]
        public Guid TechCardId { get; set; }

        public virtual DbFood TechCard { get; set; }

        [ForeignKey("Ingredient")]
        public Guid IngredientId { get; set; }

        public virtual DbFood Ingredient { get; set; }

        public decimal Brutto { get; set; }
        public decimal Netto { get; set; }

        /// <summary>
        /// Only this assembly can call GetModel. The ingredient's name and CostPrice come from the
        /// loaded Ingredient, falling back to an empty string and 0 when it was not loaded.
        /// </summary>
        [SuppressMessage("Style", "IDE0017:Simplify object initialization", Justification = "<Pending>")]
        internal TechCardIngredient GetModel()
        {
            var Model = new TechCardIngredient();
            Model.Id = this.Id;
            Model.TechCardId = this.TechCardId;
            Model.IngredientId = this.IngredientId;
            Model.Ingredient = this.Ingredient != null ? this.Ingredient.Name : "";
            Model.CostPrice = this.Ingredient != null ? this.Ingredient.CostPrice : 0M;
            Model.Brutto = Brutto;
            Model.Netto = Netto;
            return Model;
        }
    }
}
