/*
 * Navigation contract for the single trasiego screen, adding only Close.
 */
using Presentation.Navigation.Base;

namespace Ralsaren.Presentation.Navigation
{
    public interface ITrasiegosNavigator : IBaseNavigator
    {
        void Close();
    }
}
