/*
 * Byte codes for kinds of menu entries (product, tech card, ingredient, combo and time-priced
 * item), each with a display label.
 */
using System.ComponentModel;

namespace Evlalix.Cafe.Library.Models
{
    public enum FoodType : byte
    {
        [Description("Товар")]
        Product = 0,
        [Description("Техно карта")]
        TechCard = 1,
        [Description("Ингредиент")]
        Ingredient = 2,
        [Description("Combo")]
        Combo = 4,
        [Description("Цена за время")]
        ItemForTime = 10
    }
}
