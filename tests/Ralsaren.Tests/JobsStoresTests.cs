using System.Text.RegularExpressions;
using AndroidStandIn;
using Newtonsoft.Json.Linq;
using Ralsaren.Data;
using Ralsaren.Domain.UseCase;
using Xunit;

namespace Ralsaren.Tests;

// The stores list, a store's PDF, the store inspection and its drawings, on the real screens.
[Collection("Locator")]
public class JobsStoresTests
{
    static void Tap(string id, int? item = null) => TestDevice.Do(() => DeviceRuntime.Tap(id, item));
    static void Type(string id, string text) => TestDevice.Do(() => DeviceRuntime.Type(id, text));
    /// <summary>
    /// Takes ids and texts in pairs: ("edit_km_urbana", "2", "edit_km_carretera", "0.5") types 2,
    /// then 0.5; it expects an even count.
    /// </summary>
    static void Fill(params string[] idsAndTexts) { for (int i = 0; i < idsAndTexts.Length; i += 2) Type(idsAndTexts[i], idsAndTexts[i + 1]); }
    static void Button(string text) => TestDevice.Do(() => DeviceRuntime.PressDialogButton(text));
    static void Pick(string id, int item) { Tap(id); Tap("select_dialog_listview", item); }
    static void Draw(string id) => TestDevice.Do(() => DeviceRuntime.Draw(id, new[] { new[] { (10f, 10f), (80f, 60f), (150f, 20f) } }));
    static void Answer(string file) => TestDevice.Do(() => DeviceRuntime.AnswerPicker(file));
    static string Text(string id) => DeviceRuntime.Run(() => ((Android.Widget.TextView)DeviceRuntime.FindView(id)).Text);
    /// <summary>
    /// Capture group 1 of every match, in screen order, so an index into the result is the item
    /// index Tap takes.
    /// </summary>
    static List<string> All(string pattern) => Regex.Matches(TestDevice.Screen, pattern).Select(m => m.Groups[1].Value).ToList();
    /// <summary>
    /// Each row's column appears in the dump as stores_list_item_text_&lt;column&gt;="...";
    /// Rows("almacen") gives the store codes from top to bottom.
    /// </summary>
    static List<string> Rows(string column) => All("stores_list_item_text_" + column + "=\"([^\"]*)\"");
    // Save and close-inspection ignore a second tap within 2 s.
    static void Save(string id = "layout_navigation_save") { Thread.Sleep(2100); Tap(id); }

    static void Open(string account, string plantCard)
    {
        TestDevice.Start(account);
        // Waits up to 40 rounds of 250 ms, about 10 s, for the plant card, settling the device
        // each round so pending UI work runs.
        for (int i = 0; i < 40 && DeviceRuntime.FindView(plantCard) == null; i++) { Thread.Sleep(250); TestDevice.Settle(); }
        if (DeviceRuntime.Run(() => DeviceRuntime.FindView(plantCard).Enabled)) Tap(plantCard);
    }

    // The store the API holds once the app has sent the whole queue (so no sync is cut by the next start).
    static JToken ServerStore(Func<JToken, bool> sent)
    {
        using var http = new HttpClient();
        http.DefaultRequestHeaders.Add("Authorization", "bearer admin@ralsaren.es");
        // A use case of its own (its own connection): the test thread polls while the app syncs. A lost sync fails.
        var pending = new GetPendingSincroUseCase();
        for (int i = 0; ; i++)
        {
            var found = JObject.Parse(http.GetStringAsync(DataConstants.Endpoint + "api/pajeras").Result)["Data"].FirstOrDefault(sent);
            // Both must hold in the same round; a store found while items are still queued is
            // fetched again.
            if (found != null && !pending.Execute().Any()) return found;
            // i runs from 0 to 40, so there are 41 fetches and 40 waits of 250 ms, about 10 s; the
            // null then fails the caller's Assert.NotNull.
            if (i == 40) return null;
            Thread.Sleep(250);
            TestDevice.Settle();
        }
    }

