// Stands in for the Ralsaren web API's database and the Catastro / Navarra parcel maps: seed.json and parcels.json, held in memory.
using Newtonsoft.Json;
using Ralsaren.Data.Model;
using Ralsaren.Data.Model.Documentos;
using Ralsaren.Data.Model.Store;
using Ralsaren.Data.Model.Trasiegos;

namespace RalsarenApi;

public class PlantDocument : FicheroData
{
    public string CodPlanta { get; set; }
}

public class Parcel
{
    public string Rc { get; set; }
    public string Poligono { get; set; }
    public string Parcela { get; set; }
    public int MunicipioCod { get; set; }
    public string MunicipioNom { get; set; }
    public double Lat { get; set; }
    public double Lon { get; set; }
    public double Radio { get; set; }

    // Metres from the point to the parcel's edge (0 inside), flat-earth approximation.
    public double Distance(double lat, double lon)
    {
        // Each parcel is taken as a circle of Radio metres round its centre, whereas the Catastro
        // has real parcel outlines. For example, a point 0.001° of latitude north of a 50 m
        // parcel's centre is about 110 m from the centre, so about 60 m from the edge.
        double dx = (lon - Lon) * Math.Cos(Lat * Math.PI / 180) * 111320, dy = (lat - Lat) * 110540;
        return Math.Max(0, Math.Sqrt(dx * dx + dy * dy) - Radio);
    }
}

public class ApiStore
{
    public List<ProfileData> Usuarios { get; set; }
    public List<PaisData> Paises { get; set; }
    public List<ComunidadAutonomaData> Comunidades { get; set; }
    public List<ProvinciaData> Provincias { get; set; }
    public List<MunicipioData> Municipios { get; set; }
    public List<PlantaData> Plantas { get; set; }
    public List<CampaniaData> Campanias { get; set; }
    public List<EmpresaData> Empresas { get; set; }
    public List<ChoferData> Chofers { get; set; }
    public List<GruistaData> Gruistas { get; set; }
    public List<MatriculaData> Matriculas { get; set; }
    public List<GrupoCultivoData> GruposCultivo { get; set; }
    public List<CultivoData> Cultivos { get; set; }
    public List<TipoPacaData> TiposPaca { get; set; }
    public List<TipoBiomasaData> TiposBiomasa { get; set; }
    public List<EmpacadorData> Empacadores { get; set; }
    public List<PropietarioData> Propietarios { get; set; }
    public List<VendedorData> Vendedores { get; set; }
    public List<ProcedenciaOrigenData> Procedencias { get; set; }
    public List<SitioData> Sitios { get; set; }
    public List<AlbaranData> Albaranes { get; set; }
    public List<TerceroData> Terceros { get; set; }
    public List<PajeraData> Pajeras { get; set; }
    public List<ProviderData> Proveedores { get; set; }
    public List<TrasiegoData> Trasiegos { get; set; }
    public List<TrasladoData> Traslados { get; set; }
    public List<CreateDocumentRequest> Adjuntos { get; set; }
    public List<PlantDocument> Documentos { get; set; }
    public List<Parcel> Parcels { get; set; }

    public static ApiStore Load(string folder)
    {
        var store = JsonConvert.DeserializeObject<ApiStore>(File.ReadAllText(Path.Combine(folder, "seed.json")));
        store.Parcels = JsonConvert.DeserializeObject<ApiStore>(File.ReadAllText(Path.Combine(folder, "parcels.json"))).Parcels;
        store.lastDocumentId = store.Adjuntos.Select(a => a.IdDocumento).DefaultIfEmpty(0).Max();
        return store;
    }

    public ProfileData User(string account) =>
        Usuarios.FirstOrDefault(u => string.Equals(u.USERPRINCIPALNAME, account, StringComparison.OrdinalIgnoreCase));

    private int lastDocumentId;

    // Attachments without an id get new document ids, in the order they come.
    private void NumberAttachments(IEnumerable<AdjuntoData> adjuntos)
    {
        foreach (var a in adjuntos ?? Enumerable.Empty<AdjuntoData>())
            if (a.DGAD_ID == null) a.DGAD_ID = ++lastDocumentId;
    }

    public PajeraData SavePajera(PajeraData p)
    {
        if (string.IsNullOrEmpty(p.PAJE_CODPAJERA))
        {
            p.PAJE_CODPAJERA = (Pajeras.Select(x => int.TryParse(x.PAJE_CODPAJERA, out int n) ? n : 0).DefaultIfEmpty(1000).Max() + 1).ToString();
            p.PAJE_CODPAJERAPLANTA = p.PAJE_PLANTA + "-" + (Pajeras.Count(x => x.PAJE_PLANTA == p.PAJE_PLANTA) + 1).ToString("0000");
        }
        NumberAttachments(p.TDIGIADJUNTOS);
        foreach (var i in p.TDIGIINSPECCIONES ?? Enumerable.Empty<InspeccionData>())
            NumberAttachments(i.TDIGIADJUNTOS);
        Pajeras.RemoveAll(x => x.PAJE_CODPAJERA == p.PAJE_CODPAJERA);
        Pajeras.Add(p);
        return p;
    }

