/*
 * Navigation contract for the provider inspection screen, adding Close.
 */
using Presentation.Navigation.Base;

namespace Ralsaren.Presentation.Navigation
{
    public interface IInspectionProviderNavigator : IBaseNavigator
    {
        void Close();
    }
}
