/*
 * Drives the app's screens through DeviceRuntime, mostly inside TestDevice.Do, and checks the text
 * dump in TestDevice.Screen. The sign-in account comes from RALSAREN_SIGNIN_ACCOUNT, which the
 * MSAL client reads; clearing it makes sign-in fail. ImportTwo queues two transfer records through
 * the hidden import gesture, Pending counts the device queue and ServerTransfers reads the API's
 * transfer list. Together they let a test follow records from device to server. Tests that go
 * offline set wifi again in finally, so later tests start online.
 */
using AndroidStandIn;
using Newtonsoft.Json;
using Ralsaren.Data;
using Ralsaren.Domain.UseCase;
using Xunit;

namespace Ralsaren.Tests;

// Start, sign in, update, synchronise, logout and the pending-queue admin, on the real screens.
[Collection("Locator")]
public class JobsMainTests
{
    /// <summary>
    /// This one name is both the sign-in account and, after "bearer ", the token that
    /// ServerTransfers sends.
    /// </summary>
    const string Admin = "admin@ralsaren.es";

    static void Tap(string id) => TestDevice.Do(() => DeviceRuntime.Tap(id));
    static void Button(string text) => TestDevice.Do(() => DeviceRuntime.PressDialogButton(text));
    static void Network(string kind) => TestDevice.Do(() => DeviceRuntime.SetNetwork(kind));
    static int Pending() => new GetPendingSincroUseCase().Execute().Count();

    // Main as the administrator: a session saved for another account is logged out, and Login signs in again.
    static void StartAdmin()
    {
        TestDevice.Start(Admin);
        Assert.Contains("Marta Administradora", TestDevice.Screen);
    }

    // Logout from Main with sign-in cancelled: Login shows the refused sign-in, then its Retry.
    static void LogoutToLogin()
    {
        StartAdmin();
        // With the variable unset the MSAL client throws authentication_canceled, so the sign-in
        // that Login tries after logout is refused.
        Environment.SetEnvironmentVariable("RALSAREN_SIGNIN_ACCOUNT", null);
        Tap("buttonLogout");
        Assert.Contains("¿Seguro que desea desconectar?", TestDevice.Screen);
        Button("Sí");
        Assert.Contains("No se ha podido iniciar la sesión", TestDevice.Screen);
        Button("Aceptar");
        Assert.StartsWith("== LoginActivity", TestDevice.Screen);
        Assert.Contains("retry: TextView \"Iniciar sesión\"", TestDevice.Screen);
    }

    // The hidden drawer gesture: top-left, top-right, bottom-left, then the last corner.
    static void Gesture(float lastX, float lastY) => TestDevice.Do(() => DeviceRuntime.Draw("drawerMenu",
        new[] { (10f, 10f), (1900f, 10f), (10f, 1000f), (lastX, lastY) }.Select(p => (IReadOnlyList<(float, float)>)new[] { p })));

    // Imports two transfer records through the file picker; returns their delivery-note numbers.
    static int[] ImportTwo()
    {
        // Random delivery-note numbers keep these records apart from the ones other tests have
        // sent to the same server.
        int first = Random.Shared.Next(100000, 900000);
        var records = new[] { first, first + 1 }.Select(n => new
        {
            User = Admin, Type = 1, Serialized = JsonConvert.SerializeObject(new
            {
                TipoTrasiego = 3, NumPacas = 12, Date = DateTime.Now, Planta = new { PlantaCod = "BRIVIE" }, Albaran = new { NUMALBARAN = n },
                TipoBiomasa = new { TipoBiomasaCod = 1 }, TipoPaca = new { TipoPacaCod = "G" }, Destino = new { Codigo = "1001" }, Empresa = new { EmpresaCod = "TRBUR" }
            })
        });
        var file = Path.GetTempFileName();
        File.WriteAllText(file, JsonConvert.SerializeObject(records));
        // Counting first makes the check hold whatever the queue already had.
        int before = Pending();
        Gesture(10, 10);
        TestDevice.Do(() => DeviceRuntime.AnswerPicker(file));
        Assert.Contains($"{before + 2} registros pendientes", TestDevice.Screen);
        return new[] { first, first + 1 };
    }

    static string ServerTransfers()
    {
        using var http = new HttpClient();
        http.DefaultRequestHeaders.Add("Authorization", "bearer " + Admin);
        // The API answers with its whole trasiego list as JSON, so a record is found by searching
        // for its "ALBARAN": number.
        return http.GetStringAsync(DataConstants.Endpoint + DataConstants.GetTrasiegosURL).Result;
    }

    [Fact]
    public void Start_SavedSessionOpensMain_NoneOpensLogin()
    {
        StartAdmin();
        // With no account given, the saved admin session opens Main without a new sign-in.
        TestDevice.Start(null);
        Assert.StartsWith("== MainActivity", TestDevice.Screen);
        Assert.Contains("Usuario: Marta Administradora", TestDevice.Screen);

        LogoutToLogin();
        // After logout there is no session and the variable is still unset, so the restart goes to
        // Login and sign-in is refused again.
        TestDevice.Start(null);
        Assert.Contains("No se ha podido iniciar la sesión", TestDevice.Screen);
    }

