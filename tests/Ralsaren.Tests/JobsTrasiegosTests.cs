using System.Text.RegularExpressions;
using AndroidStandIn;
using Xunit;

namespace Ralsaren.Tests;

// The trasiegos list, a new trasiego and the plant documents, driven on the device.
[Collection("Locator")]
public class JobsTrasiegosTests
{
    static void Tap(string id, int? item = null) => TestDevice.Do(() => DeviceRuntime.Tap(id, item));
    static void Button(string text) => TestDevice.Do(() => DeviceRuntime.PressDialogButton(text));

    // Waits for background work (printing, loading) to show what is expected.
    static string Until(string text)
    {
        // Up to 60 rounds of 100 ms, about 6 s; after the assertion the screen is read again for
        // the return.
        for (int i = 0; i < 60 && !TestDevice.Screen.Contains(text); i++) Thread.Sleep(100);
        Assert.Contains(text, TestDevice.Screen);
        return TestDevice.Screen;
    }

    static void Pick(string id, int item) { Tap(id); Tap("select_dialog_listview", item); }

    // The printer stand-in appends to <device dir>/printer.txt; Printed() is what came after Start.
    static string PrinterFile => Path.Combine(DeviceRuntime.DeviceDir, "printer.txt");
    static int printedBefore;
    /// <summary>
    /// Substring skips whatever was printed before Start, so the text belongs to the current test.
    /// </summary>
    static string Printed() => File.Exists(PrinterFile) ? File.ReadAllText(PrinterFile).Substring(printedBefore) : "";

    static void Start(string printer = null)
    {
        TestDevice.Start("bascula@ralsaren.es", printer);
        // Zeroing first makes Printed return the whole file, whose length becomes the offset; with
        // no file the offset stays 0.
        printedBefore = 0;
        printedBefore = Printed().Length;
        Until("recyclerStores");
    }

    static void OpenNew(string printer)
    {
        Start(printer);
        Tap("buttonNew");
        Until("buttonSavePrint");
    }

    [Fact]
    public void ListFiltersSearchesAndPrintsTickedTickets()
    {
        Start("MTP-200");
        Tap("buttonMiajadasList");
        var screen = Until("textTicket=\"3404\"");
        Assert.Contains("textCambiados: TextView \"1\"", screen);
        Assert.Contains("textCambiados2: TextView \"Cambiados\"", screen);
        Tap("buttonBriviescaList");
        // Under Cambiados ticket 1199 is hidden; under Descargas a search for 1199 leaves one row
        // to tick.
        Tap("buttonCambiados");
        Assert.DoesNotContain("textTicket=\"1199\"", TestDevice.Screen);
        Tap("buttonDescargas");
        Tap("editSearch");
        TestDevice.Do(() => DeviceRuntime.Type("editTrasiegosSearch", "1199"));
        Until("recyclerStores: RecyclerView 1 items");

        Tap("imgCheck", 0);
        Tap("imgPrint");
        Until("Imprimir copia");
        Button("Continuar");
        // The ticket printed for 1199 carries its number and its 40 unloaded bales.
        Assert.Matches(@"Nº Albarán:\s+1199", Printed());
        Assert.Contains("Nº DE PACAS:                40 descargadas", Printed());
    }

    [Fact]
    public void PrintWithNoPrinterStopsWithAnError()
    {
        Start();
        Tap("imgCheck", 0);
        Tap("imgPrint");
        Until("No se ha podido imprimir.");
        Button("Aceptar");
        Assert.Empty(Printed());
    }

