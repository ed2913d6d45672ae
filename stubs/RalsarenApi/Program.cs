// Stands in for the Ralsaren web API, the Catastro service and the Navarra cadastre service: a minimal API on 127.0.0.1 over ApiStore.
using System.Globalization;
using Newtonsoft.Json;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using Ralsaren.Data;
using Ralsaren.Data.Model;
using Ralsaren.Data.Model.Documentos;
using Ralsaren.Data.Model.Store;
using Ralsaren.Data.Model.Trasiegos;

namespace RalsarenApi;

public static class Program
{
    public static void Main(string[] args) => Build(args, null).Run();

    /// <summary>
    /// url: where to listen ("http://127.0.0.1:0" picks a free port). Null: --urls, else 127.0.0.1 on
    /// RALSAREN_API_PORT (default 5080, DataConstants' default endpoint).
    /// </summary>
    public static WebApplication Build(string[] args, string url)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.WebHost.UseUrls(url ?? builder.Configuration["urls"] ?? "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("RALSAREN_API_PORT") ?? "5080"));
        var app = builder.Build();
        var s = ApiStore.Load(AppContext.BaseDirectory);

        // The app sends "bearer <account>"; the sign-in stand-in makes the account name the token.
        app.Use(async (context, next) =>
        {
            if (context.Request.Path.StartsWithSegments("/api"))
            {
                string auth = context.Request.Headers.Authorization;
                var user = auth != null && auth.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase) ? s.User(auth.Substring(7).Trim()) : null;
                if (user == null)
                {
                    await Fail(401, "unauthorized").ExecuteAsync(context);
                    return;
                }
                context.Items["user"] = user;
            }
            await next();
        });

        var lists = new Dictionary<string, Func<object>>
        {
            [DataConstants.TercerosURL] = () => s.Terceros,
            [DataConstants.GetProvidersURL] = () => s.Proveedores,
            [DataConstants.TipoPacaURL] = () => s.TiposPaca,
            [DataConstants.GrupoCultivoURL] = () => s.GruposCultivo,
            [DataConstants.PropietariosURL] = () => s.Propietarios,
            [DataConstants.VendedoresURL] = () => s.Vendedores,
            [DataConstants.PaisesURL] = () => s.Paises,
            [DataConstants.ComunidadesAutonomasURL] = () => s.Comunidades,
            [DataConstants.ProvinciasURL] = () => s.Provincias,
            [DataConstants.MunicipiosURL] = () => s.Municipios,
            [DataConstants.PajerasURL] = () => s.Pajeras,
            [DataConstants.CampaniaURL] = () => s.Campanias,
            [DataConstants.ChoferURL] = () => s.Chofers,
            [DataConstants.CultivoURL] = () => s.Cultivos,
            [DataConstants.EmpacadorURL] = () => s.Empacadores,
            [DataConstants.GruistaURL] = () => s.Gruistas,
            [DataConstants.MatriculaURL] = () => s.Matriculas,
            [DataConstants.PlantaURL] = () => s.Plantas,
            [DataConstants.ProcedenciaOrigenURL] = () => s.Procedencias,
            [DataConstants.TipoBiomasaURL] = () => s.TiposBiomasa,
            [DataConstants.EmpresaURL] = () => s.Empresas,
            [DataConstants.AlbaranURL] = () => s.Albaranes,
            [DataConstants.UsuarioURL] = () => s.Usuarios.Select(u => new UsuarioData { USUARIOALIAS = u.USUARIOALIAS, USUARIONOM = u.USUARIONOM }),
            [DataConstants.GetTrasiegosURL] = () => s.Trasiegos,
            [DataConstants.GetTrasladosURL] = () => s.Traslados,
            [DataConstants.SitioURL] = () => s.Sitios,
        };
        foreach (var (path, get) in lists)
            app.MapGet("/" + path, () => { lock (s) { return Ok(get()); } });

        app.MapGet("/" + DataConstants.UserInfoURL, (HttpContext context) => Ok(context.Items["user"]));
        app.MapPost("/" + DataConstants.PajeraURL, async (HttpRequest r) => { var q = await Read<SendPajeraRequest>(r); lock (s) { return Ok(s.SavePajera(q.Pajera)); } });
        app.MapPost("/" + DataConstants.ProviderURL, async (HttpRequest r) => { var q = await Read<SendProviderRequest>(r); lock (s) { return Ok(s.SaveProvider(q.PajeraProveedor)); } });
        app.MapPost("/" + DataConstants.TrasiegosURL, async (HttpRequest r) => { var q = await Read<CreateTrasiegoRequest>(r); lock (s) { s.SaveTrasiego(q); } return Ok(null); });

