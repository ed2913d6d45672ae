using AndroidStandIn;
using Newtonsoft.Json.Linq;
using Ralsaren.Data;
using Xunit;

namespace Ralsaren.Tests;

// The providers list, the provider inspection and the map, driven on the device's screens.
[Collection("Locator")]
public class JobsProvidersTests
{
    private const string Photo = "iVBORw0KGgoAAAANSUhEUgAAAAQAAAADCAIAAAA7ljmRAAAAEElEQVR4nGNocFCAIwacHADRZwqBZaYHGAAAAABJRU5ErkJggg==";

    /// <summary>
    /// Each test starts here with a fresh session and the third entry of spinnerStores selected; a
    /// given search is typed at once, so the list is already filtered, as "corral" is for the
    /// inspection test.
    /// </summary>
    private static void Providers(string search = null)
    {
        TestDevice.Start("admin@ralsaren.es");
        TestDevice.Do(() => DeviceRuntime.Select("spinnerStores", 2));
        if (search != null) TestDevice.Do(() => DeviceRuntime.Type("editSearch", search));
    }

    /// <summary>
    /// Goes through DeviceRuntime.Run so the view is read on the device's thread; the cast throws
    /// if the id names a view that is not a TextView.
    /// </summary>
    private static string Text(string id) => DeviceRuntime.Run(() => ((Android.Widget.TextView)DeviceRuntime.FindView(id)).Text);

    /// <summary>
    /// Returns the first entry of the API's Data array whose PAPP_NOMBREPAJERA equals name, or
    /// null; callers poll it because the app uploads in the background.
    /// </summary>
    private static async Task<JToken> ServerProvider(string name)
    {
        using var http = new HttpClient();
        http.DefaultRequestHeaders.Add("Authorization", "bearer admin@ralsaren.es");
        var json = JObject.Parse(await http.GetStringAsync(DataConstants.Endpoint + DataConstants.GetProvidersURL));
        return json["Data"].FirstOrDefault(p => (string)p["PAPP_NOMBREPAJERA"] == name);
    }

    [Fact]
    public void ProvidersListSortsSearchesOpensPdfMapAndInspection()
    {
        Providers();
        // The header is tapped twice before the order is read, and the assertion checks the order
        // that results: Finca Las Vegas above Corral de Sangüesa in the dump.
        TestDevice.Do(() => DeviceRuntime.Tap("textColumnVineyardHeader"));
        TestDevice.Do(() => DeviceRuntime.Tap("textColumnVineyardHeader"));
        var screen = TestDevice.Screen;
        Assert.True(screen.IndexOf("Finca Las Vegas") < screen.IndexOf("Corral de Sangüesa"), screen);

        TestDevice.Do(() => DeviceRuntime.Type("editSearch", "vegas"));
        Assert.DoesNotContain("Corral de Sangüesa", TestDevice.Screen);
        TestDevice.Do(() => DeviceRuntime.Type("editSearch", ""));
        Assert.Contains("Corral de Sangüesa", TestDevice.Screen);

        // The filter is reapplied so item 0 of the PDF, map and inspection buttons is the Las
        // Vegas row, whose code PR0001 names both the PDF file and the marker.
        TestDevice.Do(() => DeviceRuntime.Type("editSearch", "vegas"));
        TestDevice.Do(() => DeviceRuntime.Tap("imagePdf", 0));
        Assert.Contains("Proveedor_PR0001.pdf (application/pdf)", TestDevice.Said);
        TestDevice.Do(() => DeviceRuntime.Tap("imageMap", 0));
        Assert.Contains(DeviceRuntime.Markers(), m => m.Contains("PR0001 (39.14, -5.895)"));
        TestDevice.Do(() => DeviceRuntime.Tap("closeMap"));
        TestDevice.Do(() => DeviceRuntime.Tap("imageShersingle", 0));
        Assert.Contains("== InspectionProviderActivity ==", TestDevice.Screen);
        Assert.Equal("Finca Las Vegas", Text("edit_Name"));
    }

