using Presentation.UI.Base;

namespace Ralsaren.Presentation.UI.Features.Splash
{
    /// <summary>
    /// View for the splash screen, which has nothing of its own to show.
    /// </summary>
    public interface SplashUI : IBaseUI
    {
    }
}