        // Attachments by document id; plant documents by plant and name.
        app.MapPost("/" + DataConstants.DocumentURL, async (HttpRequest r) =>
        {
            var d = await Read<CreateDocumentRequest>(r);
            lock (s) { s.Adjuntos.RemoveAll(a => a.IdDocumento == d.IdDocumento); s.Adjuntos.Add(d); }
            return Ok(null);
        });
        app.MapGet("/" + DataConstants.DocumentURL + "/{id:int}", (int id) =>
        {
            lock (s)
            {
                var d = s.Adjuntos.FirstOrDefault(a => a.IdDocumento == id);
                return d == null ? Fail(404, "document_not_found") : Ok(new FicheroData { Nombre = d.NombreFichero, Archivo = d.Archivo });
            }
        });
        app.MapDelete("/" + DataConstants.DocumentURL, async (HttpRequest r) =>
        {
            var d = await Read<DeleteDocumentRequest>(r);
            lock (s) { return s.Adjuntos.RemoveAll(a => a.IdDocumento == d.IdDocumento) > 0 ? Ok(null) : Fail(404, "document_not_found"); }
        });
        app.MapGet("/" + DataConstants.PlantDocumentsURL + "{planta}", (string planta) =>
            Ok(s.Documentos.Where(d => d.CodPlanta == planta).Select(d => new FicheroData { Nombre = d.Nombre, LastWriteTime = d.LastWriteTime }).ToList()));
        app.MapGet("/" + DataConstants.PlantDocumentsURL + "{planta}/{nombre}", (string planta, string nombre) =>
        {
            var d = s.Documentos.FirstOrDefault(x => x.CodPlanta == planta && x.Nombre == nombre);
            return d == null ? Fail(404, "document_not_found") : Ok(new FicheroData { Nombre = d.Nombre, LastWriteTime = d.LastWriteTime, Archivo = d.Archivo });
        });

        // Catastro: the parcel that holds or is nearest a WGS84 point, then its polígono and parcela.
        app.MapGet("/catastro/" + DataConstants.CatastroCoordenadasURL, (double Coordenada_X, double Coordenada_Y) =>
        {
            var p = s.Nearest(Coordenada_Y, Coordenada_X, false);
            return p == null ? Fail(404, "parcela_not_found") : Json(new
            {
                coordenadas = new
                {
                    coord = new
                    {
                        pc = new { pc1 = p.Rc.Substring(0, 7), pc2 = p.Rc.Substring(7) },
                        geo = new { xcen = p.Lon.ToString(CultureInfo.InvariantCulture), ycen = p.Lat.ToString(CultureInfo.InvariantCulture), srs = "EPSG:4326" },
                        ldt = "Polígono " + p.Poligono + " Parcela " + p.Parcela + ". " + p.MunicipioNom.ToUpperInvariant()
                    }
                }
            });
        });
        app.MapGet("/catastro/" + DataConstants.CatastroDNPRCURL, (string RC) =>
        {
            var p = s.Parcels.FirstOrDefault(x => x.Rc == RC);
            return p == null ? Fail(404, "parcela_not_found") : Json(new { bico = new { bi = new { dt = new { locs = new { lors = new { lorus = new { cpp = new { cpo = p.Poligono, cpa = p.Parcela } } } } } } } });
        });

        // Navarra cadastre: UTM zone 30 point, and municipality name by code.
        app.MapGet("/navarra/" + DataConstants.NavarraParcelaURL, (double x, double y) =>
        {
            var (lon, lat) = Utm30.Transform(x, y);
            var p = s.Nearest(lat, lon, true);
            return Json(new { features = p == null ? new object[0] : new object[] { new { id = p.Rc, properties = new { nationalCadastralReference = p.Rc } } } });
        });
        app.MapGet("/navarra/" + DataConstants.NavarraMunicipioURL, (int municipio) =>
        {
            var m = s.Municipios.FirstOrDefault(x => x.PROVINCIACOD == "31" && x.MUNICIPIOCOD == municipio);
            return m == null ? Fail(404, "municipio_not_found") : Json(new { m.MUNICIPIOCOD, m.MUNICIPIONOM });
        });

        return app;
    }

    private static readonly MathTransform Utm30 = new CoordinateTransformationFactory()
        .CreateFromCoordinateSystems(ProjectedCoordinateSystem.WGS84_UTM(30, true), GeographicCoordinateSystem.WGS84).MathTransform;

    private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

    private static IResult Json(object o, int status = 200) => Results.Content(JsonConvert.SerializeObject(o, Settings), "application/json", null, status);

    private static IResult Ok(object data) => Json(new { Success = true, Data = data });

    private static IResult Fail(int status, string message) => Json(new { Success = false, Message = message }, status);

    private static async Task<T> Read<T>(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
    }
}
