/*
 * Runs the app's data-layer use cases and repositories, resolved through DataApp, against the
 * local API and its seed data. SignIn and Save both set the shared AppSession token, so their
 * order matters. Save clears the token, so a pajera is stored and left queued on the device. A
 * later SignIn restores the token before the use cases that upload or download. Tests in the
 * Locator collection run one at a time, since they share that session and the device database.
 */
using System.Text;
using Messenger;
using Ralsaren.Data;
using Ralsaren.Domain.Messages;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain.Repository;
using Ralsaren.Domain.UseCase;
using Xunit;

namespace Ralsaren.Tests;

// The data layer against the API replacement (stubs/RalsarenApi) on a free loopback port.
[Collection("Locator")]
public class ApiReplacementTests
{
    /// <summary>
    /// The token takes the form the API's middleware accepts, "bearer " followed by the account. It
    /// is set before the profile request so that the request carries it.
    /// </summary>
    private static async Task SignIn(string account)
    {
        DataApp.Get<AppSession>();
        await Task.Delay(100); // lets the sync a save started without a session finish
        var session = DataApp.Get<AppSession>();
        session.AccesToken = "bearer " + account;
        session.UserInfo = (await DataApp.Get<GetProileUseCase>().Execute()).Data;
    }

    /// <summary>
    /// With no token the save is only stored and queued; each test then signs in and sends it.
    /// </summary>
    private static void Save(Pajera pajera)
    {
        DataApp.Get<AppSession>().AccesToken = null;
        DataApp.Get<SavePajeraUseCase>().Execute(pajera, null);
    }

    [Fact]
    public async Task SavedPajeraGoesUpWithItsAttachmentAndComesBackInTheUpdate()
    {
        // A null code makes a new pajera with a TempId. On upload the API gives it the next
        // PAJE_CODPAJERA and a plant code of the plant's stack count plus one, such as BRIVIE-0001
        // when BRIVIE has none yet.
        var pajera = DataApp.NewPajera(null, "Ida y vuelta");
        // The attachment has no id. The API numbers it on save, so the DgadId read back below
        // exists only after the round trip.
        pajera.TDIGIADJUNTOS = new List<Adjunto> { new Adjunto { DgadNombre = "nota.txt", DgadTipo = 5, Base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes("hola")) } };
        Save(pajera);
        await SignIn("admin@ralsaren.es");
        Assert.Equal(3, DataApp.Get<AppSession>().UserInfo.ROL);

        var result = await DataApp.Get<UpdateDataUseCase>().Execute(true);

        Assert.Equal(0, result.ErrorCode);
        var sqlite = DataApp.Get<ISQLiteRepository>();
        // An empty queue shows that the update also sent the save queued earlier.
        Assert.Empty(sqlite.GetPendingSincro());
        Assert.Equal(new[] { "BIOSAN", "BRIVIE", "MIAJAD" }, sqlite.GetPlantas().Select(p => p.PlantaCod).OrderBy(c => c));
        Assert.Contains(sqlite.GetTrasiegos(), t => t.Albaran.NUMALBARAN == 5601);
        Assert.Contains(sqlite.GetDocuments(), d => d.PlantaCod == "BRIVIE" && d.Nombre == "Telefonos.txt");
        var back = sqlite.GetPajeras().Single(p => p.PAJE_NOMBRE == "Ida y vuelta");
        Assert.StartsWith("BRIVIE-", back.PAJE_CODPAJERAPLANTA);
        string file = await DataApp.Get<IDocumentRepository>().GetBase64File(back.TDIGIADJUNTOS.Single().DgadId.Value);
        Assert.Equal("hola", Encoding.UTF8.GetString(Convert.FromBase64String(file)));
    }

    [Fact]
    public async Task OnlyTheLatestQueuedCopyOfAnInspectionIsSent()
    {
        await SignIn("inspector@ralsaren.es");
        // This first sync clears whatever earlier tests left queued, so the count below covers
        // only the two saves.
        await DataApp.Get<SincroPendingUseCase>().Execute();
        Save(DataApp.NewPajera("1002", "Primera copia"));
        Save(DataApp.NewPajera("1002", "Segunda copia"));
        await SignIn("inspector@ralsaren.es");
        var texts = new List<string>();
        var token = DataApp.Get<IMessenger>().Subscribe<UpdateTextMessage>(m => texts.Add(m.Text));

        await DataApp.Get<SincroPendingUseCase>().Execute();

        DataApp.Get<IMessenger>().Unsubscribe(token);
        // The API's SavePajera replaces by code, so the name alone would not reveal a duplicate
        // send; this count of one does.
        Assert.Contains("Registros pendientes de sincronizar = 1", texts);
        Assert.Equal("Segunda copia", (await DataApp.Get<IStoresRepository>().GetPajeras()).Single(p => p.PAJE_CODPAJERA == "1002").PAJE_NOMBRE);
    }

    [Fact]
    public async Task CatastroAndNavarraFindTheParcelOfAPoint()
    {
        // No sign-in is needed, because the API checks tokens only for paths under /api.
        DataApp.Get<AppSession>();
        var catastro = await DataApp.Get<ConsultaCatastroInfoUseCase>().Execute(-5.9201, 39.1602);
        Assert.Equal(("14", "210"), (catastro.Data.Poligono, catastro.Data.Parcela));

        var navarra = await DataApp.Get<ConsultaNavarraInfoUseCase>().Execute(641960, 4715620);
        Assert.Equal(("216", "12", "45"), (navarra.Data.Municipio, navarra.Data.Poligono, navarra.Data.Parcela));
        Assert.Equal("Sangüesa/Zangoza", (await DataApp.Get<ConsultaNavarraMunicipioUseCase>().Execute(navarra.Data)).Data);
    }

    [Fact]
    public async Task UnknownAccountIsRefused()
    {
        await SignIn("nadie@example.com");
        var ex = await Assert.ThrowsAsync<Ralsaren.Domain.Model.Base.ApiException>(() => DataApp.Get<IStoresRepository>().GetPlantas());
        Assert.Equal(401, ex.Code);
    }
}
