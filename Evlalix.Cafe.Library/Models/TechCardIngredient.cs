/*
 * One ingredient line of a tech card: it links a card id to an ingredient id and carries a cost
 * price, gross and net amounts, a sort order and a Checked flag.
 */
using EVLALIX.Library.SystemModels;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Evlalix.Cafe.Library.Models;
public class TechCardIngredient
{
    #region
    public Guid Id { get; set; }
    public Guid TechCardId { get; set; }
    public Guid IngredientId { get; set; }
    /// <summary>
    /// A flag with no caption, so a display shows the property name.
    /// </summary>
    public bool Checked { get; set; }
    [DisplayName("Ингредиент")]
    public string Ingredient { get; set; } = null!;

    [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "#,0.####")]
    [DisplayName("Себестоимость")]
    public decimal CostPrice { get; set; }

    public int SortOrder { get; set; }

    [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "#,0.####")]
    [DisplayName("Брутто")]
    public decimal Brutto { get; set; }

    [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "#,0.####")]
    [DisplayName("Нетто")]
    public decimal Netto { get; set; }
    #endregion
}
