/*
 * Audited change kinds with display names: Create is 0, Update 1, Delete 2.
 */
using System.ComponentModel;

namespace EVLALIX.Library.Enums
{
    public enum SensitiveInformationAuditAction
    {
        [Description("Создание")]
        Create,
        [Description("Изменение")]
        Update,
        [Description("Удаление")]
        Delete
    }
}
