using System.Threading.Tasks;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Services;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    /// <summary>
    /// Thin wrapper over IPDFService; the async overloads complete synchronously and return the
    /// service's success flag.
    /// </summary>
    public class GeneratePDFUseCase
    {
        IPDFService pdfService;

        public GeneratePDFUseCase()
        {
            pdfService = Locator.Current.GetService<IPDFService>();
        }

        public async Task<bool> Execute(string path, Pajera store)
        {
            bool ok = pdfService.GenerateStorePDF(path, store);
            return ok;
        }

        public async Task<bool> Execute(string path, Provider provider)
        {
            bool ok = pdfService.GenerateProviderPDF(path, provider);
            return ok;
        }

        public async Task<bool> Execute(string path, TrasiegoInfo info)
        {
            bool ok = pdfService.GenerateTrasiegoPDF(path, info);
            return ok;
        }

        public async Task<bool> Execute(string path, PajeraAutorizacion info)
        {
            bool ok = pdfService.GenerateAuthorizationPDF(path, info);
            return ok;
        }


        /// <summary>
        /// Returns the store report as a Base64 string instead of writing it to a path.
        /// </summary>
        public string Execute(Pajera store)
        {
            return pdfService.GenerateStorePDFBase64(store);
        }
    }
}
