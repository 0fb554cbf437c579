/*
 * Kinds of protected object, each with a Russian display name; None is the default value 0 and
 * Undefine is 1.
 */
using System.ComponentModel;

namespace EVLALIX.Library.Enums
{
    public enum ProtectedObjectGroup
    {
        [Description("Нет")]
        None,
        [Description("Не определено")]
        Undefine,
        [Description("Отчет")]
        Report,
        [Description("Настройка")]
        Setting,
        [Description("Документ")]
        Transaction,
        [Description("Строка документа")]
        TransactionItem
    }
}
