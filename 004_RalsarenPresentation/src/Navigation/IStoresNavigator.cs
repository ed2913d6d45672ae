/*
 * Navigation contract for the stores screen, adding a move to inspection.
 */
using Presentation.Navigation.Base;

namespace Ralsaren.Presentation.Navigation
{
    public interface IStoresNavigator : IBaseNavigator
    {
        void GoToInspection();
    }
}