    [Fact]
    public async Task ProviderInspectionSavesDecimalQualityAndPhotoAndIsSent()
    {
        Providers("corral");
        TestDevice.Do(() => DeviceRuntime.Tap("imageShersingle", 0));
        // Saved offline, it reopens from the device with the plant picked.
        string plant;
        try
        {
            // With the network off, the save lands on the device only; reopening the row then
            // shows the inspection comes back from local storage with the picked plant.
            TestDevice.Do(() => DeviceRuntime.SetNetwork("none"));
            TestDevice.Do(() => DeviceRuntime.Tap("listedit_planta"));
            TestDevice.Do(() => DeviceRuntime.Tap("select_dialog_listview", 0));
            plant = Text("listedit_planta");
            TestDevice.Do(() => DeviceRuntime.Tap("layout_navigation_save"));
            TestDevice.Do(() => DeviceRuntime.Tap("imageShersingle", 0));
        }
        finally { TestDevice.Do(() => DeviceRuntime.SetNetwork("wifi")); }
        Assert.Equal(plant, Text("listedit_planta"));
        TestDevice.Do(() => DeviceRuntime.Type("edit_ceniza", "12.5"));
        TestDevice.Do(() => DeviceRuntime.Type("edit_oxigeno", "7.25"));
        TestDevice.Do(() => DeviceRuntime.Tap("layout_btn_foto"));
        TestDevice.Do(() => DeviceRuntime.PressDialogButton("Cámara"));
        var file = Path.Combine(Path.GetTempPath(), "ralsaren-foto.jpg");
        File.WriteAllBytes(file, Convert.FromBase64String(Photo));
        TestDevice.Do(() => DeviceRuntime.AnswerPicker(file));
        Assert.Contains("_Foto", TestDevice.Screen);
        TestDevice.Do(() => DeviceRuntime.Tap("layout_navigation_save"));
        Assert.Contains("toast: Inspección guardada correctamente.", TestDevice.Said);
        Assert.Contains("== MainActivity ==", TestDevice.Screen);

        JToken sent = null;
        // Up to 50 rounds of 100 ms, about 5 s; the (double?) cast of a null token gives null, so
        // the loop keeps going until the provider exists and its PAPP_CENIZAS reads 12.5.
        for (int i = 0; i < 50 && (double?)sent?["PAPP_CENIZAS"] != 12.5; i++) { await Task.Delay(100); sent = await ServerProvider("Corral de Sangüesa"); }
        Assert.Equal(12.5, (double)sent["PAPP_CENIZAS"]);
        // The quality table of its PDF shows the oxygen value.
        TestDevice.Do(() => DeviceRuntime.Type("editSearch", "corral"));
        TestDevice.Do(() => DeviceRuntime.Tap("imagePdf", 0));
        var pdf = System.Text.RegularExpressions.Regex.Match(TestDevice.Said, @"opened: (\S+Proveedor_\S+\.pdf)").Groups[1].Value;
        // PDF content streams write text as parenthesised string operands, so "(7.25)" in page
        // one's raw bytes means the value was printed; Latin1 maps each byte to one char.
        Assert.Contains("(7.25)", System.Text.Encoding.Latin1.GetString(new iTextSharp.text.pdf.PdfReader(pdf).GetPageContent(1)));
    }

    [Fact]
    public void NewProviderNeedsANameAndFindsItsParcelsByGpsAndCatastro()
    {
        Providers();
        // With nothing filled in, save reports the missing name and the cadastre button reports
        // missing UTM coordinates.
        TestDevice.Do(() => DeviceRuntime.Tap("buttonNewService"));
        TestDevice.Do(() => DeviceRuntime.Tap("layout_navigation_save"));
        Assert.Contains("Indique el nombre.", TestDevice.Screen);
        TestDevice.Do(() => DeviceRuntime.PressDialogButton("Aceptar"));

        TestDevice.Do(() => DeviceRuntime.Tap("button_cadastral"));
        Assert.Contains("Indique unas coordenadas UTM válidas.", TestDevice.Screen);
        TestDevice.Do(() => DeviceRuntime.PressDialogButton("Aceptar"));

        TestDevice.Do(() => DeviceRuntime.SetGps(42.542, -3.34));
        TestDevice.Do(() => DeviceRuntime.Tap("buttonLocation"));
        // The UTM values from this first fix are kept to be typed back after the next fix
        // overwrites the fields.
        var (x, y) = (Text("edit_UTMX"), Text("edit_UTMY"));
        // Navarra: its own cadastre, then the municipality by name.
        TestDevice.Do(() => DeviceRuntime.SetGps(42.565, -1.295));
        TestDevice.Do(() => DeviceRuntime.Tap("buttonLocation"));
        Assert.Equal(("8", "112", "Sangüesa/Zangoza"), (Text("edit_Poligono"), Text("edit_Parcela"), Text("listedit_Municipio")));
        // Elsewhere: the Catastro, from the UTM fields typed in.
        TestDevice.Do(() => DeviceRuntime.Type("edit_UTMX", x));
        TestDevice.Do(() => DeviceRuntime.Type("edit_UTMY", y));
        TestDevice.Do(() => DeviceRuntime.Tap("button_cadastral"));
        Assert.Equal(("5", "31", "Castilla y León"), (Text("edit_Poligono"), Text("edit_Parcela"), Text("listedit_CC")));
    }

    [Fact]
    public void MapShowsMarkersFiltersByStatusAndOpensTheRoute()
    {
        Providers();
        TestDevice.Do(() => DeviceRuntime.Tap("imageMap", 0));
        Assert.DoesNotContain("layoutMap", TestDevice.Screen); // providers have no status counts
        TestDevice.Do(() => DeviceRuntime.Tap("closeMap"));
        TestDevice.Do(() => DeviceRuntime.Select("spinnerStores", 0));
        TestDevice.Do(() => DeviceRuntime.Tap("stores_list_item_img_map", 0));
        Assert.Contains("textAll2: TextView \"Todos\"", TestDevice.Screen);
        // All markers are counted, then those under each status chip; the three counts must add up
        // to the unfiltered one, e.g. 4 markers as 2, 1 and 1, and there must be at least one
        // marker.
        var all = DeviceRuntime.Markers().Count;
        var byStatus = 0;
        foreach (var chip in new[] { "buttonActive", "buttonPending", "buttonFinish" })
        {
            TestDevice.Do(() => DeviceRuntime.Tap(chip));
            byStatus += DeviceRuntime.Markers().Count;
        }
        Assert.True(all > 0 && byStatus == all, all + " " + byStatus);
        TestDevice.Do(() => DeviceRuntime.Tap("buttonAll"));
        TestDevice.Do(() => DeviceRuntime.TapMarker(0));
        Assert.Contains("opened: http://maps.google.com/maps?daddr=", TestDevice.Said);
        Assert.Contains("info window: textCode=", TestDevice.Said);
    }
}
