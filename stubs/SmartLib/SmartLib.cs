// Stand-in for the SmartLib library: MenuActions.cs imports its namespace and uses nothing from it.
namespace SmartLib
{
    internal sealed class Imported
    {
    }
}
