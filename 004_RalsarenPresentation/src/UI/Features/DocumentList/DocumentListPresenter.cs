/*
 * Runs the document list screen. On creation it loads every document, flags each one already on
 * the device, and hands the list to the view. Selecting a document shares a local copy at once, or
 * else downloads it, marks it local, refreshes the list, saves it and shares it. Both use cases
 * come from the Splat locator in the constructor, so they must be registered before the presenter
 * is built.
 */
using Ralsaren.Domain.Model;
using Ralsaren.Domain.UseCase;
using Ralsaren.Presentation.Navigation;
using Presentation.UI.Base;
using Splat;
using System.Linq;
using System.Threading.Tasks;

namespace Ralsaren.Presentation.UI.Features.DocumentList
{
    public class DocumentListPresenter : BasePresenter<DocumentListUI, IDocumentListNavigator>
    {
        private GetDocumentsUseCase getDocumentsUseCase;
        private GetDocumentDataUseCase getDocumentDataUseCase;
        public DocumentListPresenter()
        {
            getDocumentsUseCase = Locator.Current.GetService<GetDocumentsUseCase>();
            getDocumentDataUseCase = Locator.Current.GetService<GetDocumentDataUseCase>();
        }

        public override void OnCreate()
        {
            base.OnCreate();

            GetData();
        }

        private void GetData()
        {
            View.ShowLoading();

            // ToList fixes the results, so ExistLocal is set on the same objects that SetDocuments
            // receives.
            var list = getDocumentsUseCase.Execute().ToList();
            for (int i = 0; i < list.Count; i++)
            {
                list[i].ExistLocal = View.FileExist(list[i]);
            }

            View.SetDocuments(list);

            View.HideLoading();
        }

        public void BackClicked()
        {
            navigator.Close();
        }

        public async Task DocumentSelected(Document document)
        {
            // Only the view's file check decides here, not ExistLocal, and a local copy skips the
            // download.
            if (View.FileExist(document))
            {
                View.ShareFile(document);
            }
            else
            {
                View.ShowLoading();

                var fileResponse = await getDocumentDataUseCase.Execute(document.PlantaCod, document.Nombre);

                View.HideLoading();
                // A positive ErrorCode shows its Message and leaves the document marked not local;
                // zero or below counts as success.
                if (fileResponse.ErrorCode > 0)
                {
                    View.ShowDialog(fileResponse.Message, "msg_ok", null);
                }
                else
                {
                    // ExistLocal is set before UpdateListInfo so the refresh shows it; SaveFile
                    // precedes ShareFile so the file exists when shared.
                    document.ExistLocal = true;
                    View.UpdateListInfo();
                    View.SaveFile(document, fileResponse.Data);

                    View.ShareFile(document);
                }
            }
        }
    }
}
