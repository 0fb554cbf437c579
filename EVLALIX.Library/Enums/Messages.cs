/*
 * Confirmation and notice texts, read by their [Description] through EnumHelper.
 */
using System.ComponentModel;

namespace EVLALIX.Library.Enums
{
    public enum Messages
    {
        [Description("Удалить выбранную запись?")]
        DeleteConfirm,
        [Description("Данные сохранены")]
        Saved
    }
}