    [Fact]
    public void SignIn_RefusedAndOfflineShowRetry_ThenOpensMain()
    {
        try
        {
            LogoutToLogin();
            Network("none");
            Tap("retry");
            // Offline, Retry reports the missing connection instead of a refused sign-in.
            Assert.Contains("No hay conexión a internet", TestDevice.Screen);
            Button("Aceptar");

            Network("wifi");
            Environment.SetEnvironmentVariable("RALSAREN_SIGNIN_ACCOUNT", "inspector@ralsaren.es");
            Tap("retry");
            Assert.StartsWith("== MainActivity", TestDevice.Screen);
            Assert.Contains("Usuario: Ana Inspectora", TestDevice.Screen);
        }
        finally { Network("wifi"); }
    }

    [Fact]
    public void Logout_AsksFirst_ThenClearsSessionAndOpensLogin()
    {
        StartAdmin();
        Tap("buttonLogout");
        Button("No");
        Assert.StartsWith("== MainActivity", TestDevice.Screen);

        LogoutToLogin();
        Assert.Null(TestDevice.Get<Ralsaren.Domain.Model.AppSession>().UserInfo);
    }

    [Fact]
    public void OpenMain_SendsQueue_RefreshDownloadsAndShowsLastUpdate()
    {
        try
        {
            StartAdmin();
            Network("none");
            // Imported offline, so both records stay queued until Main opens again online.
            var notes = ImportTwo();
            DeviceRuntime.Shutdown();
            DeviceRuntime.SetNetwork("wifi");
            // Opening Main online sends the queue without a tap on Sync.
            StartAdmin();
            Assert.Contains("sin registros pendientes", TestDevice.Screen);
            Assert.Contains("\"ALBARAN\":" + notes[1], ServerTransfers());

            Tap("buttonRefresh");
            // Today's date in dd/MM/yyyy, the format the screen shows.
            Assert.Contains("Última actualización: " + DateTime.Now.ToString("dd/MM/yyyy"), TestDevice.Screen);
            // Refresh brought the first record back from the server into the device's trasiegos.
            Assert.Contains(new GetTrasiegosUseCase().Execute(), t => t.Albaran?.NUMALBARAN == notes[0]);
        }
        finally { Network("wifi"); }
    }

    [Fact]
    public void SyncButton_UploadsQueue_CounterToZero()
    {
        StartAdmin();
        var notes = ImportTwo();
        Tap("buttonSincro");
        Assert.Contains("sin registros pendientes", TestDevice.Screen);
        Assert.Contains("\"ALBARAN\":" + notes[0], ServerTransfers());
    }

    [Fact]
    public void Offline_SyncFailsAndKeepsQueue_NetworkBackUploadsIt()
    {
        try
        {
            StartAdmin();
            Network("none");
            var notes = ImportTwo();
            int pending = Pending();
            Tap("buttonSincro");
            Assert.Contains("No se puede conectar con el servidor", TestDevice.Screen);
            Button("OK");
            Assert.Equal(pending, Pending());

            // Getting a network back, here mobile data, uploads the queue with no tap.
            Network("mobile");
            Assert.Contains("sin registros pendientes", TestDevice.Screen);
            Assert.Contains("\"ALBARAN\":" + notes[1], ServerTransfers());
        }
        finally { Network("wifi"); }
    }

    [Fact]
    public void ExportAndDelete_WritesQueueToCreatedDocumentAndEmptiesIt()
    {
        try
        {
            StartAdmin();
            Network("none");
            var notes = ImportTwo();
            Gesture(1900, 1000);
            Tap("buttonPopupExportAndDelete");
            var folder = Directory.CreateTempSubdirectory("export").FullName;
            TestDevice.Do(() => DeviceRuntime.AnswerPicker(folder));
            Assert.Contains("Fichero exportado correctamente", TestDevice.Screen);
            var exported = File.ReadAllText(Directory.GetFiles(folder, "*_RalsarenDPTSincro.json").Single());
            // The payload is a JSON string inside the exported JSON, so its quotes appear
            // backslash-escaped in the file.
            Assert.Contains("NUMALBARAN\\\":" + notes[1], exported);
            Assert.Equal(0, Pending());

            Network("wifi");
            // Export also emptied the queue, so going back online sends nothing.
            Assert.DoesNotContain("\"ALBARAN\":" + notes[0], ServerTransfers());
        }
        finally { Network("wifi"); }
    }

    [Fact]
    public void QueueAdmin_DeleteEmptiesQueue_EmptyQueueHasNothingToExport()
    {
        StartAdmin();
        ImportTwo();
        Gesture(1900, 1000);
        Tap("buttonPopupDelete");
        Assert.Contains("sin registros pendientes", TestDevice.Screen);

        Gesture(1900, 1000);
        // With the queue already empty, export has nothing to write.
        Tap("buttonPopupExportAndDelete");
        Assert.Contains("No tienes registros pendientes a exportar", TestDevice.Screen);
    }
}
