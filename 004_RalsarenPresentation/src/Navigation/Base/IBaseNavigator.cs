namespace Presentation.Navigation.Base
{
    /// <summary>
    /// Marker of every screen navigator.
    /// </summary>
    public interface IBaseNavigator
    {
    }
}
