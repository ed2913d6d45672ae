/*
 * Navigation contract for the trasiegos list, adding a move to one trasiego.
 */
using Presentation.Navigation.Base;

namespace Ralsaren.Presentation.Navigation
{
    public interface ITrasiegosListNavigator : IBaseNavigator
    {
        void GoToTrasiego();
    }
}