    [Fact]
    public void NewSupplierTrasiegoIsPrintedSavedAndListed()
    {
        OpenNew("MTP-200");
        // The weight field appears only after the third unload type is picked.
        Assert.DoesNotContain("trasiego_proveedor_pesokg", TestDevice.Screen);
        Pick("trasiego_proveedor_empresa", 1);
        Pick("trasiego_proveedor_biomasa", 1);
        Pick("trasiego_proveedor_paquete", 1);
        TestDevice.Do(() => DeviceRuntime.Type("trasiego_proveedor_pacas", "25"));
        Pick("trasiego_proveedor_gruista", 1);
        Pick("trasiego_proveedor_destino", 1);
        Pick("trasiego_proveedor_tipo_descarga", 2);
        Assert.Contains("trasiego_proveedor_pesokg", TestDevice.Screen);
        Pick("trasiego_proveedor_matricula", 0);
        Pick("trasiego_proveedor_origen", 1);
        TestDevice.Do(() => DeviceRuntime.Type("trasiego_proveedor_pesokg", "12000"));
        TestDevice.Do(() => DeviceRuntime.Type("trasiego_proveedor_humedad", "11.5"));
        Tap("buttonSavePrint");
        Until("Imprimir copia");
        // The printer goes out of reach before the copy: the printed ticket is still saved.
        Environment.SetEnvironmentVariable("RALSAREN_PRINTER", null);
        Button("Imprimir copia");
        // The saved message comes before the copy error, so the failed copy leaves the trasiego
        // saved.
        Until("Trasiego guardado e impreso correctamente.");
        Button("Aceptar");
        Until("No se ha podido imprimir.");
        Button("Aceptar");

        // The last albarán number printed is this trasiego's, and the list must show it after
        // going back.
        var albaran = Regex.Matches(Printed(), @"Nº Albarán:\s+(\d+)").Last().Groups[1].Value;
        Assert.Contains("Nº DE PACAS:                25 descargadas", Printed());
        TestDevice.Do(DeviceRuntime.Back);
        Until("textTicket=\"" + albaran + "\"");
    }

    [Fact]
    public void EmptyRequiredFieldIsRefusedAndNothingPrinted()
    {
        OpenNew("MTP-200");
        Pick("trasiego_proveedor_empresa", 1);
        Tap("buttonSavePrint");
        Until("Complete todos los campos del trasiego.");
        Button("Aceptar");
        Assert.Empty(Printed());
    }

    [Fact]
    public void GoodsTrasiegoWithNoPrinterCanBeSavedUnprinted()
    {
        OpenNew(null);
        Tap("buttonMercancia");
        Pick("trasiego_mercancia_empresa", 1);
        Pick("trasiego_mercancia_chofer", 0);
        // Picking the first driver fills the field with that driver's name.
        Assert.Contains("trasiego_mercancia_chofer: ListEditText \"Jesús Ortega\"", TestDevice.Screen);
        Pick("trasiego_mercancia_origen", 1);
        Pick("trasiego_mercancia_biomasa", 2);
        Pick("trasiego_mercancia_paquete", 1);
        TestDevice.Do(() => DeviceRuntime.Type("trasiego_mercancia_pacas", "30"));
        Pick("trasiego_mercancia_maquinista", 1);
        Pick("trasiego_mercancia_destino", 2);
        TestDevice.Do(() => DeviceRuntime.Type("trasiego_mercancia_pesokg", "15000"));
        TestDevice.Do(() => DeviceRuntime.Type("trasiego_mercancia_humedad", "12"));
        Tap("buttonSavePrint");
        // With no printer, the error dialog offers Reintentar, Cancelar and Continuar; Continuar
        // saves the trasiego without printing.
        var screen = Until("No se ha podido imprimir el ticket.");
        Assert.Contains("Reintentar", screen);
        Assert.Contains("Cancelar", screen);
        Button("Continuar");
        Until("Trasiego guardado correctamente, sin imprimir.");
    }

    [Fact]
    public void DocumentIsDownloadedAndOpened()
    {
        Start();
        Tap("buttonDoc");
        var screen = Until("Normas_seguridad_Briviesca.pdf");
        // The tap index is the file's position among the document_item_nombre= lines of the dump.
        var item = screen.Split('\n').Where(l => l.Contains("document_item_nombre=")).ToList()
            .FindIndex(l => l.Contains("Normas_seguridad_Briviesca.pdf"));
        Tap("recyclerViewDocument", item);
        Assert.Matches(@"opened: .*Normas_seguridad_Briviesca\.pdf \(application/pdf\)", TestDevice.Said);
    }

    [Fact]
    public void RefusedStoragePermissionOpensNothing()
    {
        Start();
        Tap("buttonDoc");
        // The permission is denied just before the tap and cleared in finally, so other tests in
        // the collection still have it.
        DeviceRuntime.DeniedPermissions.Add("android.permission.READ_MEDIA_IMAGES");
        try
        {
            Tap("recyclerViewDocument", 0);
            Until("no tiene los permisos necesarios");
            Assert.DoesNotContain("opened: ", TestDevice.Said);
        }
        finally { DeviceRuntime.DeniedPermissions.Clear(); }
    }
}
