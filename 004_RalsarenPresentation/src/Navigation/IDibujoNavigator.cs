using Presentation.Navigation.Base;

namespace Ralsaren.Presentation.Navigation
{
    /// <summary>
    /// Navigation for the drawing dialog; it has no routes of its own.
    /// </summary>
    public interface IDibujoNavigator : IBaseNavigator
    {
    }
}
