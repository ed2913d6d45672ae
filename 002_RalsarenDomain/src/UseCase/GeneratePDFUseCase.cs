/*
 * Thin wrapper over IPDFService: the overload is chosen by the type of the second argument, and
 * each writes the matching PDF to path and returns the service's bool.
 */
using System.Threading.Tasks;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Services;
using Splat;

namespace Ralsaren.Domain.UseCase
{
    public class GeneratePDFUseCase
    {
        IPDFService pdfService;

        public GeneratePDFUseCase()
        {
            pdfService = Locator.Current.GetService<IPDFService>();
        }

        /// <summary>
        /// No await inside, so these overloads run synchronously and hand back an already completed
        /// task.
        /// </summary>
        public async Task<bool> Execute(string path, Pajera store)
        {
            return pdfService.GenerateStorePDF(path, store);
        }

        public async Task<bool> Execute(string path, Provider provider)
        {
            return pdfService.GenerateProviderPDF(path, provider);
        }

        public async Task<bool> Execute(string path, TrasiegoInfo info)
        {
            return pdfService.GenerateTrasiegoPDF(path, info);
        }

        public async Task<bool> Execute(string path, PajeraAutorizacion info)
        {
            return pdfService.GenerateAuthorizationPDF(path, info);
        }


        /// <summary>
        /// Only overload with no file path: it returns the store PDF as a Base64 string instead of
        /// writing it.
        /// </summary>
        public string Execute(Pajera store)
        {
            return pdfService.GenerateStorePDFBase64(store);
        }
    }
}
