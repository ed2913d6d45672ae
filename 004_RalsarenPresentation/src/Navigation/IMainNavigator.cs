/*
 * Navigation contract for the main screen: back to login, or to documents.
 */
using Presentation.Navigation.Base;

namespace Ralsaren.Presentation.Navigation
{
    public interface IMainNavigator : IBaseNavigator
    {
        void GoToLogin();

        void ShowDocuments();
    }
}
