/*
 * Builds PDF reports with iTextSharp for straw storage sites (pajeras and their subpajeras),
 * suppliers, bale transfers and land-use authorizations. Each report goes either to a file path or
 * to a Base64 string. Each public method creates a Document bound to a PdfWriter and fills it
 * through private section builders. It returns a success flag, or null for the Base64 variant,
 * when any step throws. Most sections share one pattern: a right-aligned logo, a title over a red
 * rule, then label/value tables padded with borderless spacer cells from AddTableLine. Catalogue
 * and place names come from use cases resolved through Splat when the service is constructed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Ralsaren.Domain.Model;
using static Ralsaren.Domain.Model.AdjuntoInfo;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Services;
using Ralsaren.Domain.UseCase;
using Ralsaren.Droid.UI.Controls;
using Android.App;
using Android.Graphics;
using Android.Views;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;
using Newtonsoft.Json;
using Splat;
using Image = iTextSharp.text.Image;
using Activity = Android.App.Activity;
using Rectangle = iTextSharp.text.Rectangle;
using Color = iTextSharp.text.Color;
using Document = iTextSharp.text.Document;

namespace Ralsaren.Droid.Services
{
    /// <summary>
    /// Holds no per-report state beyond the use cases and fonts set up once; every public method
    /// builds a fresh Document, so one instance can produce several reports in sequence.
    /// </summary>
    public class PDFService : IPDFService
    {
        /// <summary>
        /// Catalogue lookups that turn stored codes into display names: bale types, crop groups,
        /// crops, owners, users, packers, sellers and place names. They are resolved once in the
        /// constructor and shared by every report built by this instance.
        /// </summary>
        private GetTiposPacaUseCase getTiposPacaUseCase;
        private GetGruposCultivoUseCase getGruposCultivoUseCase;
        private GetCultivosUseCase getCultivosUseCase;
        private GetPropietariosUseCase getPropietariosUseCase;
        private GetUsuariosUseCase getUsuariosUseCase;
        private GetEmpacadoresUseCase getEmpacadoresUseCase;
        private GetVendedoresUseCase getVendedoresUseCase;
        private GetLocalizationUseCase getLocalizationUseCase;
        /// <summary>
        /// Shared Times Roman fonts: catFont and subFont are 18 and 16 pt bold headings, and
        /// redFont is a 12 pt red body font. smallBold marks the filled-in values of the
        /// authorization text, and superSmall, at 3 pt, gives the tiny gaps around signature
        /// images.
        /// </summary>
        private iTextSharp.text.Font catFont = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 18, iTextSharp.text.Font.BOLD);
        private iTextSharp.text.Font redFont = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 12, iTextSharp.text.Font.NORMAL, Color.RED);
        private iTextSharp.text.Font subFont = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 16, iTextSharp.text.Font.BOLD);
        private iTextSharp.text.Font smallBold = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 12, iTextSharp.text.Font.BOLD);
        private iTextSharp.text.Font superSmall = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 3, iTextSharp.text.Font.NORMAL);


        /// <summary>
        /// Pulls every use case from the Splat service locator at construction time, so they must
        /// be registered before a PDFService is created; a registration made later is not seen by
        /// an existing instance.
        /// </summary>
        public PDFService()
        {
            getTiposPacaUseCase = Splat.Locator.Current.GetService<GetTiposPacaUseCase>();
            getGruposCultivoUseCase = Splat.Locator.Current.GetService<GetGruposCultivoUseCase>();
            getCultivosUseCase = Splat.Locator.Current.GetService<GetCultivosUseCase>();
            getPropietariosUseCase = Splat.Locator.Current.GetService<GetPropietariosUseCase>();
            getUsuariosUseCase = Splat.Locator.Current.GetService<GetUsuariosUseCase>();
            getVendedoresUseCase = Splat.Locator.Current.GetService<GetVendedoresUseCase>();
            getEmpacadoresUseCase = Splat.Locator.Current.GetService<GetEmpacadoresUseCase>();
            getLocalizationUseCase = Splat.Locator.Current.GetService<GetLocalizationUseCase>();
        }

        /// <summary>
        /// Renders the store report into memory and returns it as Base64, or null if any step
        /// throws, after printing the stack trace to the console.
        /// </summary>
        public string GenerateStorePDFBase64(Pajera store)
        {
            try
            {
                // The writer is attached to the MemoryStream before GenerateStoreDocument opens
                // and closes the document, so all pages have been written into ms by the time
                // ToArray runs. MemoryStream.ToArray still returns the bytes even if the stream
                // has been closed in the meantime.
                using (var ms = new System.IO.MemoryStream())
                {
                    Document document = new Document();
                    // GetInstance binds the writer to the document as its output; the local is not
                    // read again, but without this binding document.Add would produce no PDF
                    // bytes.
                    PdfWriter pdfWriter = PdfWriter.GetInstance(document, ms);
                    GenerateStoreDocument(document, store);
                    byte[] data = ms.ToArray();

                    return Convert.ToBase64String(data);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR :: " + e.StackTrace);
                return null;
            }

        }

        /// <summary>
        /// Same report as the Base64 variant, written to a file at path, which FileMode.Create
        /// creates or truncates. Returns false on any exception, after printing its stack trace.
        /// </summary>
        public bool GenerateStorePDF(string path, Pajera store)
        {
            try
            {
                Document document = new Document();
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, new FileStream(path, FileMode.Create));
                GenerateStoreDocument(document, store);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR :: " + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Lays out the store report in a fixed order: one page per subpajera, then the latest
        /// dated inspection with its drawing pages, then the fuel quality section. firstPage counts
        /// sections already written so NewPage is issued only between sections, never before the
        /// first. Example: two subpajeras and one inspection give pages sub 1, sub 2, inspection,
        /// quality. With no subpajeras and no dated inspection, CreateEmptyPage fills the first
        /// page and, since firstPage is still 0, the quality section follows on that same page.
        /// </summary>
        private void GenerateStoreDocument(Document document, Pajera store)
        {

            // Open must precede any Add or NewPage call on the document; Close at the end writes
            // the remaining content and finishes the output.
            document.Open();
            int firstPage = 0;

            // TSUBPAJERAS is walked with Count and ElementAt, so it must not be null; each element
            // becomes one page headed by the store data and followed by its own packer, bale and
            // signature sections.
            for (int i = 0; i < store.TSUBPAJERAS.Count(); i++)
            {
                if (i > 0)
                {
                    document.NewPage();
                }
                AddSubpajera(document, store, store.TSUBPAJERAS.ElementAt(i));
                firstPage++;
            }

            // Picks the last inspection in collection order among those that have a date string;
            // the dates themselves are not compared, so the collection's order decides which one
            // is printed. Undated inspections are skipped.
            var lastInspeccion = store.TDIGIINSPECCIONES
                .LastOrDefault(x => x.INSP_FechaInspeccion != null);
            if (lastInspeccion != null)
            {
                if (firstPage > 0)
                {
                    document.NewPage();
                }
                AddInspeccion(document, store, lastInspeccion);

                firstPage++;
            }

            // True only when there were no subpajeras and no dated inspection, so the report still
            // carries the store's identity, location, owner and distance data.
            if (firstPage == 0)
            {
                CreateEmptyPage(document, store);
            }

            // The quality section gets its own page whenever anything came before it; after the
            // empty-page fallback it shares that page instead.
            if (firstPage > 0)
            {
                document.NewPage();
            }
            AddQuality(document, store);
            
            firstPage++;

            // Close writes the pending content and the PDF trailer; without it the output is
            // incomplete.
            document.Close();
        }

        /// <summary>
        /// Writes the supplier report to path and returns true, or false after printing the stack
        /// trace if anything throws, including a failed place-name lookup.
        /// </summary>
        public bool GenerateProviderPDF(string path, Provider provider)
        {
            try
            {
                Document document = new Document();
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, new FileStream(path, FileMode.Create));
                GenerateProviderDocument(document, provider);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR :: " + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// The two supplier sections follow each other with no NewPage between them; iText breaks
        /// pages only when the content overflows.
        /// </summary>
        private void GenerateProviderDocument(Document document, Provider provider)
        {
            document.Open();
            CreateEmptyPageProvider(document, provider);
            AddQualityProvider(document, provider);
            document.Close();
        }

        /// <summary>
        /// Supplier header: logo, title and red rule, then a 5-column table (label, value, narrow
        /// spacer, label, value) nested in the single bordered cell of table2, so the whole block
        /// gets a 2 pt frame with 5 pt padding. Relative widths 1, 1, 0.1, 1, 1 sum to 4.1, so the
        /// spacer takes about 2.4% of the row.
        /// </summary>
        private void CreateEmptyPageProvider(Document document, Provider provider)
        {
            Image logo = Image.GetInstance(GetLogoImage());
            // ScaleToFit keeps the aspect ratio, so the logo ends up at most 150 wide and 30 high,
            // whichever limit is reached first.
            logo.ScaleToFit(150, 30);
            logo.Alignment = Image.ALIGN_RIGHT;
            document.Add(logo);
            Paragraph paragraph = new Paragraph(new Phrase("FICHA DE PROVEEDOR"));
            document.Add(paragraph);
            // LineSeparator arguments: 1 pt thick, 100% of the width, the red colour, left
            // aligned, with a vertical offset of -10 relative to the text line.
            LineSeparator ls = new LineSeparator(1, 100, new Color(215, 57, 55), Element.ALIGN_LEFT, -10);
            document.Add(ls);
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(" "));
            // Outer one-column table whose only cell holds the inner data table; it exists to draw
            // the frame.
            PdfPTable table2 = new PdfPTable(1);
            table2.WidthPercentage = 100;
            PdfPTable table = new PdfPTable(5);
            table.SetWidths(new float[] { 1f, 1f, 0.1f, 1f, 1f });
            table.WidthPercentage = 100;
            PdfPCell cell = new PdfPCell(new Phrase("Campaña:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Value cells keep the default cell border while label and spacer cells set
            // BorderWidth 0, so only the values appear boxed.
            cell = new PdfPCell(new Phrase(provider.PROV_CAMPANIA.ToString()));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Fecha:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.Revision.HasValue ? provider.Revision.Value.ToShortDateString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            // AddTableLine appends one row of five empty borderless cells as vertical space; it is
            // called right after the fifth cell of a row so the next label starts a fresh row.
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Código de almacén:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // A missing warehouse code prints as a dash rather than an empty box.
            cell = new PdfPCell(new Phrase(provider.PROV_CODPAJERA != null ? provider.PROV_CODPAJERA : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Nombre/Localidad:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_NOMBREPAJERA));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Paquetes:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_NUMPACAS.ToString() != null ? provider.PROV_NUMPACAS.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Peso Medio:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PesoMedio.ToString() != null ? provider.PesoMedio.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("País:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Place names come from the localization use case by code; country, region and
            // province codes are passed through as stored.
            cell = new PdfPCell(new Phrase(getLocalizationUseCase.ExecuteGetPaisName(provider.PROV_CODPAIS)));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Comunidad:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getLocalizationUseCase.ExecuteGetComunidadAutonomaName(provider.PROV_CODCCAA)));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Provincia:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getLocalizationUseCase.ExecuteGetProvinciaName(provider.PROV_CODPROVINCIA)));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Municipio:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // The municipality lookup needs both the province code and the municipality number, so
            // a dash is printed instead when the number is absent.
            cell = new PdfPCell(new Phrase(provider.PROV_CODMUNICIPIO.HasValue ? getLocalizationUseCase.ExecuteGeMunicipioName(provider.PROV_CODPROVINCIA, provider.PROV_CODMUNICIPIO.Value) : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Polígono:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_NUMPOLIGONO.HasValue ? provider.PROV_NUMPOLIGONO.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Parcela:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_NUMPARCELA.HasValue ? provider.PROV_NUMPARCELA.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Coordenada UTM X:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_UTMX.HasValue ? provider.PROV_UTMX.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Coordenada UTM Y:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_UTMY.HasValue ? provider.PROV_UTMY.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            // Wrapping the inner table in a PdfPCell makes it that cell's content;
            // HorizontalAlignment 1 is iText's centre alignment, and the 2 pt border with 5 pt
            // padding on every side draws the frame around the data.
            var content = new PdfPCell(table);
            content.HorizontalAlignment = 1;
            content.BorderWidth = 2;
            content.PaddingTop = 5;
            content.PaddingBottom = 5;
            content.PaddingLeft = 5;
            content.PaddingRight = 5;
            table2.AddCell(content);
            document.Add(table2);
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(" "));
        }

        /// <summary>
        /// Supplier fuel quality: three tables with the same 5-column shape, separated by blank
        /// paragraphs. Values use format 0.### and then replace commas with points, so 12.34567
        /// prints 12.346 and a value rendered as 12,5 under a comma-decimal culture still prints
        /// 12.5. The final document.Add(ls) reuses the red rule to close the section.
        /// </summary>
        private void AddQualityProvider(Document document, Provider provider)
        {
            Paragraph paragraph = new Paragraph(new Phrase("CALIDAD DE COMBUSTIBLE"));
            document.Add(paragraph);
            LineSeparator ls = new LineSeparator(1, 100, new Color(215, 57, 55), Element.ALIGN_LEFT, -10);
            document.Add(ls);
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(" "));
            PdfPTable table = new PdfPTable(5);
            table.WidthPercentage = 100;
            // Widths 1, 1, 0.5, 1, 1 sum to 4.5, giving the middle spacer about 11% of the row,
            // wider than in the header tables.
            table.SetWidths(new float[] { 1f, 1f, 0.5f, 1f, 1f });
            table.WidthPercentage = 100;
            PdfPCell cell = new PdfPCell(new Phrase("Humedad (%):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // HasValue guards every optional measurement, so a null value prints a dash rather
            // than 0.
            cell = new PdfPCell(new Phrase(provider.PROV_HUMEDAD.HasValue ? provider.PROV_HUMEDAD.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Ceniza (%):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_CENIZAS.HasValue ? provider.PROV_CENIZAS.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Nitrógeno (%):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_NITROGENO.HasValue ? provider.PROV_NITROGENO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Azufre (%):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_AZUFRE.HasValue ? provider.PROV_AZUFRE.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Carbono (%):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_CARBONO.HasValue ? provider.PROV_CARBONO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Hidrógeno (%):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_HIDROGENO.HasValue ? provider.PROV_HIDROGENO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Cloro (%):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_CLORO.HasValue ? provider.PROV_CLORO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Oxígeno (%):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_OXIGENO.HasValue ? provider.PROV_OXIGENO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            document.Add(table);
            document.Add(new Paragraph(" "));
            // The table variable is reused for the calorific values; the first table has already
            // been added, so this starts a fresh 5-column layout.
            table = new PdfPTable(5);
            table.WidthPercentage = 100;
            table.SetWidths(new float[] { 1f, 1f, 0.5f, 1f, 1f });
            table.WidthPercentage = 100;
            cell = new PdfPCell(new Phrase("PCS (MJ/kg):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_PCS.HasValue ? provider.PROV_PCS.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("PCSx (MJ/kg):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_PCSX.HasValue ? provider.PROV_PCSX.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("PCI (MJ/kg):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_PCI.HasValue ? provider.PROV_PCI.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("PCIx (MJ/kg):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_PCIX.HasValue ? provider.PROV_PCIX.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Volátiles (MJ/Kg):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_VOLATILES.HasValue ? provider.PROV_VOLATILES.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Humedad Media (%):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Average humidity has no supplier value here and always prints a dash.
            cell = new PdfPCell(new Phrase("-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            document.Add(table);
            document.Add(new Paragraph(" "));
            table = new PdfPTable(5);
            table.WidthPercentage = 100;
            table.SetWidths(new float[] { 1f, 1f, 0.5f, 1f, 1f });
            table.WidthPercentage = 100;
            // Last table holds only the sustainability certificate: label, value and a spacer
            // cell, followed by AddTableLine's five empty cells, which fill the rest of that row
            // and continue into the next.
            cell = new PdfPCell(new Phrase("Certificado Sostenible:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(provider.PROV_CERTIFSOSTENIBLE != null ? provider.PROV_CERTIFSOSTENIBLE : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            AddTableLine(table);
            document.Add(table);
            document.Add(new Paragraph(" "));
            document.Add(ls);
        }

        /// <summary>
        /// Appends number blank paragraphs, each a single space, to paragraph to push the following
        /// content down; with number 0 nothing is added.
        /// </summary>
        private void AddEmptyLine(Paragraph paragraph, int number)
        {
            for (int i = 0; i < number; i++)
            {
                paragraph.Add(new Paragraph(" "));
            }
        }

        /// <summary>
        /// Store page used when there is neither a subpajera nor a dated inspection: the same
        /// header, framed location block, owner row and surface and distance tables as a subpajera
        /// page, without the packer, bale and signature parts.
        /// </summary>
        private void CreateEmptyPage(Document document, Pajera pajera)
        {
            Image logo = Image.GetInstance(GetLogoImage());
            logo.ScaleToFit(150, 30);
            logo.Alignment = Image.ALIGN_RIGHT;
            document.Add(logo);
            Paragraph paragraph = new Paragraph(new Phrase("FICHA DE PAJERA"));
            document.Add(paragraph);
            LineSeparator ls = new LineSeparator(1, 100, new Color(215, 57, 55), Element.ALIGN_LEFT, -10);
            document.Add(ls);
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(" "));
            // Six columns give three label/value pairs on one row: campaign year, revision date
            // and plant name, the last printed as a dash when PlantInfo is missing.
            PdfPTable table = new PdfPTable(6);
            table.WidthPercentage = 100;
            PdfPCell cell = new PdfPCell(new Phrase("Campaña:"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_ANIOCREACION.ToString()));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Fecha:"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // ToShortDateString follows the device's current culture, so the printed date layout
            // depends on the phone's settings.
            cell = new PdfPCell(new Phrase(pajera.Revision.HasValue ? pajera.Revision.Value.ToShortDateString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Sociedad:"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PlantInfo != null ? pajera.PlantInfo.PlantaNom : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            document.Add(new Paragraph(" "));
            var table2 = new PdfPTable(1);
            table2.WidthPercentage = 100;
            table = new PdfPTable(5);
            table.SetWidths(new float[] { 1f, 1f, 0.1f, 1f, 1f });
            table.WidthPercentage = 100;
            cell = new PdfPCell(new Phrase("Código de almacén:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_CODPAJERAPLANTA != null ? pajera.PAJE_CODPAJERAPLANTA : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Nombre/Localidad:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_NOMBRE));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("País:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getLocalizationUseCase.ExecuteGetPaisName(pajera.PAJE_CODPAIS)));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Comunidad:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getLocalizationUseCase.ExecuteGetComunidadAutonomaName(pajera.PAJE_CODCCAA)));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Provincia:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getLocalizationUseCase.ExecuteGetProvinciaName(pajera.PAJE_CODPROVINCIA)));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Municipio:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_CODMUNICIPIO.HasValue ? getLocalizationUseCase.ExecuteGeMunicipioName(pajera.PAJE_CODPROVINCIA, pajera.PAJE_CODMUNICIPIO.Value) : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Polígono:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_NUMPOLIGONO.HasValue ? pajera.PAJE_NUMPOLIGONO.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Parcela:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_NUMPARCELA.HasValue ? pajera.PAJE_NUMPARCELA.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Coordenada UTM X:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_UTMX.HasValue ? pajera.PAJE_UTMX.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Coordenada UTM Y:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_UTMY.HasValue ? pajera.PAJE_UTMY.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            var content = new PdfPCell(table);
            content.HorizontalAlignment = 1;
            content.BorderWidth = 2;
            content.PaddingTop = 5;
            content.PaddingBottom = 5;
            content.PaddingLeft = 5;
            content.PaddingRight = 5;
            table2.AddCell(content);
            document.Add(table2);
            document.Add(new Paragraph(" "));

            // Two-column owner row with widths 0.3 and 1, so the value takes about 77% of the
            // width.
            table = new PdfPTable(2);
            table.SetWidths(new float[] { 0.3f, 1f });
            table.WidthPercentage = 100;
            cell = new PdfPCell(new Phrase("Propietario:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // The owner lookup needs both the NIF and the plant, because owners are listed per
            // plant code; when the NIF has no match in that list, the raw NIF is printed instead
            // of a name.
            if (pajera.PAJE_NIFTERCERO != null && pajera.PlantInfo != null)
            {
                // Fetches the plant's whole owner list on each call and takes the first entry
                // whose NIF equals the stored one.
                Propietario propietario = getPropietariosUseCase.Execute(pajera.PlantInfo?.PlantaCod).FirstOrDefault(x => x.NIFTercero.Equals(pajera.PAJE_NIFTERCERO));
                cell = new PdfPCell(new Phrase(propietario == null ? pajera.PAJE_NIFTERCERO : propietario.NombreTercero));
            }
            else
            {
                cell = new PdfPCell(new Phrase("-"));
            }
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            // Black rule separating the owner block from the surface and distance data.
            LineSeparator ls2 = new LineSeparator(1, 100, Color.BLACK, Element.ALIGN_LEFT, -10);
            document.Add(ls2);
            document.Add(new Paragraph(" "));
            table = new PdfPTable(5);
            table.SetWidths(new float[] { 1f, 1f, 0.1f, 1f, 1f });
            table.WidthPercentage = 100;
            cell = new PdfPCell(new Phrase("Superficie utilizada:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Surfaces keep up to four decimals (0.####) and distances three, with no trailing
            // zeros; e.g. 0.12345678 prints 0.1235 and 3 prints 3. The label Superficie utilizada
            // shows PAJE_SUPERFICIEINICIAL and Superficie alquilada shows
            // PAJE_SUPERFICIEUTILIZADA.
            cell = new PdfPCell(new Phrase(pajera.PAJE_SUPERFICIEINICIAL.HasValue ? pajera.PAJE_SUPERFICIEINICIAL.Value.ToString("0.####").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Superficie alquilada:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_SUPERFICIEUTILIZADA.HasValue ? pajera.PAJE_SUPERFICIEUTILIZADA.Value.ToString("0.####").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            document.Add(new Paragraph("Distancia en Km:"));
            // Eight columns hold three label/value pairs separated by 0.1 spacers, widths summing
            // to 5.3. The nine distances fill three rows, with an AddTableLine spacer row before
            // the first and between each of them.
            table = new PdfPTable(8);
            table.SetWidths(new float[] { 1f, 0.7f, 0.1f, 1f, 0.7f, 0.1f, 1f, 0.7f });
            table.WidthPercentage = 100;
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Zona urbana:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMZONAURBANA.HasValue ? pajera.PAJE_KMZONAURBANA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Carretera:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMCARRETERA.HasValue ? pajera.PAJE_KMCARRETERA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Vía rápida:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMVIARAPIDA.HasValue ? pajera.PAJE_KMVIARAPIDA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Camino:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMCAMINO.HasValue ? pajera.PAJE_KMCAMINO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Pista:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMPISTA.HasValue ? pajera.PAJE_KMPISTA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Pista asfaltada:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMPISTAASFALTADA.HasValue ? pajera.PAJE_KMPISTAASFALTADA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Senda:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMSENDA.HasValue ? pajera.PAJE_KMSENDA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Ferrocarril:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMFERROCARRIL.HasValue ? pajera.PAJE_KMFERROCARRIL.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Parc. colindante:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // The adjoining-plot value uses its default ToString, without the decimal formatting
            // and comma replacement applied to the other distances.
            cell = new PdfPCell(new Phrase(pajera.PAJE_METROSAPARCELA.HasValue ? pajera.PAJE_METROSAPARCELA.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            ls2 = new LineSeparator(1, 100, Color.BLACK, Element.ALIGN_LEFT, -10);
            document.Add(ls2);
        }

        /// <summary>
        /// Store fuel quality section: logo, title and red rule, then element analysis in one table
        /// and calorific values in a second, both in the 1, 1, 0.5, 1, 1 layout. Unlike the
        /// supplier version, the labels carry no units and there is no certificate table.
        /// </summary>
        private void AddQuality(Document document, Pajera pajera)
        {
            Image logo = Image.GetInstance(GetLogoImage());
            logo.ScaleToFit(150, 30);
            logo.Alignment = Image.ALIGN_RIGHT;
            document.Add(logo);
            Paragraph paragraph = new Paragraph(new Phrase("CALIDAD DE COMBUSTIBLE"));
            document.Add(paragraph);
            LineSeparator ls = new LineSeparator(1, 100, new Color(215, 57, 55), Element.ALIGN_LEFT, -10);
            document.Add(ls);
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(" "));
            PdfPTable table = new PdfPTable(5);
            table.WidthPercentage = 100;
            table.SetWidths(new float[] { 1f, 1f, 0.5f, 1f, 1f });
            table.WidthPercentage = 100;
            PdfPCell cell = new PdfPCell(new Phrase("Humedad:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Same 0.### format plus comma-to-point conversion as elsewhere, so a stored
            // 0.30000000000000004 prints 0.3.
            cell = new PdfPCell(new Phrase(pajera.PAJE_HUMEDAD.HasValue ? pajera.PAJE_HUMEDAD.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Ceniza:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_CENIZA.HasValue ? pajera.PAJE_CENIZA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Nitrógeno:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_NITROGENO.HasValue ? pajera.PAJE_NITROGENO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Azufre:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_AZUFRE.HasValue ? pajera.PAJE_AZUFRE.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Carbono:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_CARBONO.HasValue ? pajera.PAJE_CARBONO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Hidrógeno:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_HIDROGENO.HasValue ? pajera.PAJE_HIDROGENO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Cloro:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_CLORO.HasValue ? pajera.PAJE_CLORO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Oxígeno:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_OXIGENO.HasValue ? pajera.PAJE_OXIGENO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            // The table is added before the variable is reassigned; iText lays the table out at
            // Add time, and the variable then starts the second table.
            document.Add(table);
            document.Add(new Paragraph(" "));
            table = new PdfPTable(5);
            table.WidthPercentage = 100;
            table.SetWidths(new float[] { 1f, 1f, 0.5f, 1f, 1f });
            table.WidthPercentage = 100;
            cell = new PdfPCell(new Phrase("PCS:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_PCS.HasValue ? pajera.PAJE_PCS.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("PCSx:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_PCSX.HasValue ? pajera.PAJE_PCSX.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("PCI:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_PCI.HasValue ? pajera.PAJE_PCI.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("PCIx:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_PCIX.HasValue ? pajera.PAJE_PCIX.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            document.Add(table);
            document.Add(new Paragraph(" "));
            // The red rule from the top of this section is added again to close it.
            document.Add(ls);
        }

        /// <summary>
        /// Decodes the app logo resource through the Activity registered in Splat, encodes it as
        /// PNG and returns the bytes for Image.GetInstance. It runs once per page header, so every
        /// page decodes the bitmap again. An Activity must be registered with the locator for this
        /// to work.
        /// </summary>
        private byte[] GetLogoImage()
        {
            var logoBitmap = BitmapFactory.DecodeResource(Locator.Current.GetService<Activity>().Resources, Resource.Mipmap.ic_logo);
            byte[] imageBytes;
            using (var stream = new MemoryStream())
            {
                // PNG is lossless, so the quality argument 100 does not change the output; the
                // stream only collects the encoded bytes.
                logoBitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                imageBytes = stream.ToArray();
            }
            // The bitmap's native memory is released once its bytes have been copied out; the
            // returned array stays valid.
            logoBitmap.Dispose();
            
            return imageBytes;
        }

        /// <summary>
        /// One page per subpajera. The upper part repeats the store header, framed location block,
        /// owner row and surface and distance tables. AddSubpajera2 then adds the packer, bale
        /// type, crop and quantity data. AddSign appends the technician and seller signatures when
        /// two signed entries exist.
        /// </summary>
        private void AddSubpajera(Document document, Pajera pajera, Subpajera subpajera)
        {
            Image logo = Image.GetInstance(GetLogoImage());
            logo.ScaleToFit(150, 30);
            logo.Alignment = Image.ALIGN_RIGHT;
            document.Add(logo);
            Paragraph paragraph = new Paragraph(new Phrase("FICHA DE SUBPAJERA"));
            document.Add(paragraph);
            LineSeparator ls = new LineSeparator(1, 100, new Color(215, 57, 55), Element.ALIGN_LEFT, -10);
            document.Add(ls);
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(" "));
            PdfPTable table = new PdfPTable(6);
            table.WidthPercentage = 100;
            PdfPCell cell = new PdfPCell(new Phrase("Campaña:"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Campaign, revision date and plant come from the parent store, not from the
            // subpajera, so every subpajera page shows the same header.
            cell = new PdfPCell(new Phrase(pajera.PAJE_ANIOCREACION.ToString()));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Fecha:"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.Revision.HasValue ? pajera.Revision.Value.ToShortDateString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Sociedad:"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PlantInfo != null ? pajera.PlantInfo.PlantaNom : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            document.Add(new Paragraph(" "));
            var table2 = new PdfPTable(1);
            table2.WidthPercentage = 100;
            table = new PdfPTable(5);
            table.SetWidths(new float[] { 1f, 1f, 0.1f, 1f, 1f });
            table.WidthPercentage = 100;
            cell = new PdfPCell(new Phrase("Código de almacén:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_CODPAJERAPLANTA != null ? pajera.PAJE_CODPAJERAPLANTA : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Nombre/Localidad:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_NOMBRE));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("País:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getLocalizationUseCase.ExecuteGetPaisName(pajera.PAJE_CODPAIS)));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Comunidad:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getLocalizationUseCase.ExecuteGetComunidadAutonomaName(pajera.PAJE_CODCCAA)));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Provincia:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getLocalizationUseCase.ExecuteGetProvinciaName(pajera.PAJE_CODPROVINCIA)));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Municipio:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_CODMUNICIPIO.HasValue ? getLocalizationUseCase.ExecuteGeMunicipioName(pajera.PAJE_CODPROVINCIA, pajera.PAJE_CODMUNICIPIO.Value) : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Polígono:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_NUMPOLIGONO.HasValue ? pajera.PAJE_NUMPOLIGONO.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Parcela:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_NUMPARCELA.HasValue ? pajera.PAJE_NUMPARCELA.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Coordenada UTM X:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_UTMX.HasValue ? pajera.PAJE_UTMX.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Coordenada UTM Y:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_UTMY.HasValue ? pajera.PAJE_UTMY.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            var content = new PdfPCell(table);
            content.HorizontalAlignment = 1;
            content.BorderWidth = 2;
            content.PaddingTop = 5;
            content.PaddingBottom = 5;
            content.PaddingLeft = 5;
            content.PaddingRight = 5;
            table2.AddCell(content);
            document.Add(table2);
            document.Add(new Paragraph(" "));

            table = new PdfPTable(2);
            table.SetWidths(new float[] { 0.3f, 1f });
            table.WidthPercentage = 100;
            cell = new PdfPCell(new Phrase("Propietario:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Owner resolution works as on the empty page: both the NIF and PlantInfo are
            // required, otherwise a dash is printed.
            if (pajera.PAJE_NIFTERCERO != null && pajera.PlantInfo != null)
            {
                Propietario propietario = getPropietariosUseCase.Execute(pajera.PlantInfo.PlantaCod).FirstOrDefault(x => x.NIFTercero.Equals(pajera.PAJE_NIFTERCERO));
                string nombrePropietario = propietario == null ? pajera.PAJE_NIFTERCERO : propietario.NombreTercero;
                cell = new PdfPCell(new Phrase(nombrePropietario));
            }
            else
            {
                cell = new PdfPCell(new Phrase("-"));
            }
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            LineSeparator ls2 = new LineSeparator(1, 100, Color.BLACK, Element.ALIGN_LEFT, -10);
            document.Add(ls2);
            document.Add(new Paragraph(" "));
            table = new PdfPTable(5);
            table.SetWidths(new float[] { 1f, 1f, 0.1f, 1f, 1f });
            table.WidthPercentage = 100;
            cell = new PdfPCell(new Phrase("Superficie utilizada:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_SUPERFICIEINICIAL.HasValue ? pajera.PAJE_SUPERFICIEINICIAL.Value.ToString("0.####").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Superficie alquilada:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_SUPERFICIEUTILIZADA.HasValue ? pajera.PAJE_SUPERFICIEUTILIZADA.Value.ToString("0.####").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            document.Add(new Paragraph("Distancia en Km:"));
            table = new PdfPTable(8);
            table.SetWidths(new float[] { 1f, 0.7f, 0.1f, 1f, 0.7f, 0.1f, 1f, 0.7f });
            table.WidthPercentage = 100;
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Zona urbana:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMZONAURBANA.HasValue ? pajera.PAJE_KMZONAURBANA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Carretera:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMCARRETERA.HasValue ? pajera.PAJE_KMCARRETERA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Vía rápida:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMVIARAPIDA.HasValue ? pajera.PAJE_KMVIARAPIDA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Camino:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMCAMINO.HasValue ? pajera.PAJE_KMCAMINO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Pista:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMPISTA.HasValue ? pajera.PAJE_KMPISTA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Pista asfaltada:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMPISTAASFALTADA.HasValue ? pajera.PAJE_KMPISTAASFALTADA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Senda:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMSENDA.HasValue ? pajera.PAJE_KMSENDA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Ferrocarril:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMFERROCARRIL.HasValue ? pajera.PAJE_KMFERROCARRIL.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Parc. colindante:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_METROSAPARCELA.HasValue ? pajera.PAJE_METROSAPARCELA.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            ls2 = new LineSeparator(1, 100, Color.BLACK, Element.ALIGN_LEFT, -10);
            document.Add(ls2);
            // Blank paragraph spacing before the subpajera details.
            document.Add(new Paragraph(" "));
            // table, cell and ls2 are passed by value; AddSubpajera2 reassigns only its own
            // copies, so the caller's ls2 still refers to the black rule created above, which is
            // added again after the details.
            this.AddSubpajera2(pajera, subpajera, document, table, cell, ls2);
            document.Add(ls2);
            // paragraph is this page's title; AddSign replaces only its own copy with the seller
            // caption, leaving this one unchanged.
            this.AddSign(pajera, subpajera, document, table, cell, paragraph);
        }
        /// <summary>
        /// Adds the packer row and two 8-column tables for one subpajera. The first holds bale
        /// type, crop group and crop. The second holds bale count, estimated weight, estimated
        /// tonnes, height count and average humidity. The catalogue lookups use First, which throws
        /// when a code has no match; the exception reaches the public method's catch and the whole
        /// report fails.
        /// </summary>
        private void AddSubpajera2(Pajera pajera, Subpajera subpajera, Document document, PdfPTable table, PdfPCell cell, LineSeparator ls)
        {
            table = new PdfPTable(2);
            table.SetWidths(new float[] {0.3f, 1f});
            table.WidthPercentage = 100;
            cell = new PdfPCell(new Phrase("Empacador:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Packers are listed per plant, so without PlantInfo only a dash is printed; when the
            // packer NIF is not in the list, the NIF itself is shown.
            if (pajera.PlantInfo != null)
            {
                var empacador = getEmpacadoresUseCase.Execute(pajera.PlantInfo.PlantaCod).FirstOrDefault(x => x.NifTercero.Equals(subpajera.SUPJ_NifTercero));
                cell = new PdfPCell(new Phrase(empacador == null ? subpajera.SUPJ_NifTercero : empacador.NombreTercero));
            }
            else
            {
                cell = new PdfPCell(new Phrase("-"));
            }
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            table = new PdfPTable(8);
            // Relative widths sum to 6.9; the wider fifth column (1.5) holds the crop group name.
            table.SetWidths(new float[] { 1.4f, 0.7f, 0.1f, 1.4f, 1.5f, 0.1f, 0.7f, 1f });
            table.WidthPercentage = 100;
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Tipo de paquete:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // tipoPaca is kept because its size also selects which height field is printed further
            // down.
            TipoPaca tipoPaca = getTiposPacaUseCase.Execute().First(x => x.TipoPacaCod.Equals(subpajera.SUPJ_CodTipoPaca));
            cell = new PdfPCell(new Phrase(tipoPaca.TipoPacaNombre.ToString()));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Grupo de cultivo:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getGruposCultivoUseCase.Execute().First(x => x.GrupoCultivoCod.Equals(subpajera.SUPJ_CodGrupoCultivo)).GrupoCultivoNom));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Cultivo:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getCultivosUseCase.Execute().First(x => x.CultivoCod.Equals(subpajera.SUPJ_Cultivo)).CultivoNom));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            table = new PdfPTable(8);
            // Widths 1, 0.4, 0.1, 1.1, 0.5, 0.1, 1, 0.5 sum to 4.7, leaving narrow value columns
            // for the numeric quantities.
            table.SetWidths(new float[] { 1f, 0.4f, 0.1f, 1.1f, 0.5f, 0.1f, 1f, 0.5f });
            table.WidthPercentage = 100;
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Nº de paquetes:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // The nullable is formatted by its own ToString, which gives the plain integer when a
            // value exists.
            cell = new PdfPCell(new Phrase(subpajera.SUPJ_NumPacasMan.HasValue ? subpajera.SUPJ_NumPacasMan.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Peso estimado:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(subpajera.SUPJ_PesoEstimado.HasValue ? subpajera.SUPJ_PesoEstimado.Value.ToString("0.##").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("TN estimado:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Estimated tonnes is the bale count times the estimated weight per bale, each treated
            // as 0 when missing; e.g. 120 bales at 0.45 give 54, and a missing count gives 0
            // rather than a dash.
            int numPacas = subpajera.SUPJ_NumPacasMan.HasValue ? subpajera.SUPJ_NumPacasMan.Value : 0;
            double pesoPaca = subpajera.SUPJ_PesoEstimado.HasValue ? subpajera.SUPJ_PesoEstimado.Value : 0;
            double TnEstimado = numPacas * pesoPaca;
            // 0.## keeps at most two decimals and drops trailing zeros, so 2.5 prints 2.5 and 4
            // prints 4; the replacement keeps a point as separator.
            cell = new PdfPCell(new Phrase(TnEstimado.ToString("0.##").Replace(",", ".")));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Nº de alturas:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // A matching size whose height value is missing also prints 0, not a dash.
            int numAlturas = 0;
            // TipoPacaNombre is the bale size, an int. Only the two cylinder sizes, 900 and 700
            // (as on the inspection screen), have a height count; every other bale type prints 0.
            if (tipoPaca.TipoPacaNombre == 900)
            {
                numAlturas = subpajera.SUPJ_NumAlturas900.HasValue ? subpajera.SUPJ_NumAlturas900.Value : 0;
            }
            else if (tipoPaca.TipoPacaNombre == 700)
            {
                numAlturas = subpajera.SUPJ_NumAlturas700.HasValue ? subpajera.SUPJ_NumAlturas700.Value : 0;
            }
            cell = new PdfPCell(new Phrase(numAlturas.ToString()));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Humedad media (%):"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Humidity uses the default ToString, so its decimal separator follows the device
            // culture, unlike the values above.
            cell = new PdfPCell(new Phrase(subpajera.SUPJ_HumedadRev.HasValue ? subpajera.SUPJ_HumedadRev.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            // Three empty borderless cells complete the 8-cell row, since this row holds only two
            // label/value pairs and one spacer.
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            document.Add(table);
            // This assignment replaces only the local copy of ls; the caller adds its own
            // separator afterwards.
            ls = new LineSeparator(1, 100, Color.BLACK, Element.ALIGN_LEFT, -10);
        }

        /// <summary>
        /// Adds the date, technician and seller blocks with their signature images, but only when
        /// the subpajera has at least two signatures and the first two both carry image data;
        /// otherwise nothing is added. The technician and seller entries are then found separately,
        /// as the first signature with a technician or a seller value, which need not be the first
        /// two.
        /// </summary>
        private void AddSign(Pajera pajera, Subpajera subpajera, Document document, PdfPTable table, PdfPCell cell, Paragraph paragraph2)
        {
            if (subpajera.TDIGIFIRMAS != null && subpajera.TDIGIFIRMAS.Count() > 1 && subpajera.TDIGIFIRMAS.ElementAt(0).DIFI_FIRMA != null && subpajera.TDIGIFIRMAS.ElementAt(1).DIFI_FIRMA != null)
            {
                document.Add(new Paragraph(" "));
                table = new PdfPTable(2);
                table.SetWidths(new float[] { 0.3f, 1f });
                table.WidthPercentage = 100;
                cell = new PdfPCell(new Phrase("Fecha:"));
                cell.BorderWidth = 0;
                table.AddCell(cell);
                DateTime parsedDate;
                // AuditFhutc is parsed by length. A timestamp of up to 20 characters, such as the
                // 19-character yyyy-MM-ddTHH:mm:ss form, uses the short pattern. Longer strings
                // must carry seven fractional digits plus an optional zone marker. A string
                // matching neither throws FormatException and the report fails. Without an audit
                // stamp the current time is printed.
                if (subpajera.AuditFhutc != null)
                {
                    if (subpajera.AuditFhutc.Length > 20)
                    {
                        // K accepts Z, an offset or nothing; with Z or an offset the parsed value
                        // is converted to local time before the date is printed.
                        parsedDate = DateTime.ParseExact(subpajera.AuditFhutc, "yyyy-MM-dd'T'HH:mm:ss.fffffff%K", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        parsedDate = DateTime.ParseExact(subpajera.AuditFhutc, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    parsedDate = DateTime.Now;
                }
                cell = new PdfPCell(new Phrase(parsedDate.ToShortDateString()));
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(cell);
                AddTableLine(table);

                cell = new PdfPCell(new Phrase("Técnico:"));
                cell.BorderWidth = 0;
                table.AddCell(cell);
                // First throws if no signature names a technician, which fails the report.
                var firmaTecnico = subpajera.TDIGIFIRMAS.First(x => x.DIFI_TECNICO != null);
                // Technician names come from the full user list matched by alias; an unknown alias
                // prints the alias itself.
                Usuario technico = getUsuariosUseCase.Execute().FirstOrDefault(x => x.UsuarioAlias != null && x.UsuarioAlias.Equals(firmaTecnico.DIFI_TECNICO));
                string nombreTecnico = technico == null ? firmaTecnico.DIFI_TECNICO : technico.UsuarioNom;
                cell = new PdfPCell(new Phrase(nombreTecnico));
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(cell);
                document.Add(table);

                // SIGN TECNICO

                document.Add(new Paragraph(" ", superSmall));
                // The signature is stored as Base64 image data, and an invalid string throws
                // FormatException. ScaleToFit keeps the aspect ratio within 400 by 120, and
                // alignment 1 centres the image.
                byte[] imageByteArray = Convert.FromBase64String(firmaTecnico.DIFI_FIRMA);
                Image image = Image.GetInstance(imageByteArray);
                image.ScaleToFit(400, 120);
                image.Alignment = 1;
                document.Add(image);
                document.Add(new Paragraph(" "));

                table = new PdfPTable(2);
                table.SetWidths(new float[] { 0.3f, 1f });
                table.WidthPercentage = 100;
                AddTableLine(table);
                cell = new PdfPCell(new Phrase("Vendedor:"));
                cell.BorderWidth = 0;
                table.AddCell(cell);
                // The seller signature is the first entry with a seller NIF; its name is looked up
                // in the plant's seller list.
                var firmaVendedor = subpajera.TDIGIFIRMAS.First(x => x.DIFI_VENDEDOR != null);
                if (pajera.PlantInfo != null)
                {
                    Vendedor vendedor = getVendedoresUseCase.Execute(pajera.PlantInfo.PlantaCod).FirstOrDefault(x => x.NIFTercero.Equals(firmaVendedor.DIFI_VENDEDOR));
                    string nombreVendedor = vendedor?.NombreTercero;
                    cell = new PdfPCell(new Phrase(nombreVendedor));
                }
                else
                {
                    cell = new PdfPCell(new Phrase("-"));
                }
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(cell);
                document.Add(table);

                // SIGN VENDEDOR
                document.Add(new Paragraph(" ", superSmall));
                if (pajera.PlantInfo != null)
                {
                    // The caption is the salesman_sign string resource formatted with the plant
                    // name as its first argument, read through the Activity registered in Splat.
                    paragraph2 = new Paragraph(new Phrase(String.Format(Locator.Current.GetService<Activity>().GetString(Resource.String.salesman_sign), pajera.PlantInfo.PlantaNom)));
                }
                else
                {
                    paragraph2 = new Paragraph("-");
                }
                document.Add(paragraph2);
                document.Add(new Paragraph(" ", superSmall));

                // The seller's image comes from the seller entry found above, which is not
                // necessarily the second signature checked in the guard.
                imageByteArray = Convert.FromBase64String(firmaVendedor.DIFI_FIRMA);
                Image image2 = Image.GetInstance(imageByteArray);
                image2.ScaleToFit(400, 120);
                image2.Alignment = 1;
                document.Add(image2);
            }
        }

        /// <summary>
        /// Inspection page: a date-stamped title, the store header and framed location block, the
        /// owner, then surfaces and distances via AddDistances. A two-column zone table and the
        /// free-text comments follow. Every drawing attachment then gets a page of its own.
        /// </summary>
        private void AddInspeccion(Document document, Pajera pajera, Inspeccion inspeccion)
        {
            Image logo = Image.GetInstance(GetLogoImage());
            logo.ScaleToFit(150, 30);
            logo.Alignment = Image.ALIGN_RIGHT;
            document.Add(logo);
            // The inspection date must match yyyy-MM-ddTHH:mm:ss exactly; fractional seconds or a
            // zone suffix make ParseExact throw and the whole store report fail.
            DateTime parsedDate = DateTime.ParseExact(inspeccion.INSP_FechaInspeccion, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            Paragraph paragraph = new Paragraph(new Phrase("FICHA DE INSPECCIÓN - " + parsedDate.ToShortDateString()));
            document.Add(paragraph);
            LineSeparator ls = new LineSeparator(1, 100, new Color(215, 57, 55), Element.ALIGN_LEFT, -10);
            document.Add(ls);
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(" "));
            PdfPTable table = new PdfPTable(6);
            table.WidthPercentage = 100;
            PdfPCell cell = new PdfPCell(new Phrase("Campaña:"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_ANIOCREACION.ToString()));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Fecha:"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.Revision.HasValue ? pajera.Revision.Value.ToShortDateString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Sociedad:"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PlantInfo != null ? pajera.PlantInfo.PlantaNom : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            document.Add(new Paragraph(" "));
            var table2 = new PdfPTable(1);
            table2.WidthPercentage = 100;
            table = new PdfPTable(5);
            table.SetWidths(new float[] { 1f, 1f, 0.1f, 1f, 1f });
            table.WidthPercentage = 100;
            cell = new PdfPCell(new Phrase("Código de almacén:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_CODPAJERAPLANTA != null ? pajera.PAJE_CODPAJERAPLANTA : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Nombre/Localidad:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_NOMBRE));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("País:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getLocalizationUseCase.ExecuteGetPaisName(pajera.PAJE_CODPAIS)));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Comunidad:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getLocalizationUseCase.ExecuteGetComunidadAutonomaName(pajera.PAJE_CODCCAA)));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Provincia:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(getLocalizationUseCase.ExecuteGetProvinciaName(pajera.PAJE_CODPROVINCIA)));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Municipio:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_CODMUNICIPIO.HasValue ? getLocalizationUseCase.ExecuteGeMunicipioName(pajera.PAJE_CODPROVINCIA, pajera.PAJE_CODMUNICIPIO.Value) : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Polígono:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_NUMPOLIGONO.HasValue ? pajera.PAJE_NUMPOLIGONO.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Parcela:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_NUMPARCELA.HasValue ? pajera.PAJE_NUMPARCELA.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Coordenada UTM X:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_UTMX.HasValue ? pajera.PAJE_UTMX.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Coordenada UTM Y:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_UTMY.HasValue ? pajera.PAJE_UTMY.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            var content = new PdfPCell(table);
            content.HorizontalAlignment = 1;
            content.BorderWidth = 2;
            content.PaddingTop = 5;
            content.PaddingBottom = 5;
            content.PaddingLeft = 5;
            content.PaddingRight = 5;
            table2.AddCell(content);
            document.Add(table2);
            document.Add(new Paragraph(" "));

            table = new PdfPTable(2);
            table.SetWidths(new float[] { 0.3f, 1f });
            table.WidthPercentage = 100;
            cell = new PdfPCell(new Phrase("Propietario:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            if (pajera.PAJE_NIFTERCERO != null && pajera.PlantInfo != null)
            {
                Propietario propietario = getPropietariosUseCase.Execute(pajera.PlantInfo.PlantaCod).FirstOrDefault(x => x.NIFTercero.Equals(pajera.PAJE_NIFTERCERO));
                string nombrePropietario = propietario == null ? pajera.PAJE_NIFTERCERO : propietario.NombreTercero;
                cell = new PdfPCell(new Phrase(nombrePropietario));
            }
            else
            {
                cell = new PdfPCell(new Phrase("-"));
            }
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            ls = new LineSeparator(1, 100, Color.BLACK, Element.ALIGN_LEFT, -10);
            document.Add(ls);
            document.Add(new Paragraph(" "));

            // AddDistances builds its own tables; its table, cell and ls parameters are reassigned
            // only inside it, so this method's variables keep their current objects.
            AddDistances(document, pajera, table, cell, ls);

            document.Add(new Paragraph(" "));
            document.Add(new Paragraph("Información de la zona:"));
            table = new PdfPTable(2);
            // Widths 1.6 and 1 give the labels about 62% of the row; the two AddTableLine calls
            // add two blank 2-cell rows as a gap.
            table.SetWidths(new float[] { 1.6f, 1f });
            table.WidthPercentage = 100;
            AddTableLine(table);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Zona habitual de paso peatonal:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Only the exact flag "S" prints Sí; null, "N", lowercase "s" or any other value
            // prints No.
            cell = new PdfPCell(new Phrase(inspeccion.INSP_ZonaTransitosOn != null && inspeccion.INSP_ZonaTransitosOn.Equals("S") ? "Sí" : "No"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Alineación de la pajera al camnio principal:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Only the PARALELA value maps to Paralela; any other stored number prints
            // Perpendicular, and only null gives a dash.
            cell = new PdfPCell(new Phrase(inspeccion.INSP_AlineacionCamino.HasValue ? (inspeccion.INSP_AlineacionCamino.Value == (int)Inspeccion.CAMINO.PARALELA ? "Paralela" : "Perpendicular") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Zona inundable:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(inspeccion.INSP_ZonsInundablesOn != null && inspeccion.INSP_ZonsInundablesOn.Equals("S") ? "Sí" : "No"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Accesibilidad:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            string accesibilidad = "-";
            // Single-letter accessibility codes map to words; null or an unknown letter leaves the
            // dash.
            switch(inspeccion.INSP_Accesibilidad)
            {
                case "B":
                    accesibilidad = "Buena";
                    break;
                case "M":
                    accesibilidad = "Mala";
                    break;
                case "R":
                    accesibilidad= "Regular";
                    break;
            }
            cell = new PdfPCell(new Phrase(accesibilidad));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Estabilidad:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            // Missing stability prints 0, not a dash.
            cell = new PdfPCell(new Phrase(inspeccion.INSP_Estabilidad.HasValue ? inspeccion.INSP_Estabilidad.Value.ToString() : "0"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            // The Comentarios label row is padded with an empty cell, and the text itself goes
            // into a separate full-width one-column table so long comments wrap across the whole
            // page.
            cell = new PdfPCell(new Phrase("Comentarios"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            document.Add(table);
            table = new PdfPTable(1);
            table.SetWidths(new float[] { 1f });
            table.WidthPercentage = 100;
            AddTableLine(table);
            cell = new PdfPCell(new Phrase(inspeccion.INSP_Comentarios != null? inspeccion.INSP_Comentarios : "-"));
            cell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            table.AddCell(cell);
            document.Add(table);
            ls = new LineSeparator(1, 100, Color.BLACK, Element.ALIGN_LEFT, -10);
            document.Add(ls);
            document.Add(new Paragraph(" "));

            // Replaces a null attachment list with an empty one on the inspection object itself,
            // so the filter below can run; the caller's inspection keeps the new list.
            if (inspeccion.TDIGIADJUNTOS == null)
            {
                inspeccion.TDIGIADJUNTOS = new List<Adjunto>();
            }

            // Only attachments whose DgadTipo equals the Dibujo type are printed, and each starts
            // a new page.
            var dibujos = inspeccion.TDIGIADJUNTOS.Where(x => x.DgadTipo == (int)AdjuntoInfo.AdjuntoType.Dibujo);
            foreach (var dibujo in dibujos)
            {
                document.NewPage();
                AddDibujo(document, pajera, inspeccion, dibujo);
            }
        }

        /// <summary>
        /// Adds the surface table and the 8-column distance table for a store, then a black rule.
        /// The content matches the lower part of the store and subpajera pages; only the inspection
        /// page calls this method.
        /// </summary>
        private void AddDistances(Document document, Pajera pajera, PdfPTable table, PdfPCell cell, LineSeparator ls)
        {
            table = new PdfPTable(5);
            table.SetWidths(new float[] { 1f, 1f, 0.1f, 1f, 1f });
            table.WidthPercentage = 100;
            cell = new PdfPCell(new Phrase("Superficie utilizada:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_SUPERFICIEINICIAL.HasValue ? pajera.PAJE_SUPERFICIEINICIAL.Value.ToString("0.####").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Superficie alquilada:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_SUPERFICIEUTILIZADA.HasValue ? pajera.PAJE_SUPERFICIEUTILIZADA.Value.ToString("0.####").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            document.Add(new Paragraph("Distancia en Km:"));
            table = new PdfPTable(8);
            table.SetWidths(new float[] { 1f, 0.7f, 0.1f, 1f, 0.7f, 0.1f, 1f, 0.7f });
            table.WidthPercentage = 100;
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Zona urbana:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMZONAURBANA.HasValue ? pajera.PAJE_KMZONAURBANA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Carretera:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMCARRETERA.HasValue ? pajera.PAJE_KMCARRETERA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Vía rápida:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMVIARAPIDA.HasValue ? pajera.PAJE_KMVIARAPIDA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Camino:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMCAMINO.HasValue ? pajera.PAJE_KMCAMINO.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Pista:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMPISTA.HasValue ? pajera.PAJE_KMPISTA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Pista asfaltada:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMPISTAASFALTADA.HasValue ? pajera.PAJE_KMPISTAASFALTADA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            AddTableLine(table);
            cell = new PdfPCell(new Phrase("Senda:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMSENDA.HasValue ? pajera.PAJE_KMSENDA.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Ferrocarril:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_KMFERROCARRIL.HasValue ? pajera.PAJE_KMFERROCARRIL.Value.ToString("0.###").Replace(",", ".") : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            cell = new PdfPCell();
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase("Parc. colindante:"));
            cell.BorderWidth = 0;
            table.AddCell(cell);
            cell = new PdfPCell(new Phrase(pajera.PAJE_METROSAPARCELA.HasValue ? pajera.PAJE_METROSAPARCELA.Value.ToString() : "-"));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell);
            document.Add(table);
            ls = new LineSeparator(1, 100, Color.BLACK, Element.ALIGN_LEFT, -10);
            document.Add(ls);
        }

        /// <summary>
        /// Attachment page: creation date in the title, the comment text, an optional calculator
        /// table with a grand total, and the drawing image. DgadFechaCreacion must match
        /// yyyy-MM-ddTHH:mm:ss exactly or ParseExact throws.
        /// </summary>
        private void AddDibujo(Document document, Pajera pajera, Inspeccion inspeccion, Adjunto dibujo)
        {
            Image logo = Image.GetInstance(GetLogoImage());
            logo.ScaleToFit(150, 30);
            logo.Alignment = Image.ALIGN_RIGHT;
            document.Add(logo);
            DateTime parsedDate = DateTime.ParseExact(dibujo.DgadFechaCreacion, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            Paragraph paragraph = new Paragraph(new Phrase("Información adjunta - " + parsedDate.ToShortDateString()));
            document.Add(paragraph);
            LineSeparator ls = new LineSeparator(1, 100, new Color(215, 57, 55), Element.ALIGN_LEFT, -10);
            document.Add(ls);
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph("Comentarios:"));
            document.Add(new Paragraph(dibujo.DgadTexto != null ? dibujo.DgadTexto : "-"));
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph("Calculadora:"));
            if (dibujo.DgadCalculadora != null)
            {
                // DgadCalculadora holds a JSON array of rows with three values and two operator
                // strings; JSON that does not fit CalcRow throws and fails the report.
                var items = JsonConvert.DeserializeObject<IEnumerable<CalcRow>>(dibujo.DgadCalculadora);
                int total = 0;
                // Thirteen columns: value, operator, value, operator, value, equals sign and
                // result, with a 0.1-wide spacer between each pair, so the widths sum to 6.1.
                PdfPTable table = new PdfPTable(13);
                table.SetWidths(new float[] { 1f, 0.1f, 0.5f, 0.1f, 1f, 0.1f, 0.5f, 0.1f, 1f, 0.1f, 0.5f, 0.1f, 1f });
                table.WidthPercentage = 100;
                foreach (var row in items)
                {
                    // Each row's result comes from CalcRow and is added to the running total
                    // printed at the end; e.g. rows 3 + 4 * 5 = 23 and 10 - 2 = 8 give TOTAL: 31.
                    int res = this.CalcRow(row.Value1, row.Value2, row.Value3, this.MapStringToOperator(row.Operador1), this.MapStringToOperator(row.Operador2));
                    total += res;
                    // A blank 13-cell row precedes every calculator row as spacing.
                    AddTableLine(table);
                    PdfPCell cell = new PdfPCell(new Phrase(row.Value1 + ""));
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(cell);
                    cell = new PdfPCell();
                    cell.BorderWidth = 0;
                    table.AddCell(cell);
                    cell = new PdfPCell(new Phrase(row.Operador1));
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(cell);
                    cell = new PdfPCell();
                    cell.BorderWidth = 0;
                    table.AddCell(cell);
                    // The second and third values are shown only when the operator before them is
                    // non-empty, so a row with no operators displays just the first value and its
                    // result.
                    cell = new PdfPCell(new Phrase(row.Operador1.Length > 0 ? row.Value2 + "" : ""));
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(cell);
                    cell = new PdfPCell();
                    cell.BorderWidth = 0;
                    table.AddCell(cell);
                    cell = new PdfPCell(new Phrase(row.Operador2));
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(cell);
                    cell = new PdfPCell();
                    cell.BorderWidth = 0;
                    table.AddCell(cell);
                    cell = new PdfPCell(new Phrase(row.Operador2.Length > 0 ? row.Value3 + "" : ""));
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(cell);
                    cell = new PdfPCell();
                    cell.BorderWidth = 0;
                    table.AddCell(cell);
                    cell = new PdfPCell(new Phrase("="));
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(cell);
                    cell = new PdfPCell();
                    cell.BorderWidth = 0;
                    table.AddCell(cell);
                    cell = new PdfPCell(new Phrase(res + ""));
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(cell);
                }
                document.Add(table);
                ls = new LineSeparator(1, 100, Color.BLACK, Element.ALIGN_LEFT, -10);
                document.Add(ls);
                document.Add(new Paragraph(" "));
                // The total is the integer sum of all row results; an empty array prints TOTAL: 0.
                document.Add(new Paragraph("TOTAL: " + total));
            }
            else
            {
                // A null calculator prints a dash in place of both the table and the total.
                document.Add(new Paragraph("-"));
            }
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph(" "));
            document.Add(new Paragraph("Dibujo:"));
            // The drawing is Base64 image data; ScaleToFit keeps its aspect ratio within 300 by
            // 400, a taller box than the signatures get, and alignment 1 centres it.
            if (dibujo.Base64 != null)
            {
                byte[] imageByteArray = Convert.FromBase64String(dibujo.Base64);
                Image image = Image.GetInstance(imageByteArray);
                image.ScaleToFit(300, 400);
                image.Alignment = 1;
                document.Add(image);
            } else
            {
                document.Add(new Paragraph("-"));
            }
        }

        /// <summary>
        /// Maps stored operator text to the calculator enum; anything other than "+", "-" or "*",
        /// including null or an empty string, becomes Nothing, which Calc treats as keeping the
        /// left value.
        /// </summary>
        private OperadorImageView.Operador MapStringToOperator(string operador)
        {
            switch (operador)
            {
                case "+":
                    return OperadorImageView.Operador.Sum;
                case "-":
                    return OperadorImageView.Operador.Substract;
                case "*":
                    return OperadorImageView.Operador.Multiply;
            }
            return OperadorImageView.Operador.Nothing;
        }

        /// <summary>
        /// Evaluates value1 o1 value2 o2 value3 with multiplication first, otherwise left to right.
        /// Examples: 2 * 3 + 4 takes the first branch, 6 + 4 = 10; 3 + 4 * 5 takes the second, 4 *
        /// 5 = 20 then 3 + 20 = 23; 10 - 2 - 3 goes left to right, 8 - 3 = 5. When both operators
        /// multiply, the first branch gives (v1 * v2) * v3.
        /// </summary>
        private int CalcRow(int value1, int value2, int value3, OperadorImageView.Operador o1, OperadorImageView.Operador o2)
        {
            int result = 0;
            if (o1 == OperadorImageView.Operador.Multiply)
            {
                int mult = Calc(value1, value2, o1);
                result = Calc(mult, value3, o2);
            }
            else if (o2 == OperadorImageView.Operador.Multiply)
            {
                int mult = Calc(value2, value3, o2);
                result = Calc(value1, mult, o1);
            }
            else
            {
                int r = Calc(value1, value2, o1);
                result = Calc(r, value3, o2);
            }
            return result;
        }

        /// <summary>
        /// Applies one operator to two ints. Nothing returns value1 unchanged, so a missing
        /// operator ignores the right-hand value; e.g. 7 with Nothing and 9 gives 7. Enum values
        /// outside the four cases return 0.
        /// </summary>
        private int Calc(int value1, int value2, OperadorImageView.Operador operador)
        {
            switch (operador)
            {
                case OperadorImageView.Operador.Sum:
                    return value1 + value2;
                case OperadorImageView.Operador.Substract:
                    return value1 - value2;
                case OperadorImageView.Operador.Multiply:
                    return value1 * value2;
                case OperadorImageView.Operador.Nothing:
                    return value1;
            }

            return 0;
        }
        /// <summary>
        /// Adds NumberOfColumns empty borderless cells. Called right after a complete row, this
        /// gives one blank row; called mid-row, the cells fill the rest of that row and continue
        /// into the next.
        /// </summary>
        private void AddTableLine(PdfPTable table)
        {
            for (int i = 0; i < table.NumberOfColumns; i++)
            {
                PdfPCell cell = new PdfPCell();
                cell.BorderWidth = 0;
                table.AddCell(cell);
            }
        }

        /// <summary>
        /// Title page with a taller logo (up to 150 by 68), a heading with the store code in
        /// catFont and a fixed body paragraph in subFont, all collected into one preface paragraph
        /// and followed by a page break.
        /// </summary>
        private void AddTitlePage(Document document, Pajera store)
        {
            Paragraph preface = new Paragraph();

            Image logo = Image.GetInstance(GetLogoImage());
            logo.ScaleToFit(150, 68);
            logo.Alignment = Image.ALIGN_RIGHT;
            document.Add(logo);

            // Blank paragraphs nested in preface add vertical space around the heading: one before
            // it, three after.
            AddEmptyLine(preface, 1);

            // Lets write a big header
            preface.Add(new Paragraph("Almacén " + store.PAJE_CODPAJERA, catFont));

            AddEmptyLine(preface, 3);

            preface.Add(new Paragraph(
                "Lorem ipsum dolor sit amet consectetur adipiscing elit " +
                "cubilia litora, convallis posuere dignissim fermentum class cras feugiat integer non orci, " +
                "bibendum torquent nascetur suscipit scelerisque at consequat mi. " +
                "Pretium hendrerit condimentum suspendisse convallis ridiculus quisque praesent, " +
                "cursus dis conubia ligula malesuada mollis, consequat fermentum nec natoque luctus aliquet. " +
                "Iaculis urna lectus eget nam venenatis tortor lacinia quis tempor, " +
                "nunc suspendisse gravida est neque auctor hac dignissim, vehicula fames dapibus per sociis ligula luctus etiam.",
                subFont));

            document.Add(preface);

            // NewPage makes the following section start on a fresh page.
            document.NewPage();
        }

        /// <summary>
        /// Writes a two-page transfer document in large type. Page one carries the receiving
        /// plant's name and contact block, a header naming the operation and destination, and the
        /// date, time and delivery note number. Page two lists truck company, supplier number,
        /// crane operator, biomass type, bale count and bale type, and ends with a company line.
        /// Returns false on any exception, which is not logged.
        /// </summary>
        public bool GenerateTrasiegoPDF(string path, TrasiegoInfo info)
        {
            try
            {
                Document document = new Document();
                PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(path, FileMode.Create));
                
                document.Open();

                string nombreDestino = null;
                string calle = null;
                string ciudad = null;
                string empresaSalida = null;
                // The plant code selects the four header strings; a code outside the three cases
                // leaves all of them null, and those nulls are then passed to Phrase.
                switch (info.Planta.PlantaCod)
                {
                    case ("BRIVIE"):
                        nombreDestino = "Central Norte Ejemplo";
                        calle = "Calle Ejemplo 1";
                        ciudad = "00001 Localidad Ejemplo";
                        empresaSalida = "Central Norte Ejemplo    C.I.F. X00000001";
                        break;
                    case ("MIAJAD"):
                        nombreDestino = "Central Sur Ejemplo";
                        calle = "Calle Ejemplo 2";
                        ciudad = "00002 Localidad Ejemplo";
                        empresaSalida = "Central Sur Ejemplo    C.I.F. X00000002";
                        break;
                    case ("BIOSAN"):
                        nombreDestino = "Central Este Ejemplo";
                        calle = "Calle Ejemplo 3";
                        ciudad = "00003 Localidad Ejemplo";
                        empresaSalida = "Central Este Ejemplo    C.I.F. X00000003";
                        break;
                }
                // A single-space paragraph in 27 pt serves as a large vertical gap; the same
                // device is used throughout this method.
                Paragraph paragraph = new Paragraph(new Phrase(" ", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                paragraph.Alignment = Element.ALIGN_CENTER;
                document.Add(paragraph);
                paragraph = new Paragraph(new Phrase(nombreDestino, new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 32, iTextSharp.text.Font.BOLD)));
                paragraph.Alignment = Element.ALIGN_CENTER;
                document.Add(paragraph);
                paragraph = new Paragraph(new Phrase(calle, new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 32)));
                paragraph.Alignment = Element.ALIGN_CENTER;
                document.Add(paragraph);
                paragraph = new Paragraph(new Phrase(ciudad, new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 32)));
                paragraph.Alignment = Element.ALIGN_CENTER;
                document.Add(paragraph);
                paragraph = new Paragraph(new Phrase("Tel: +34 000 00 00 00", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 32)));
                paragraph.Alignment = Element.ALIGN_CENTER;
                document.Add(paragraph);
                paragraph = new Paragraph(new Phrase("Fax: +34 000 00 00 01", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 32)));
                paragraph.Alignment = Element.ALIGN_CENTER;
                document.Add(paragraph);
                paragraph = new Paragraph(new Phrase("www.empresa.example", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 32)));
                paragraph.Alignment = Element.ALIGN_CENTER;
                document.Add(paragraph);
                paragraph = new Paragraph(new Phrase(" ", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                paragraph.Alignment = Element.ALIGN_CENTER;
                document.Add(paragraph);
                // The same spacer paragraph is added twice, giving two gaps of equal height.
                document.Add(paragraph);

                string header = null;
                // Unloading gets a DESCARGA header; the three other known transfer types all print
                // Venta with the destination name, and an unknown type leaves header null.
                switch (info.TipoTrasiego)
                {
                    case TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR:
                        header = "DESCARGA " + info.Destino.NombrePajera;
                        break;
                    case TrasiegoInfo.TIPO_TRASIEGO_CAMBIAR:
                        header = "Venta " + info.Destino.NombrePajera;
                        break;
                    case TrasiegoInfo.TIPO_TRASIEGO_RECOLOCAR:
                        header = "Venta " + info.Destino.NombrePajera;
                        break;
                    case TrasiegoInfo.TIPO_TRASIEGO_COMPLETAR:
                        header = "Venta " + info.Destino.NombrePajera;
                        break;
                }
                // 2 pt black rules, centred and full width, frame each section title.
                LineSeparator lineSeparator = new LineSeparator(2, 100, Color.BLACK, Element.ALIGN_CENTER, -10);
                document.Add(lineSeparator);
                paragraph = new Paragraph(new Phrase(header, new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27, iTextSharp.text.Font.BOLD)));
                document.Add(paragraph);
                lineSeparator = new LineSeparator(2, 100, Color.BLACK, Element.ALIGN_CENTER, -10);
                document.Add(lineSeparator);
                paragraph = new Paragraph(new Phrase(" ", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                document.Add(paragraph);
                PdfPTable table2 = new PdfPTable(2);
                table2.SetWidths(new float[] { 1f, 1f });
                table2.WidthPercentage = 100;
                PdfPCell cell = new PdfPCell(new Phrase("Fecha:", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.BorderWidth = 0;
                table2.AddCell(cell);
                // info.Date is converted to local time before the date and time are printed, so
                // both follow the device's time zone and culture.
                var date = info.Date.ToLocalTime();
                cell = new PdfPCell(new Phrase(date.ToShortDateString(), new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                cell.BorderWidth = 0;
                table2.AddCell(cell);
                cell = new PdfPCell(new Phrase("Hora:", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.BorderWidth = 0;
                table2.AddCell(cell);
                cell = new PdfPCell(new Phrase(date.ToShortTimeString(), new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                cell.BorderWidth = 0;
                table2.AddCell(cell);
                cell = new PdfPCell(new Phrase("Nº Albarán:", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.BorderWidth = 0;
                table2.AddCell(cell);
                // Concatenating with an empty string prints the delivery note number's ToString
                // form.
                cell = new PdfPCell(new Phrase(info.Albaran.NUMALBARAN + "", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                cell.BorderWidth = 0;
                table2.AddCell(cell);
                document.Add(table2);
                paragraph = new Paragraph(new Phrase(" ", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                document.Add(paragraph);

                //Aquí termina la primera hoja
                document.NewPage();

                lineSeparator = new LineSeparator(2, 100, Color.BLACK, Element.ALIGN_CENTER, -10);
                document.Add(lineSeparator);
                paragraph = new Paragraph(new Phrase("INFORMACIÓN CAMIÓN", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27, iTextSharp.text.Font.BOLD)));
                document.Add(paragraph);
                lineSeparator = new LineSeparator(2, 100, Color.BLACK, Element.ALIGN_CENTER, -10);
                document.Add(lineSeparator);
                paragraph = new Paragraph(new Phrase(" ", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                document.Add(paragraph);
                PdfPTable table = new PdfPTable(2);
                table.SetWidths(new float[] { 1f, 1f });
                table.WidthPercentage = 100;
                cell = new PdfPCell(new Phrase("EMPRESA:", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.BorderWidth = 0;
                table.AddCell(cell);
                cell = new PdfPCell(new Phrase(info.Empresa.EmpresaNombre, new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                cell.BorderWidth = 0;
                table.AddCell(cell);
                cell = new PdfPCell(new Phrase("Nº Proveedor:", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.BorderWidth = 0;
                table.AddCell(cell);
                // Unloading shows the company's CODSAP number; every other transfer type uses
                // CODSAPCLIENTE.
                switch (info.TipoTrasiego)
                {
                    case TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR:
                        cell = new PdfPCell(new Phrase(info.Empresa.CODSAP, new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                        break;
                    default:
                        cell = new PdfPCell(new Phrase(info.Empresa.CODSAPCLIENTE, new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                        break;
                }
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                cell.BorderWidth = 0;
                table.AddCell(cell);
                document.Add(table);
                paragraph = new Paragraph(new Phrase(" ", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                document.Add(paragraph);
                lineSeparator = new LineSeparator(2, 100, Color.BLACK, Element.ALIGN_CENTER, -10);
                document.Add(lineSeparator);
                paragraph = new Paragraph(new Phrase("INFORMACIÓN TRASIEGO", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27, iTextSharp.text.Font.BOLD)));
                document.Add(paragraph);
                lineSeparator = new LineSeparator(2, 100, Color.BLACK, Element.ALIGN_CENTER, -10);
                document.Add(lineSeparator);
                paragraph = new Paragraph(new Phrase(" ", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                document.Add(paragraph);
                PdfPTable table2Trasiego = new PdfPTable(2);
                table2Trasiego.SetWidths(new float[] { 1f, 1f });
                table2Trasiego.WidthPercentage = 100;
                cell = new PdfPCell(new Phrase("GRUISTA:", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.BorderWidth = 0;
                table2Trasiego.AddCell(cell);
                cell = new PdfPCell(new Phrase(info.Gruista.GruistaNombre, new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                cell.BorderWidth = 0;
                table2Trasiego.AddCell(cell);
                cell = new PdfPCell(new Phrase("TIPO BIOMASA:", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.BorderWidth = 0;
                table2Trasiego.AddCell(cell);
                cell = new PdfPCell(new Phrase(info.TipoBiomasa.TipoBiomasaNombre, new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                cell.BorderWidth = 0;
                table2Trasiego.AddCell(cell);
                cell = new PdfPCell(new Phrase("Nº DE PACAS EN TRASIEGO:", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.BorderWidth = 0;
                table2Trasiego.AddCell(cell);
                cell = new PdfPCell(new Phrase(info.NumPacas + "", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                cell.BorderWidth = 0;
                table2Trasiego.AddCell(cell);
                cell = new PdfPCell(new Phrase("TIPO DE PACAS:", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.BorderWidth = 0;
                table2Trasiego.AddCell(cell);
                cell = new PdfPCell(new Phrase(info.TipoPaca.TipoPacaNombre + "", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                cell.BorderWidth = 0;
                table2Trasiego.AddCell(cell);

                document.Add(table2Trasiego);
                // This re-adds the 27 pt spacer paragraph created before the transfer table.
                document.Add(paragraph);
                paragraph = new Paragraph(new Phrase(" ", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                document.Add(paragraph);
                paragraph = new Paragraph(new Phrase(" ", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                document.Add(paragraph);
                paragraph = new Paragraph(new Phrase(" ", new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 27)));
                document.Add(paragraph);
                lineSeparator = new LineSeparator(2, 100, Color.BLACK, Element.ALIGN_CENTER, -10);
                document.Add(lineSeparator);
                // Footer line with the company text chosen by the plant switch at the top, null
                // when the plant code did not match.
                paragraph = new Paragraph(new Phrase(empresaSalida, new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 20)));
                paragraph.Alignment = Element.ALIGN_CENTER;
                document.Add(paragraph);

                // Close must be reached for the file to be complete; an exception before it skips
                // Close and the method returns false.
                document.Close();

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a one-page land-use authorization. It starts with a logo, a title and a justified
        /// declaration paragraph holding the owner's details, then the AUTORIZA heading. The grant
        /// to the provider with the agreement date follows, then the place and date of signing and
        /// the signer's name. The owner's signature image ends the page when present. Returns false
        /// on any exception.
        /// </summary>
        public bool GenerateAuthorizationPDF(string path, PajeraAutorizacion pajeraAutorizacion)
        {
            try
            {
                Document document = new Document();
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, new FileStream(path, FileMode.Create));
                document.Open();

                Image logo = Image.GetInstance(GetLogoImage());
                logo.ScaleToFit(150, 30);
                logo.Alignment = Image.ALIGN_RIGHT;
                document.Add(logo);
                
                Paragraph paragraph = new Paragraph(new Phrase("AUTORIZACIÓN INSTALACIÓN PAJERA"));
                paragraph.Alignment = Element.ALIGN_CENTER;
                document.Add(paragraph);
                LineSeparator ls = new LineSeparator(1, 100, new Color(215, 57, 55), Element.ALIGN_LEFT, -10);
                document.Add(ls);

                // Fixed wording and filled-in values alternate as Chunks in one paragraph; each
                // value is padded with three spaces on both sides and set in underlined smallBold,
                // so it reads like a completed form blank.
                var c1 = new Chunk("D.    ");
                var c2 = new Chunk("   " + pajeraAutorizacion.OwnerName + "   ", smallBold);
                c2.SetUnderline(0.5f, -1.5f);
                var c3 = new Chunk(", mayor de edad, provisto de DNI nº   ");
                var c4 = new Chunk("   " + pajeraAutorizacion.OwnerDni + "   ", smallBold);
                c4.SetUnderline(0.5f, -1.5f);
                var c5 = new Chunk(", domicilio en   ");
                var c6 = new Chunk("   " + pajeraAutorizacion.OwnerDomicile + "   ", smallBold);
                c6.SetUnderline(0.5f, -1.5f);
                var c7 = new Chunk("   y número de teléfono  ");
                var c8 = new Chunk("   " + pajeraAutorizacion.OwnerPhone + "   ", smallBold);
                c8.SetUnderline(0.5f, -1.5f);
                var c9 = new Chunk("   en su calidad de titular del dominio útil, con facultades de disposición sobre el mismo, según declara bajo su responsablidad, de la parcela ");
                var c10 = new Chunk("   " + pajeraAutorizacion.Parcela + "   ", smallBold);
                c10.SetUnderline(0.5f, -1.5f);
                var c11 = new Chunk("   del polígono, ");
                var c12 = new Chunk("   " + pajeraAutorizacion.Poligono + "   ", smallBold);
                c12.SetUnderline(0.5f, -1.5f);
                var c13 = new Chunk("   del término municipal de ");
                var c14 = new Chunk("   " + pajeraAutorizacion.Municipality + "   .", smallBold);
                c14.SetUnderline(0.5f, -1.5f);
                Paragraph p1 = new Paragraph();
                // Justified alignment spreads the mixed chunks across full lines, and the chunks
                // are added in reading order.
                p1.Alignment = Element.ALIGN_JUSTIFIED;
                p1.Add(c1);
                p1.Add(c2);
                p1.Add(c3);
                p1.Add(c4);
                p1.Add(c5);
                p1.Add(c6);
                p1.Add(c7);
                p1.Add(c8);
                p1.Add(c9);
                p1.Add(c10);
                p1.Add(c11);
                p1.Add(c12);
                p1.Add(c13);
                p1.Add(c14);

                document.Add(new Paragraph(" "));
                document.Add(new Paragraph(" "));
                document.Add(p1);
                document.Add(new Paragraph(" "));
                document.Add(new Paragraph(" "));
                // AUTORIZA is centred in the 16 pt bold subFont between blank paragraphs.
                Paragraph p2 = new Paragraph(new Phrase("AUTORIZA", subFont));
                p2.Alignment = Element.ALIGN_CENTER;
                document.Add(p2);
                document.Add(new Paragraph(" "));
                document.Add(new Paragraph(" "));
                
                // The second paragraph names the provider and gives the agreement date as separate
                // day, month and year values, each an underlined blank.
                var c1_2c1 = new Chunk("A    ");
                var c1_2c2 = new Chunk("   " + pajeraAutorizacion.ProviderName + "   ", smallBold);
                c1_2c2.SetUnderline(0.5f, -1.5f);
                var c1_2c3 = new Chunk("   a instalar en la superficie de la referida finca el silo o silos de  paja al aire libre que éste tenga convenido/s realizar con LA EMPRESA COMPRADORA en virtud del acuerdo de suministro de paja de cereal entregada en pajera suscrito entre ambas partes con fecha   ");
                var c1_2c4 = new Chunk("   " + pajeraAutorizacion.Day + "   ", smallBold);
                c1_2c4.SetUnderline(0.5f, -1.5f);
                var c1_2c5 = new Chunk("  de ");
                var c1_2c6 = new Chunk("   " + pajeraAutorizacion.Month + "   ", smallBold);
                c1_2c6.SetUnderline(0.5f, -1.5f);
                var c1_2c7 = new Chunk("  de ");
                var c1_2c8 = new Chunk("   " + pajeraAutorizacion.Year + "   ", smallBold);
                c1_2c8.SetUnderline(0.5f, -1.5f);
                var c1_2c9 = new Chunk("  y siempre  y cuando el citado almacenaje de paja cumpla con las condiciones que a tal efecto pudieron establecerse en las Ordenanzas municipales o legislación vigente de aplicación");
                Paragraph p3 = new Paragraph();
                p3.Alignment = Element.ALIGN_JUSTIFIED;
                p3.Add(c1_2c1);
                p3.Add(c1_2c2);
                p3.Add(c1_2c3);
                p3.Add(c1_2c4);
                p3.Add(c1_2c5);
                p3.Add(c1_2c6);
                p3.Add(c1_2c7);
                p3.Add(c1_2c8);
                p3.Add(c1_2c9);
                document.Add(p3);

                document.Add(new Paragraph(" "));
                document.Add(new Paragraph(" "));
                
                // Place and date of signing, again as underlined day, month and year values.
                var c2_1c1 = new Chunk("En  ");
                var c2_1c2 = new Chunk("   " + pajeraAutorizacion.SignPlace + "   ", smallBold);
                c2_1c2.SetUnderline(0.5f, -1.5f);
                var c2_1c3 = new Chunk(" , a  ");
                var c2_1c4 = new Chunk("   " + pajeraAutorizacion.SignDay + "   ", smallBold);
                c2_1c4.SetUnderline(0.5f, -1.5f);
                var c2_1c5 = new Chunk("  de  ");
                var c2_1c6 = new Chunk("   " + pajeraAutorizacion.SignMonth + "   ", smallBold);
                c2_1c6.SetUnderline(0.5f, -1.5f);
                var c2_1c7 = new Chunk("  de  ");
                var c2_1c8 = new Chunk("   " + pajeraAutorizacion.SignYear + "   ", smallBold);
                c2_1c8.SetUnderline(0.5f, -1.5f);
                Paragraph p4 = new Paragraph();
                p4.Alignment = Element.ALIGN_JUSTIFIED;
                p4.Add(c2_1c1);
                p4.Add(c2_1c2);
                p4.Add(c2_1c3);
                p4.Add(c2_1c4);
                p4.Add(c2_1c5);
                p4.Add(c2_1c6);
                p4.Add(c2_1c7);
                p4.Add(c2_1c8);
                document.Add(p4);

                document.Add(new Paragraph(" "));
                document.Add(new Paragraph(" "));

                var c2_2c1 = new Chunk("Firmado por:  ");
                var c2_2c2 = new Chunk("   " + pajeraAutorizacion.SignName + "   ", smallBold);
                c2_2c2.SetUnderline(0.5f, -1.5f);
                Paragraph p5 = new Paragraph();
                p5.Alignment = Element.ALIGN_JUSTIFIED;
                p5.Add(c2_2c1);
                p5.Add(c2_2c2);
                document.Add(p5);

                document.Add(new Paragraph(" "));
                document.Add(new Paragraph(" "));

                // The owner's signature is optional: a null or empty SignOwner skips the image,
                // while a value that is not Base64 throws and the method returns false.
                if (!string.IsNullOrEmpty(pajeraAutorizacion.SignOwner))
                {
                    byte[] imageByteArray = Convert.FromBase64String(pajeraAutorizacion.SignOwner);
                    Image image = Image.GetInstance(imageByteArray);
                    image.ScaleToFit(400, 120);
                    image.Alignment = 1;
                    document.Add(image);
                }
                // Close finishes the file; since the FileStream was opened with FileMode.Create,
                // any existing file at path is overwritten.
                document.Close();
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
    }
}
