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
        // The state in which the front end hands over a line to book and send to the kitchen
        [Description("Отправлено на кухню")]
        SendedToCook = 1,
        [Description("Отменен")]
        Cancelled = 255,
    }
}
