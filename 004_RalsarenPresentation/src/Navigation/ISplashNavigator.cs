/*
 * Navigation contract for the splash screen: go to login or main.
 */
using Presentation.Navigation.Base;

namespace Ralsaren.Presentation.Navigation
{
    public interface ISplashNavigator : IBaseNavigator
    {
        void GoToLogin();

        void GoToMain();
    }
}