    public ProviderData SaveProvider(ProviderData p)
    {
        if (string.IsNullOrEmpty(p.PAPP_CODPAJERA))
            p.PAPP_CODPAJERA = "PR" + (Proveedores.Count + 1).ToString("0000");
        NumberAttachments(p.TDIGIADJUNTOS);
        Proveedores.RemoveAll(x => x.PAPP_CODPAJERA == p.PAPP_CODPAJERA);
        Proveedores.Add(p);
        return p;
    }

    // A supplier unloading is served back as a trasiego, a stack-to-stack move as a traslado.
    public void SaveTrasiego(CreateTrasiegoRequest r)
    {
        long id = Trasiegos.Select(t => t.NUMID).Concat(Traslados.Select(t => t.NUMID)).DefaultIfEmpty(0).Max() + 1;
        if (r.PROVEEDOR != null)
        {
            var p = r.PROVEEDOR;
            Trasiegos.Add(new TrasiegoData
            {
                NUMID = id, PLANTA = r.PLANTACOD, ALBARAN = r.NUMALBARAN, TRANSPORTISTA = p.BITR_TRANSPORTISTA, TIPOBIOMASA = p.BITR_TIPOBIOMASA,
                TIPOPACA = p.BITR_TIPOPACA, CONDUCTOR = p.BITR_CONDUCTOR, PAJERADESTINO = p.BITR_PAJERADESTINO, FHUTC = p.BITR_FHUTC,
                PACASAPTAS = r.TIPOTRASIEGO == 1 ? p.BITR_NUMPACAS : null, PACASCAMBIAR = r.TIPOTRASIEGO == 2 ? p.BITR_NUMPACAS : null,
                PACASRECOLOCAR = r.TIPOTRASIEGO == 3 ? p.BITR_NUMPACAS : null, HUMEDAD = p.BITR_HUMEDAD, PROCEDENCIA = p.BITR_PROCEDENCIA,
                // The app reads PESOTM back as the unloaded kilos.
                PESOTM = p.BITR_PESOKGDESCARGADO, TIPODESCARGA = p.BITR_TIPODESCARGA, MATRICULA = p.BITR_MATRICULA
            });
        }
        else if (r.MERCANCIA != null)
        {
            var m = r.MERCANCIA;
            Traslados.Add(new TrasladoData
            {
                NUMID = id, PLANTA = r.PLANTACOD, ALBARAN = r.NUMALBARAN, TRANSPORTISTA = m.TRAS_TRANSPORTISTA, CONDUCTOR = m.TRAS_CONDUCTOR,
                MATRICULA = m.TRAS_MATRICULA, TIPOBIOMASA = m.TRAS_TIPOBIOMASA, TIPOPACA = m.TRAS_TIPOPACA, MAQUINISTA = m.TRAS_MAQUINISTA,
                PAJERAORIGEN = m.TRAS_PAJERAORIGEN, PAJERADESTINO = m.TRAS_PAJERADESTINO, FHUTC = m.TRAS_FHUTC,
                PACASDESCARGAR = r.TIPOTRASIEGO == 1 ? m.TRAS_NUMPACAS : null, PACASCAMBIAR = r.TIPOTRASIEGO == 2 ? m.TRAS_NUMPACAS : null,
                PACASCARGAR = r.TIPOTRASIEGO == 4 ? m.TRAS_NUMPACAS : null, HUMEDAD = m.TRAS_HUMEDAD,
                PESOKGDESCARGADO = m.TRAS_PESOKGDESCARGADO, PESOTMDESCARGAR = m.TRAS_PESOTMDESCARGAR
            });
        }

        // The counter holds the next number to use.
        var albaran = Albaranes.FirstOrDefault(a => a.PLANTACOD == r.PLANTACOD);
        if (albaran == null) Albaranes.Add(albaran = new AlbaranData { PLANTACOD = r.PLANTACOD });
        albaran.NUMALBARAN = Math.Max(albaran.NUMALBARAN, r.NUMALBARAN + 1);
    }

    // Navarra keeps its own cadastre; the Catastro covers the rest.
    public Parcel Nearest(double lat, double lon, bool navarra) =>
        Parcels.Where(p => p.Rc.StartsWith("31") == navarra).OrderBy(p => p.Distance(lat, lon)).FirstOrDefault();
}
