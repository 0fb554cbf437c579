/*
 * Permission codes a cafe user role can hold, each with a Russian display label in its Description
 * attribute; the OrderDiscount, FoodEdit, ProductInOut, PaymentCreate, SessionOpenClose and
 * ReportAccess codes are fixed by explicit values.
 */
using System.ComponentModel;

namespace Evlalix.Cafe.Core.BusinessLogic
{
    public enum RolePermissions
    {
        [Description("Заказ: Оплата")]
        OrderPay,
        [Description("Заказ: Отмена")]
        OrderItemCancel,
        [Description("Заказ: Смена официанта")]
        OrderChangeWaiter,
        [Description("Заказ: Убрать процент за обслуживание")]
        OrderDeleteServicePercentage,
        [Description("Заказ: Сменит столик")]
        OrderChangeTable,
        /// <summary>
        /// The five members above take the implicit values 0 to 4, so inserting or reordering any
        /// of them shifts their numbers.
        /// </summary>
        [Description("Заказ: Скидка")]
        OrderDiscount = 7,
        [Description("Редактирование блюд")]
        FoodEdit = 10,
        [Description("Приход и расход товаров")]
        ProductInOut = 15,
        [Description("Создание транзакцию (платеж)")]
        PaymentCreate = 20,
        [Description("Открыть и закрыть смену")]
        SessionOpenClose = 21,
        [Description("Доступ к отчетам")]
        ReportAccess = 22,
    }
}
