/*
 * Byte codes for how an order is served (by waiter, pickup, self-service or delivery), each with a
 * display label.
 */
using System.ComponentModel;

namespace Evlalix.Cafe.Library.Enums
{
    public enum ServiceType : byte
    {
        [Description("C официантом")]
        ByWaiter = 0,
        [Description("Самовывоз")]
        Pickup = 1,
        [Description("Самообслуживание")]
        SelfService = 2,
        [Description("Доставка")]
        Delivery = 3,
    }
}