    [Fact]
    public void StoresListFiltersByPlantAndStatusSortsAndSearches()
    {
        Open("inspector@ralsaren.es", "card_miajadas_stores");
        Assert.Contains("MIAJAD-0001", Rows("almacen"));
        Assert.All(Rows("almacen"), c => Assert.StartsWith("MIAJAD", c));
        Assert.Equal(Rows("almacen").Count.ToString(), Text("text_all_stores"));
        Tap("card_active_stores");
        Assert.Empty(Rows("almacen"));
        Tap("card_pending_stores");
        Assert.Contains("MIAJAD-0001", Rows("almacen"));
        Tap("card_all_stores");
        Tap("card_briviesca_stores");
        // The first tap on the pajera header must give the default string order, and the second
        // tap the exact reverse of that list.
        Tap("text_pajera_stores");
        var names = Rows("pajera");
        Assert.Equal(names.OrderBy(n => n), names);
        Tap("text_pajera_stores");
        Assert.Equal(names.AsEnumerable().Reverse(), Rows("pajera"));
        Type("editSearch", "0002");
        Assert.Equal(new[] { "BRIVIE-0002" }, Rows("almacen"));
        Type("editSearch", "");
        Assert.Contains("BRIVIE-0001", Rows("almacen"));
    }

    [Fact]
    public void StorePdfIsGeneratedAndOpened()
    {
        Open("admin@ralsaren.es", "card_briviesca_stores");
        Tap("stores_list_item_img_pdf", Rows("almacen").IndexOf("BRIVIE-0002"));
        var path = Regex.Match(TestDevice.Said, @"opened: (\S+Pajera_BRIVIE_BRIVIE-0002\.pdf)").Groups[1].Value;
        var reader = new iTextSharp.text.pdf.PdfReader(path);
        Assert.True(reader.NumberOfPages > 0);
        Assert.Contains("Los Llanos", System.Text.Encoding.Latin1.GetString(reader.GetPageContent(1)));
    }

    [Fact]
    public void NewStoreTellsWhatIsMissingTakesItsParcelFromGpsAndCadastreThenIsSavedAndSynced()
    {
        Open("admin@ralsaren.es", "card_sanguesa_stores");
        Tap("button_new_stores");
        Tap("button_cadastral");
        // Before anything is filled in, the cadastre button asks for UTM coordinates and save asks
        // for the name.
        Assert.Contains("Indique unas coordenadas UTM válidas.", TestDevice.Screen);
        Button("Aceptar");
        Save();
        Assert.Contains("Indique el nombre.", TestDevice.Screen);
        Button("Aceptar");
        // The random suffix makes the name matched on the server and in the refreshed list belong
        // to this run's store.
        var name = "Pajera " + Random.Shared.Next(100000);
        Type("edit_Name", name);
        Pick("listedit_propietario", 1);
        Pick("listedit_Pais", 1);
        // West of 6° W (UTM zone 29), the Catastro is asked at the GPS position itself.
        Tap("listedit_CC");
        // The regex reads the dialog's [n] entries in order, so IndexOf gives Extremadura's item
        // index.
        Tap("select_dialog_listview", All(@"\[\d+\] ""?([^""\n]*)").IndexOf("Extremadura"));
        TestDevice.Do(() => DeviceRuntime.SetGps(39.16, -6.02));
        Tap("buttonLocation");
        Assert.Equal(("14", "210"), (Text("edit_Poligono"), Text("edit_Parcela")));
        Tap("listedit_CC");
        Tap("select_dialog_listview", All(@"\[\d+\] ""?([^""\n]*)").IndexOf("Comunidad Foral de Navarra"));
        TestDevice.Do(() => DeviceRuntime.SetGps(42.58, -1.27));
        Tap("buttonLocation");
        Assert.Equal(("12", "45", "Sangüesa/Zangoza"), (Text("edit_Poligono"), Text("edit_Parcela"), Text("listedit_Municipio")));
        // Asking the cadastre with typed UTM values replaces the parcel from the Navarra fix
        // (12/45) with 8/112, which is what the server must then hold.
        Fill("edit_UTMX", "631000", "edit_UTMY", "4712000");
        Tap("button_cadastral");
        Assert.Equal(("8", "112"), (Text("edit_Poligono"), Text("edit_Parcela")));
        Save();
        // Save checks one thing at a time: after the name comes the urban distance, and after the
        // distances and a new subpajera, its packer.
        Assert.Contains("Indique la distancia a la zona urbana.", TestDevice.Screen);
        Button("Aceptar");
        Fill("edit_km_urbana", "2", "edit_km_carretera", "0.5", "edit_km_camino", "0.1");
        Tap("button_new_subpajera");
        Save();
        Assert.Contains("Seleccione el empacador.", TestDevice.Screen);
        Button("Aceptar");
        foreach (var list in new[] { "list_empacador", "list_tipo_paquete", "list_tipo_genetica", "list_cultivo" }) Pick(list, 1);
        Draw("sign_employee");
        Save();
        Assert.Contains("toast: Inspección guardada correctamente.", TestDevice.Said);
        Assert.NotNull(ServerStore(p => (string)p["PAJE_NOMBRE"] == name && (int)p["PAJE_NUMPARCELA"] == 112 && p["TSUBPAJERAS"].Count() == 1));
        Tap("swiperefresh_stores");
        Assert.Contains(name, Rows("pajera"));
    }

