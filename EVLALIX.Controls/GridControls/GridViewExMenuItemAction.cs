/*
 * Internal set of four menu item actions; two names are Cyrillic identifiers.
 */
namespace EVLALIX.Controls.GridControls
{
    internal enum GridViewExMenuItemAction
    {
        Сохранить_шаблон,
        Загрузить_шаблоны,
        BestFit,
        BestFitAllColumns
    }
}
