/*
 * Navigation contract for the document list screen, adding Close.
 */
namespace Ralsaren.Presentation.Navigation
{
    public interface IDocumentListNavigator : global::Presentation.Navigation.Base.IBaseNavigator
    {
        void Close();
    }
}