    [Fact]
    public void InspectionIsClosedWithAttachmentsSubStoreAndAuthorizationThenSaved()
    {
        Open("inspector@ralsaren.es", "card_briviesca_stores");
        Tap("stores_list_item_img_show", Rows("almacen").IndexOf("BRIVIE-0001"));
        Tap("inspection_button_close_inspection");
        Button("Aceptar");
        Assert.Contains("Complete los campos obligatorios de la inspección.", TestDevice.Screen);
        Button("Aceptar");
        // Each tap answers one mandatory question; escala_7 comes back from the server as
        // INSP_ESTABILIDAD 7.
        foreach (var choice in new[] { "paso_no", "camino_paralela", "inundable_no", "accesibilidad_regular", "escala_7" }) Tap("inspection_button_" + choice);
        var comment = "Revisión " + Random.Shared.Next(100000);
        Type("inspection_text_comentario", comment);
        var dir = Directory.CreateTempSubdirectory("store").FullName;
        // A real 8×8 JPEG and a file holding only a PDF header give the photo and document pickers
        // something to attach; the server check expects these two attachments.
        using (var photo = File.Create(Path.Combine(dir, "foto.jpg")))
            Android.Graphics.Bitmap.CreateBitmap(8, 8, Android.Graphics.Bitmap.Config.Argb8888).Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 90, photo);
        File.WriteAllText(Path.Combine(dir, "plano.pdf"), "%PDF-1.4");
        Tap("inspection_button_foto");
        Button("Cámara");
        Answer(Path.Combine(dir, "foto.jpg"));
        Tap("inspection_button_doc");
        Answer(Path.Combine(dir, "plano.pdf"));
        // The subpajeras already present are counted; the new one's fields take that count as
        // their id suffix, so with 2 present its packer list is list_empacador:2.
        int sub = All("paquetes_title: TextView \"([^\"]*)\"").Count;
        Tap("button_new_subpajera");
        foreach (var list in new[] { "list_empacador", "list_tipo_paquete", "list_tipo_genetica", "list_cultivo" }) Pick(list + ":" + sub, 1);
        Type("edit_paquetes_total:" + sub, "250");
        Draw("sign_employee:" + sub);
        Save("inspection_button_close_inspection");
        Button("Aceptar");
        Assert.Contains("Inspección añadida correctamente.", TestDevice.Screen);
        Button("Aceptar");
        // The history row is found by the comment's position among the item_date texts.
        Tap("item_button_show", All("item_date: TextView \"([^\"]*)\"").IndexOf(comment));
        Assert.StartsWith("== HistoricInspectionDialogFragment", TestDevice.Screen);
        Assert.Matches("_Foto\"[\\s\\S]*_plano\"", TestDevice.Screen);
        Tap("inspection_button_close_historic");
        Tap("button_autorizacion_crear");
        Type("name", "Hnos. Díez");
        Draw("signPadOwner");
        Tap("buttonPreview");
        Tap("buttonToAttach");
        Assert.Contains("_PajeraAutorizacion_Hnos. Díez\"", TestDevice.Screen);
        Save();
        Assert.Contains("toast: Inspección guardada correctamente.", TestDevice.Said);
        var store = ServerStore(p => p["TDIGIINSPECCIONES"].Any(i => (string)i["INSP_COMENTARIOS"] == comment));
        var closed = store["TDIGIINSPECCIONES"].Single(i => (string)i["INSP_COMENTARIOS"] == comment);
        // The closed inspection must have stability 7 and two attachments, and the store one
        // subpajera more than the sub counted before.
        Assert.Equal((7, 2), ((int)closed["INSP_ESTABILIDAD"], closed["TDIGIADJUNTOS"].Count()));
        Assert.Equal(sub + 1, store["TSUBPAJERAS"].Count());
        Assert.Contains(store["TDIGIADJUNTOS"], a => ((string)a["DGAD_NOMBRE"]).EndsWith("PajeraAutorizacion_Hnos. Díez.pdf"));
    }

    [Fact]
    public void StoredAuthorizationOpensDownloadedThenFromTheDevice()
    {
        Open("inspector@ralsaren.es", "card_miajadas_stores");
        Tap("stores_list_item_img_show", Rows("almacen").IndexOf("MIAJAD-0001"));
        var screen = TestDevice.Screen;
        // Counting the item_button_show ids that come before autorizacion_1003 in the dump gives
        // that row's suffix: with two show buttons above it, the id is item_button_show:2.
        var show = "item_button_show:" + Regex.Matches(screen.Substring(0, screen.IndexOf("autorizacion_1003")), "item_button_show:").Count;
        // Both taps must open autorizacion_1003.pdf, as the two opened lines in the Said log show.
        Tap(show);
        Tap(show);
        Assert.Equal(2, Regex.Matches(TestDevice.Said, @"opened: \S+autorizacion_1003\.pdf \(application/pdf\)").Count);
    }

    [Fact]
    public void DrawingAddsRowTotalsAndIsSavedAsAnAttachment()
    {
        Open("admin@ralsaren.es", "card_briviesca_stores");
        Tap("stores_list_item_img_show", Rows("almacen").IndexOf("BRIVIE-0002"));
        Tap("inspection_button_dibujar");
        Tap("buttonSave");
        Assert.Contains("El dibujo está vacío.", TestDevice.Screen);
        Button("Aceptar");
        // Row one takes 5 and 3 with the third and fourth operator entries; its total is kept to
        // compare after the next input.
        Tap("buttonCalc");
        Type("edit1", "5");
        Pick("imgOp1", 2);
        Type("edit2", "3");
        Pick("imgOp2", 3);
        Tap("buttonNewRow");
        var firstRow = Text("textTotal");
        // An eleven-digit value in row two leaves the total unchanged; 10 then makes it 25.
        Type("edit1:1", "99999999999");
        Assert.Equal(firstRow, Text("textTotal"));
        Type("edit1:1", "10");
        Assert.Equal("25", Text("textTotal"));
        // The first tap adds an empty third row; the second is refused because that row is
        // incomplete.
        Tap("buttonNewRow");
        Tap("buttonNewRow");
        Assert.Contains("Complete la fila antes de añadir otra.", TestDevice.Screen);
        Button("Aceptar");
        var text = "Croquis " + Random.Shared.Next(100000);
        Tap("buttonText");
        Type("text", text);
        Tap("buttonPaint");
        Draw("signaturePad");
        Tap("buttonSave");
        var drawings = All("item_name: TextView \"([^\"]*)\"");
        // The last Dibujo_ entry is the drawing just saved; opened read-only, it must keep the
        // text and the total 25.
        Tap("item_button_show", drawings.FindLastIndex(n => n.StartsWith("Dibujo_")));
        Assert.Contains("Dibujo (solo lectura)", TestDevice.Screen);
        Assert.Equal((text, "25"), (Text("text"), Text("textTotal")));
        Tap("buttonCancel");
        // The inspection is saved without being closed, so the server's copy has a null inspection
        // date and a type 1 attachment holding the text.
        Tap("layout_navigation_save");
        Assert.NotNull(ServerStore(p => p["TDIGIINSPECCIONES"].Any(i => (string)i["INSP_FECHAINSPECCION"] == null
            && i["TDIGIADJUNTOS"].Any(a => (int)a["DGAD_TIPO"] == 1 && (string)a["DGAD_TEXTO"] == text))));
    }
}
