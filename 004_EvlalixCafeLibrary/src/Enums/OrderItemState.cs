using System.ComponentModel;

namespace Evlalix.Cafe.Library.Enums
{
    /// <summary>
    /// Stored as a byte. Cancelled lines count as zero in OrderItem.Sum.
    /// </summary>
    public enum OrderItemState : byte
    {
        [Description("Редактирование")]
        Editing = 0,
        [Description("Заказано")]
        Ordered = 100,
        [Description("Отменен")]
        Cancelled = 255,
    }
}
