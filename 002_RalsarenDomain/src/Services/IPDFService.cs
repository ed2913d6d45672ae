/*
 * PDF generation contract: four methods take a target path and return a bool outcome, and a store
 * can also be rendered straight to a base64 string.
 */
using Ralsaren.Domain.Model;

namespace Ralsaren.Domain.Services
{
    public interface IPDFService
    {
        bool GenerateStorePDF(string path, Pajera store);
        bool GenerateProviderPDF(string path, Provider provider);
        bool GenerateTrasiegoPDF(string path, TrasiegoInfo info);

        bool GenerateAuthorizationPDF(string path, PajeraAutorizacion pajeraAutorizacion);

        string GenerateStorePDFBase64(Pajera store);
    }
}
