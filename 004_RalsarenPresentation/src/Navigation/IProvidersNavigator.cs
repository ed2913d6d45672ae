/*
 * Navigation contract for providers, adding a move to provider inspection.
 */
using Presentation.Navigation.Base;

namespace Ralsaren.Presentation.Navigation
{
    public interface IProvidersNavigator : IBaseNavigator
    {
        void GoToProvidersInspection();
    }
}
