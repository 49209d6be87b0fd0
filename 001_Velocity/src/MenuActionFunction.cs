/*
 * Callback type for menu actions; it receives the selected item's tag.
 */
namespace Velocity
{
    public delegate void MenuActionFunction(string tag);
}
