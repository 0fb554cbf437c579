/*
 * Detail view modes; each carries Russian display text in a Description attribute.
 */
using System.ComponentModel;

namespace EVLALIX.Controls.Enums
{
    public enum DetailViewMode
    {
        [Description("Добавить")]
        Add,
        [Description("Редактировать")]
        Edit,
        [Description("Просмотр")]
        View
    }
}
