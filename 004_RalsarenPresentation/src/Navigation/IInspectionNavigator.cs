/*
 * Navigation contract for the inspection screen, adding only Close.
 */
using Presentation.Navigation.Base;

namespace Ralsaren.Presentation.Navigation
{
    public interface IInspectionNavigator : IBaseNavigator
    {
        void Close();
    }
}
