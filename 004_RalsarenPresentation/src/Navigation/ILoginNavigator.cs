/*
 * Navigation contract for the login screen, adding a move to main.
 */
using Presentation.Navigation.Base;

namespace Ralsaren.Presentation.Navigation
{
    public interface ILoginNavigator : IBaseNavigator
    {
        void GoToMain();
    }
}
