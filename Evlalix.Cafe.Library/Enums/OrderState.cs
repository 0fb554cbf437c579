/*
 * Stages of an order as byte codes, from reserved through open and to-pay to closed or cancelled,
 * each with a display label.
 */
using System.ComponentModel;

namespace Evlalix.Cafe.Library.Enums
{
    public enum OrderState : byte
    {
        [Description("Стол заказан")]
        Reserved = 0,
        [Description("Открыт")]
        InProcess = 1,
        [Description("К оплате")]
        ToPay = 10,
        [Description("Закрыт")]
        Closed = 100,
        [Description("Отменен")]
        Cancelled = 255,
    }
}
