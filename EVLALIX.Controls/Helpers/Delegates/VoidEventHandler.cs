/*
 * Event delegates with no return value; the generic form adds a T argument.
 */
namespace EVLALIX.Controls.Helpers.Delegates
{
    public delegate void VoidEventHandler(object sender);
    public delegate void VoidEventHandler<T>(object sender, T e);
}
