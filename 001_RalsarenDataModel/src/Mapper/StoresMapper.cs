/*
 * Converts persistence records (the ...Data types with upper-case, column-style properties) into
 * domain objects of the store model, and for a few entities back again, with one static method per
 * entity and direction. Each single-record mapper builds a new object with an initializer and
 * copies fields one by one. Nested collections such as attachments, inspections, sub-stacks and
 * signatures are handed to the matching list mapper, so one Pajera conversion fans out through the
 * Subpajera, Firma, Inspeccion and Adjunto mappers. Most list mappers pass null through and return
 * deferred LINQ sequences. The two transfer list mappers instead convert eagerly into a list and
 * drop records whose conversion returned null, after resolving codes against lookup collections
 * supplied by the caller and substituting placeholder objects for codes that were not found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralsaren.Data.Model.Trasiegos;
using Ralsaren.Data.Model.Store;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;

namespace Ralsaren.Data.Model.Mapper
{
    /// <summary>
    /// Every method shown here is static and the class declares no fields, so each result depends
    /// only on the arguments and the methods may be called in any order.
    /// </summary>
    public class StoresMapper : BaseMapper
    {
        /// <summary>
        /// TipoPaca mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static TipoPaca MapTipoPaca(TipoPacaData data)
        {
            // Plain field copy with no validation or conversion. A null argument throws
            // NullReferenceException as soon as the initializer reads the first property.
            return new TipoPaca
            {
                TipoPacaCod = data.TIPOPACACOD,
                TipoPacaNombre = data.TIPOPACANOMBRE,
                Orden = data.ORDEN
            };
        }

        public static IEnumerable<TipoPaca> MapTipoPacaList(IEnumerable<TipoPacaData> dataList)
        {
            // The null-conditional operator turns a null input into a null result rather than an
            // empty sequence, so callers must check for null. Select is deferred: nothing is
            // mapped until the result is enumerated, and each enumeration maps again and produces
            // fresh TipoPaca instances. A null element in the input throws only when enumeration
            // reaches it.
            return dataList?.Select(a => MapTipoPaca(a));
        }

        /// <summary>
        /// GrupoCultivo mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static GrupoCultivo MapGrupoCultivo(GrupoCultivoData data)
        {
            // Copies only the code and the name; the Data record has nothing else that is read
            // here.
            return new GrupoCultivo
            {
                GrupoCultivoCod = data.GRUPOCULTIVOCOD,
                GrupoCultivoNom = data.GRUPOCULTIVONOM
            };
        }

        public static IEnumerable<GrupoCultivo> MapGrupoCultivoList(IEnumerable<GrupoCultivoData> dataList)
        {
            // Null in gives null out; otherwise the sequence is a lazy projection, rebuilt on
            // every enumeration.
            return dataList?.Select(a => MapGrupoCultivo(a));
        }


        /// <summary>
        /// Propietario mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Propietario MapPropietario(PropietarioData data)
        {
            // Copies the two flags EsPropietario and EsEmpacador unchanged, so one record can
            // carry both, either or neither role.
            return new Propietario
            {
                PlantaCod = data.PLANTACOD,
                NIFTercero = data.NIFTERCERO,
                NombreTercero = data.NOMBRETERCERO,
                EsPropietario = data.ESPROPIETARIO,
                EsEmpacador = data.ESEMPACADOR,
            };
        }

        public static IEnumerable<Propietario> MapPropietarioList(IEnumerable<PropietarioData> dataList)
        {
            // Deferred projection; a null list is returned as null and is not replaced by an empty
            // one.
            return dataList?.Select(a => MapPropietario(a));
        }

        /// <summary>
        /// Pais mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Pais MapPais(PaisData data)
        {
            // Straight two-field copy of code and name.
            return new Pais
            {
                PaisCod = data.PAISCOD,
                PaisNom = data.PAISNOM
            };
        }

        public static IEnumerable<Pais> MapPaisList(IEnumerable<PaisData> dataList)
        {
            // Same null-passing, deferred pattern as the other list mappers; each pass over the
            // result creates new Pais objects.
            return dataList?.Select(a => MapPais(a));
        }

        /// <summary>
        /// Vendedor mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Vendedor MapVendedor(VendedorData data)
        {
            // PLANTATERCERO becomes PlantaTercero. The identifier and name are copied without
            // trimming or checks.
            return new Vendedor
            {
                PlantaTercero = data.PLANTATERCERO,
                NIFTercero = data.NIFTERCERO,
                NombreTercero = data.NOMBRETERCERO,
            };
        }

        public static IEnumerable<Vendedor> MapVendedorList(IEnumerable<VendedorData> dataList)
        {
            // Lazy; mapping errors surface only when the returned sequence is enumerated.
            return dataList?.Select(a => MapVendedor(a));
        }

        /// <summary>
        /// ComunidadAutonoma mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ComunidadAutonoma MapComunidadAutonoma(ComunidadAutonomaData data)
        {
            // Keeps the parent PaisCod beside the CCAA code, so the region can be grouped by
            // country without any other lookup.
            return new ComunidadAutonoma
            {
                PaisCod = data.PAISCOD,
                CCAANom = data.CCAANOM,
                CCAACod = data.CCAACOD,
            };
        }

        public static IEnumerable<ComunidadAutonoma> MapComunidadAutonomaList(IEnumerable<ComunidadAutonomaData> dataList)
        {
            // Returns null for null input, otherwise a deferred Select.
            return dataList?.Select(a => MapComunidadAutonoma(a));
        }

        /// <summary>
        /// Provincia mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Provincia MapProvincia(ProvinciaData data)
        {
            // Carries the full parent chain of codes (country and CCAA) next to the province code
            // and name.
            return new Provincia
            {
                CCAACod = data.CCAACOD,
                ProvinciaCod = data.PROVINCIACOD,
                ProvinciaNom = data.PROVINCIANOM,
                PaisCod = data.PAISCOD
            };
        }

        public static IEnumerable<Provincia> MapProvinciaList(IEnumerable<ProvinciaData> dataList)
        {
            // Deferred projection; it is re-run on each enumeration.
            return dataList?.Select(a => MapProvincia(a));
        }


        /// <summary>
        /// Municipio mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Municipio MapMunicipio(MunicipioData data)
        {
            // Copies the municipality together with every parent code (province, CCAA, country),
            // so a single Municipio is enough to locate it in the hierarchy.
            return new Municipio
            {
                ProvinciaCod = data.PROVINCIACOD,
                MunicipioCod = data.MUNICIPIOCOD,
                MunicipioNom = data.MUNICIPIONOM,
                CCAACod = data.CCAACOD,
                PaisCod = data.PAISCOD
            };
        }

        public static IEnumerable<Municipio> MapMunicipioList(IEnumerable<MunicipioData> dataList)
        {
            // Null passes through; otherwise elements are mapped lazily.
            return dataList?.Select(a => MapMunicipio(a));
        }


        /// <summary>
        /// Inspeccion mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Inspeccion MapInspeccion(InspeccionData data)
        {
            // Copies the inspection columns into the INSP_ domain properties. The flood-zone
            // column INSP_ZONAINUNDABLESON is stored in INSP_ZonsInundablesOn, and attachments go
            // through MapAdjuntoList, so TDIGIADJUNTOS is null when the record has none and lazy
            // otherwise.
            return new Inspeccion
            {
                INSP_Cod = data.INSP_COD,
                INSP_Pajera = data.INSP_PAJERA,
                INSP_FechaInspeccion = data.INSP_FECHAINSPECCION,
                INSP_ZonaTransitosOn = data.INSP_ZONATRANSITOSON,
                INSP_AlineacionCamino = data.INSP_ALINEACIONCAMINO,
                INSP_ZonsInundablesOn = data.INSP_ZONAINUNDABLESON,
                INSP_Accesibilidad = data.INSP_ACCESIBILIDAD,
                INSP_Estabilidad = data.INSP_ESTABILIDAD,
                INSP_Comentarios = data.INSP_COMENTARIOS,
                INSP_ACCIONRECOMENDADA = data.INSP_ACCIONRECOMENDADA,
                TDIGIADJUNTOS = MapAdjuntoList(data.TDIGIADJUNTOS)
            };
        }

        public static IEnumerable<Inspeccion> MapInspeccionList(IEnumerable<InspeccionData> dataList)
        {
            // Used by MapPajera for its TDIGIINSPECCIONES. Being deferred, each enumeration maps
            // every inspection and its attachments again.
            return dataList?.Select(a => MapInspeccion(a));
        }

        public static InspeccionData MapInspeccionData(Inspeccion data)
        {
            // Inverse of MapInspeccion. Each domain property goes back to the column it was read
            // from, so a Data to domain to Data round trip keeps every field shown, with
            // attachments converted through MapAdjuntoDataList.
            return new InspeccionData
            {
                INSP_COD = data.INSP_Cod,
                INSP_PAJERA = data.INSP_Pajera,
                INSP_FECHAINSPECCION = data.INSP_FechaInspeccion,
                INSP_ZONATRANSITOSON = data.INSP_ZonaTransitosOn,
                INSP_ALINEACIONCAMINO = data.INSP_AlineacionCamino,
                INSP_ZONAINUNDABLESON = data.INSP_ZonsInundablesOn,
                INSP_ACCESIBILIDAD = data.INSP_Accesibilidad,
                INSP_ESTABILIDAD = data.INSP_Estabilidad,
                INSP_COMENTARIOS = data.INSP_Comentarios,
                INSP_ACCIONRECOMENDADA = data.INSP_ACCIONRECOMENDADA,
                TDIGIADJUNTOS = MapAdjuntoDataList(data.TDIGIADJUNTOS)
            };
        }

        public static IEnumerable<InspeccionData> MapInspeccionDataList(IEnumerable<Inspeccion> dataList)
        {
            // Feeds MapPajeraData. A null inspection collection on the domain side stays null on
            // the Data side.
            return dataList?.Select(a => MapInspeccionData(a));
        }

        /// <summary>
        /// Pajera mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Pajera MapPajera(PajeraData data)
        {
            // Plant is parsed from PAJE_PLANTA with case ignored, so the same member results
            // whatever the letter case of the text. A null value, or text that names no
            // Pajera.Plants member, throws; MapPajera has no try/catch, so the exception reaches
            // the caller. The child collections are assigned the deferred sequences returned by
            // the list mappers, so a null child collection in the record stays null here.
            Pajera pajera = new Pajera
            {
                Plant = (Pajera.Plants)Enum.Parse(typeof(Pajera.Plants), data.PAJE_PLANTA, true),
                PAJE_CODPAJERA = data.PAJE_CODPAJERA,
                PAJE_CODPAJERAPLANTA = data.PAJE_CODPAJERAPLANTA,
                PAJE_ANIOCREACION = data.PAJE_ANIOCREACION,
                PAJE_NOMBRE = data.PAJE_NOMBRE,
                PAJE_CODPAIS = data.PAJE_CODPAIS,
                PAJE_CODCCAA = data.PAJE_CODCCAA,
                PAJE_CODPROVINCIA = data.PAJE_CODPROVINCIA,
                PAJE_CODMUNICIPIO = data.PAJE_CODMUNICIPIO,
                PAJE_UTMX = data.PAJE_UTMX,
                PAJE_UTMY = data.PAJE_UTMY,
                PAJE_NUMPOLIGONO = data.PAJE_NUMPOLIGONO,
                PAJE_NUMPARCELA = data.PAJE_NUMPARCELA,
                PAJE_NIFTERCERO = data.PAJE_NIFTERCERO,
                PAJE_NUMALTURAS700 = data.PAJE_NUMALTURAS700,
                PAJE_NUMALTURAS900 = data.PAJE_NUMALTURAS900,
                PAJE_KMZONAURBANA = data.PAJE_KMZONAURBANA,
                PAJE_KMCARRETERA = data.PAJE_KMCARRETERA,
                PAJE_KMVIARAPIDA = data.PAJE_KMVIARAPIDA,
                PAJE_KMCAMINO = data.PAJE_KMCAMINO,
                PAJE_KMPISTA = data.PAJE_KMPISTA,
                PAJE_KMPISTAASFALTADA = data.PAJE_KMPISTAASFALTADA,
                PAJE_KMSENDA = data.PAJE_KMSENDA,
                PAJE_KMFERROCARRIL = data.PAJE_KMFERROCARRIL,
                PAJE_METROSAPARCELA = data.PAJE_METROSAPARCELA,
                PAJE_SUPERFICIEUTILIZADA = data.PAJE_SUPERFICIEUTILIZADA,
                PAJE_SUPERFICIEINICIAL = data.PAJE_SUPERFICIEINICIAL,
                PAJE_HUMEDAD = data.PAJE_HUMEDAD,
                PAJE_CENIZA = data.PAJE_CENIZA,
                PAJE_CARBONO = data.PAJE_CARBONO,
                PAJE_HIDROGENO = data.PAJE_HIDROGENO,
                PAJE_NITROGENO = data.PAJE_NITROGENO,
                PAJE_AZUFRE = data.PAJE_AZUFRE,
                PAJE_CLORO = data.PAJE_CLORO,
                PAJE_OXIGENO = data.PAJE_OXIGENO,
                PAJE_PCS = data.PAJE_PCS,
                PAJE_PCSX = data.PAJE_PCSX,
                PAJE_PCI = data.PAJE_PCI,
                PAJE_PCIX = data.PAJE_PCIX,
                TSUBPAJERAS = MapSubpajeraList(data.TSUBPAJERAS),
                TDIGIINSPECCIONES = MapInspeccionList(data.TDIGIINSPECCIONES),
                TDIGIADJUNTOS = MapAdjuntoList(data.TDIGIADJUNTOS),
                PAJE_FINALIZADA = data.PAJE_FINALIZADA,
                PAJE_TRASPASADOBILLINGSON = data.PAJE_TRASPASADOBILLINGSON
            };

            // Fallback for records that have no inspection rows. Count() enumerates the deferred
            // inspection sequence once, mapping each element, only to test whether it is empty. If
            // it is null or empty and PAJE_FECHAULTREVISION is set, the flat PAJE_ review columns
            // become one synthetic inspection. If the date is null, TDIGIINSPECCIONES is left as
            // it was, either null or empty.
            if (pajera.TDIGIINSPECCIONES == null || pajera.TDIGIINSPECCIONES.Count() == 0)
            {
                if (data.PAJE_FECHAULTREVISION != null)
                {
                    // Only the review date, the zone, alignment, accessibility and stability
                    // values, and the PAJE_OBSPREVRIESGOS text (as INSP_Comentarios) are copied.
                    // INSP_Cod, INSP_Pajera, INSP_ACCIONRECOMENDADA and TDIGIADJUNTOS keep the
                    // Inspeccion defaults, so the synthetic inspection has no code and no owning
                    // pajera set.
                    Inspeccion inspeccion = new Inspeccion
                    {
                        INSP_FechaInspeccion = data.PAJE_FECHAULTREVISION,
                        INSP_ZonaTransitosOn = data.PAJE_ZONATRANSITOSON,
                        INSP_AlineacionCamino = data.PAJE_ALINEACIONACAMINO,
                        INSP_ZonsInundablesOn = data.PAJE_ZONAINUNDABLESON,
                        INSP_Accesibilidad = data.PAJE_ACCESIBILIDAD,
                        INSP_Estabilidad = data.PAJE_ESTABILIDAD,
                        INSP_Comentarios = data.PAJE_OBSPREVRIESGOS
                    };
                    // A materialized list replaces the deferred sequence, so this one-element
                    // collection returns the same Inspeccion instance on every enumeration.
                    pajera.TDIGIINSPECCIONES = new List<Inspeccion>() { inspeccion };
                }
            }

            // The returned Pajera carries either the mapped inspection rows or the single
            // inspection built from the flat columns, never both.
            return pajera;
        }

        /// <summary>
        /// Reverse of MapPajera for persistence. PAJE_PLANTA is copied from the domain's
        /// PAJE_PLANTA property, not from the parsed Plant enum. The flat PAJE_ review columns that
        /// MapPajera turns into a synthetic inspection are not written here; inspection data
        /// travels only through TDIGIINSPECCIONES.
        /// </summary>
        public static PajeraData MapPajeraData(Pajera data)
        {
            // Children go through the ...DataList mappers, which return null for null collections
            // and deferred sequences otherwise, so nested records are built only when the
            // persistence side enumerates them.
            PajeraData pajera = new PajeraData
            {
                PAJE_PLANTA = data.PAJE_PLANTA,
                PAJE_CODPAJERA = data.PAJE_CODPAJERA,
                PAJE_CODPAJERAPLANTA = data.PAJE_CODPAJERAPLANTA,
                PAJE_ANIOCREACION = data.PAJE_ANIOCREACION,
                PAJE_NOMBRE = data.PAJE_NOMBRE,
                PAJE_CODPAIS = data.PAJE_CODPAIS,
                PAJE_CODCCAA = data.PAJE_CODCCAA,
                PAJE_CODPROVINCIA = data.PAJE_CODPROVINCIA,
                PAJE_CODMUNICIPIO = data.PAJE_CODMUNICIPIO,
                PAJE_UTMX = data.PAJE_UTMX,
                PAJE_UTMY = data.PAJE_UTMY,
                PAJE_NUMPOLIGONO = data.PAJE_NUMPOLIGONO,
                PAJE_NUMPARCELA = data.PAJE_NUMPARCELA,
                PAJE_NIFTERCERO = data.PAJE_NIFTERCERO,
                PAJE_NUMALTURAS700 = data.PAJE_NUMALTURAS700,
                PAJE_NUMALTURAS900 = data.PAJE_NUMALTURAS900,
                PAJE_KMZONAURBANA = data.PAJE_KMZONAURBANA,
                PAJE_KMCARRETERA = data.PAJE_KMCARRETERA,
                PAJE_KMVIARAPIDA = data.PAJE_KMVIARAPIDA,
                PAJE_KMCAMINO = data.PAJE_KMCAMINO,
                PAJE_KMPISTA = data.PAJE_KMPISTA,
                PAJE_KMPISTAASFALTADA = data.PAJE_KMPISTAASFALTADA,
                PAJE_KMSENDA = data.PAJE_KMSENDA,
                PAJE_KMFERROCARRIL = data.PAJE_KMFERROCARRIL,
                PAJE_METROSAPARCELA = data.PAJE_METROSAPARCELA,
                PAJE_SUPERFICIEUTILIZADA = data.PAJE_SUPERFICIEUTILIZADA,
                PAJE_SUPERFICIEINICIAL = data.PAJE_SUPERFICIEINICIAL,
                PAJE_HUMEDAD = data.PAJE_HUMEDAD,
                PAJE_CENIZA = data.PAJE_CENIZA,
                PAJE_CARBONO = data.PAJE_CARBONO,
                PAJE_HIDROGENO = data.PAJE_HIDROGENO,
                PAJE_NITROGENO = data.PAJE_NITROGENO,
                PAJE_AZUFRE = data.PAJE_AZUFRE,
                PAJE_CLORO = data.PAJE_CLORO,
                PAJE_OXIGENO = data.PAJE_OXIGENO,
                PAJE_PCS = data.PAJE_PCS,
                PAJE_PCSX = data.PAJE_PCSX,
                PAJE_PCI = data.PAJE_PCI,
                PAJE_PCIX = data.PAJE_PCIX,
                TSUBPAJERAS = MapSubpajeraDataList(data.TSUBPAJERAS),
                TDIGIINSPECCIONES = MapInspeccionDataList(data.TDIGIINSPECCIONES),
                TDIGIADJUNTOS = MapAdjuntoDataList(data.TDIGIADJUNTOS),
                PAJE_FINALIZADA = data.PAJE_FINALIZADA,
                PAJE_TRASPASADOBILLINGSON = data.PAJE_TRASPASADOBILLINGSON
            };

            return pajera;
        }

        public static IEnumerable<Pajera> MapPajeraList(IEnumerable<PajeraData> dataList)
        {
            // MapPajera can throw on an unparsable PAJE_PLANTA, so one bad record stops
            // enumeration at that element; elements already yielded remain with the consumer.
            return dataList?.Select(a => MapPajera(a));
        }

        /// <summary>
        /// Subpajera mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Subpajera MapSubpajera(SubpajeraData data)
        {
            // Copies the sub-stack columns one to one, including AuditFhutc, and maps the
            // signatures through MapFirmaList. Changing the letter case of the names, for example
            // SUPJ_CODPAJERA to SUPJ_CodPajera, is the only transformation.
            Subpajera pajera = new Subpajera()
            {
                SUPJ_CodPajera = data.SUPJ_CODPAJERA,
                SUPJ_NifTercero = data.SUPJ_NIFTERCERO,
                SUPJ_CodGrupoCultivo = data.SUPJ_CODGRUPOCULTIVO,
                SUPJ_CodTipoPaca = data.SUPJ_CODTIPOPACA,
                SUPJ_anioCreacion = data.SUPJ_ANIOCREACION,
                SUPJ_Finalizada = data.SUPJ_FINALIZADA,
                SUPJ_Facturada = data.SUPJ_FACTURADA,
                SUPJ_Repartida = data.SUPJ_REPARTIDA,
                SUPJ_HumedadRev = data.SUPJ_HUMEDADREV,
                SUPJ_PesoEstimado = data.SUPJ_PESOESTIMADO,
                SUPJ_CodExterno = data.SUPJ_CODEXTERNO,
                SUPJ_FacturadaParcial = data.SUPJ_FACTURADAPARCIAL,
                SUPJ_NumPacasMov = data.SUPJ_NUMPACASMOV,
                SUPJ_NumPacasMan = data.SUPJ_NUMPACASMAN,
                SUPJ_Cultivo = data.SUPJ_CULTIVO,
                SUPJ_TraspasadaJde = data.SUPJ_TRASPASADAJDE,
                SUPJ_Planta = data.SUPJ_PLANTA,
                SUPJ_NumAlturas700 = data.SUPJ_NUMALTURAS700,
                SUPJ_NumAlturas900 = data.SUPJ_NUMALTURAS900,
                AuditFhutc = data.AuditFhutc,
                TDIGIFIRMAS = MapFirmaList(data.TDIGIFIRMAS)
            };

            return pajera;
        }

        public static IEnumerable<Subpajera> MapSubpajeraList(IEnumerable<SubpajeraData> dataList)
        {
            // Called by MapPajera for TSUBPAJERAS; null stays null, otherwise the sequence is
            // lazy.
            return dataList?.Select(a => MapSubpajera(a));
        }

        public static SubpajeraData MapSubpajeraData(Subpajera data)
        {
            // Inverse of MapSubpajera. Each property returns to the column it came from, so a
            // round trip keeps all the fields shown, and signatures travel through
            // MapFirmaDataList.
            SubpajeraData pajera = new SubpajeraData()
            {
                SUPJ_CODPAJERA = data.SUPJ_CodPajera,
                SUPJ_NIFTERCERO = data.SUPJ_NifTercero,
                SUPJ_CODGRUPOCULTIVO = data.SUPJ_CodGrupoCultivo,
                SUPJ_CODTIPOPACA = data.SUPJ_CodTipoPaca,
                SUPJ_ANIOCREACION = data.SUPJ_anioCreacion,
                SUPJ_FINALIZADA = data.SUPJ_Finalizada,
                SUPJ_FACTURADA = data.SUPJ_Facturada,
                SUPJ_REPARTIDA = data.SUPJ_Repartida,
                SUPJ_HUMEDADREV = data.SUPJ_HumedadRev,
                SUPJ_PESOESTIMADO = data.SUPJ_PesoEstimado,
                SUPJ_CODEXTERNO = data.SUPJ_CodExterno,
                SUPJ_FACTURADAPARCIAL = data.SUPJ_FacturadaParcial,
                SUPJ_NUMPACASMOV = data.SUPJ_NumPacasMov,
                SUPJ_NUMPACASMAN = data.SUPJ_NumPacasMan,
                SUPJ_CULTIVO = data.SUPJ_Cultivo,
                SUPJ_TRASPASADAJDE = data.SUPJ_TraspasadaJde,
                SUPJ_PLANTA = data.SUPJ_Planta,
                SUPJ_NUMALTURAS700 = data.SUPJ_NumAlturas700,
                SUPJ_NUMALTURAS900 = data.SUPJ_NumAlturas900,
                AuditFhutc = data.AuditFhutc,
                TDIGIFIRMAS = MapFirmaDataList(data.TDIGIFIRMAS)
            };

            return pajera;
        }

        public static IEnumerable<SubpajeraData> MapSubpajeraDataList(IEnumerable<Subpajera> dataList)
        {
            // Used by MapPajeraData; deferred, so sub-stack records are created only when the
            // caller iterates.
            return dataList?.Select(a => MapSubpajeraData(a));
        }

        /// <summary>
        /// Planta mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Planta MapPlanta(PlantaData data)
        {
            // Copies each location level as both code and name (PaisCod/PaisNom, CCAACod/CCAANom,
            // ProvinciaCod/ProvinciaNom) next to the plant code and name.
            return new Planta
            {
                CCAACod = data.CCAACOD,
                CCAANom = data.CCAANOM,
                PaisCod = data.PAISCOD,
                PaisNom = data.PAISNOM,
                PlantaCod = data.PLANTACOD,
                PlantaNom = data.PLANTANOM,
                ProvinciaCod = data.PROVINCIACOD,
                ProvinciaNom = data.PROVINCIANOM
            };
        }

        public static IEnumerable<Planta> MapPlantaList(IEnumerable<PlantaData> dataList)
        {
            // Supplies the plants lookup that the transfer mappers search by PlantaCod.
            return dataList?.Select(a => MapPlanta(a));
        }


        /// <summary>
        /// TipoBiomasa mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static TipoBiomasa MapTiposBiomasa(TipoBiomasaData data)
        {
            // Two-field copy; these objects form the biomasas lookup that the transfer mappers
            // match on TipoBiomasaCod.
            return new TipoBiomasa
            {
                TipoBiomasaCod = data.TIPOBIOMASACOD,
                TipoBiomasaNombre = data.TIPOBIOMASANOMBRE
            };
        }

        public static IEnumerable<TipoBiomasa> MapTiposBiomasaList(IEnumerable<TipoBiomasaData> dataList)
        {
            // Deferred, null-passing projection.
            return dataList?.Select(a => MapTiposBiomasa(a));
        }



        /// <summary>
        /// Campania mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Campania MapCampania(CampaniaData data)
        {
            // The CAMPANIA column becomes CampaniaCod. The date range and the active flag are
            // copied without checking that FechaDesde comes before FechaHasta.
            return new Campania
            {
                CampaniaCod = data.CAMPANIA,
                ActivasOn = data.ACTIVASON,
                FechaDesde = data.FECHADESDE,
                FechaHasta = data.FECHAHASTA
            };
        }

        public static IEnumerable<Campania> MapCampaniaList(IEnumerable<CampaniaData> dataList)
        {
            // Lazy mapping; null input gives null.
            return dataList?.Select(a => MapCampania(a));
        }


        /// <summary>
        /// Cultivo mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Cultivo MapCultivo(CultivoData data)
        {
            // Copies code, name and Orden. Orden is copied only; the mapper does not sort
            // anything.
            return new Cultivo
            {
                CultivoCod = data.CULTIVOCOD,
                CultivoNom = data.CULTIVONOM,
                Orden = data.ORDEN
            };
        }

        public static IEnumerable<Cultivo> MapCultivoList(IEnumerable<CultivoData> dataList)
        {
            // Deferred projection that keeps the input order.
            return dataList?.Select(a => MapCultivo(a));
        }


        /// <summary>
        /// Gruista mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Gruista MapGruista(GruistaData data)
        {
            // Builds the entries that the transfer mappers search by GruistaCod, and that they
            // stand in for with a placeholder when no code matches.
            return new Gruista
            {
                GruistaCod = data.GRUISTACOD,
                GruistaNombre = data.GRUISTANOMBRE,
                Orden = data.ORDEN
            };
        }

        public static IEnumerable<Gruista> MapGruistaList(IEnumerable<GruistaData> dataList)
        {
            // Null passes through; otherwise mapping happens on enumeration.
            return dataList?.Select(a => MapGruista(a));
        }

        /// <summary>
        /// Chofer mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Chofer MapChofer(ChoferData data)
        {
            // Copies the driver together with the company identifier, company name and plant.
            // MapTraslado matches its CONDUCTOR column against ChoferCod.
            return new Chofer
            {
                ChoferCod = data.CHOFERCOD,
                ChoferNom = data.CHOFERNOM,
                NifEmpresa = data.NIFEMPRESA,
                NomEmpresa = data.NOMEMPRESA,
                PlantaCod = data.PLANTACOD
            };
        }

        public static IEnumerable<Chofer> MapChoferList(IEnumerable<ChoferData> dataList)
        {
            // Deferred projection used to build the chofers lookup.
            return dataList?.Select(a => MapChofer(a));
        }

        /// <summary>
        /// Matricula mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Matricula MapMatricula(MatriculaData data)
        {
            // The MATRICULA column becomes MatriculaCod, the key that both transfer mappers
            // compare against the record's MATRICULA.
            return new Matricula
            {
                MatriculaCod = data.MATRICULA,
                EmpresaCod = data.EMPRESACOD,
                EmpresaNom = data.EMPRESANOM
            };
        }

        public static IEnumerable<Matricula> MapMatriculaList(IEnumerable<MatriculaData> dataList)
        {
            // Lazy; returns null for a null list.
            return dataList?.Select(a => MapMatricula(a));
        }

        /// <summary>
        /// Origen Pajera mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ProcedenciaOrigen MapProcedenciaOrigen(ProcedenciaOrigenData data)
        {
            return new ProcedenciaOrigen
            {
                Codigo = data.CODIGO,
                Campania = data.CAMPANIA,
                CodPajeraPlanta = data.CODPAJERAPLANTA,
                NombrePajera = data.NOMBREPAJERA,
                PlantaCod = data.PLANTACOD
            };
        }

        public static IEnumerable<ProcedenciaOrigen> MapProcedenciaOrigenList(IEnumerable<ProcedenciaOrigenData> dataList)
        {
            // Produces the procedencias lookup; it is deferred, so the transfer mappers' repeated
            // FirstOrDefault calls re-run this projection for every search.
            return dataList?.Select(a => MapProcedenciaOrigen(a));
        }

        /// <summary>
        /// Empacador mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Empacador MapEmpacador(EmpacadorData data)
        {
            // Three-field copy of identifier, name and plant.
            return new Empacador
            {
                NifTercero = data.NIFTERCERO,
                NombreTercero = data.NOMBRETERCERO,
                PlantaTercero = data.PLANTATERCERO
            };
        }

        public static IEnumerable<Empacador> MapEmpacadorList(IEnumerable<EmpacadorData> dataList)
        {
            // Null in, null out; otherwise deferred.
            return dataList?.Select(a => MapEmpacador(a));
        }


        /// <summary>
        /// Empresa mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Empresa MapEmpresa(EmpresaData data)
        {
            // Copies both SAP codes as well as the company code and name. The transfer mappers
            // search this list by EmpresaCod against TRANSPORTISTA.
            return new Empresa
            {
                PlantaCod = data.PLANTACOD,
                EmpresaCod = data.EMPRESACOD,
                EmpresaNombre = data.EMPRESANOMBRE,
                CODSAP = data.CODSAP,
                CODSAPCLIENTE = data.CODSAPCLIENTE
            };
        }

        public static IEnumerable<Empresa> MapEmpresaList(IEnumerable<EmpresaData> dataList)
        {
            // Deferred projection; results are new Empresa instances on each enumeration.
            return dataList?.Select(a => MapEmpresa(a));
        }

        /// <summary>
        /// Firma mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Firma MapFirma(FirmaData data)
        {
            // Every DIFI_ column is copied under the same name, with no conversion of the
            // signature or key fields.
            return new Firma
            {
                DIFI_ID = data.DIFI_ID,
                DIFI_SUBPCODPAJ = data.DIFI_SUBPCODPAJ,
                DIFI_SUBPNIFTERCERO = data.DIFI_SUBPNIFTERCERO,
                DIFI_SUBPGRUPOCULT = data.DIFI_SUBPGRUPOCULT,
                DIFI_SUBPTIPOPACA = data.DIFI_SUBPTIPOPACA,
                DIFI_SUBPANIO = data.DIFI_SUBPANIO,
                DIFI_TECNICO = data.DIFI_TECNICO,
                DIFI_VENDEDOR = data.DIFI_VENDEDOR,
                DIFI_FIRMA = data.DIFI_FIRMA
            };
        }

        public static IEnumerable<Firma> MapFirmaList(IEnumerable<FirmaData> dataList)
        {
            // Used by MapSubpajera for TDIGIFIRMAS; lazy and null-passing.
            return dataList?.Select(a => MapFirma(a));
        }

        public static FirmaData MapFirmaData(Firma data)
        {
            // Exact inverse of MapFirma, field for field, so a round trip leaves every value
            // unchanged.
            return new FirmaData
            {
                DIFI_ID = data.DIFI_ID,
                DIFI_SUBPCODPAJ = data.DIFI_SUBPCODPAJ,
                DIFI_SUBPNIFTERCERO = data.DIFI_SUBPNIFTERCERO,
                DIFI_SUBPGRUPOCULT = data.DIFI_SUBPGRUPOCULT,
                DIFI_SUBPTIPOPACA = data.DIFI_SUBPTIPOPACA,
                DIFI_SUBPANIO = data.DIFI_SUBPANIO,
                DIFI_TECNICO = data.DIFI_TECNICO,
                DIFI_VENDEDOR = data.DIFI_VENDEDOR,
                DIFI_FIRMA = data.DIFI_FIRMA
            };
        }

        public static IEnumerable<FirmaData> MapFirmaDataList(IEnumerable<Firma> dataList)
        {
            // Feeds MapSubpajeraData; a null signature collection stays null.
            return dataList?.Select(a => MapFirmaData(a));
        }

        /// <summary>
        /// Adjunto mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Adjunto MapAdjunto(AdjuntoData data)
        {
           // Copies the DGAD_ attachment columns into the Dgad properties, including the path,
           // creator, MIME type, text and the owning pajera, sub-stack and inspection keys.
           // DGAD_INSPCOD keeps its column-style name on the domain side.
           return new Adjunto
            {
                DgadId = data.DGAD_ID,
                DgadRuta = data.DGAD_RUTA,
                DgadFechaCreacion = data.DGAD_FECHACREACION,
                DgadUsuario = data.DGAD_USUARIO,
                DgadNombre = data.DGAD_NOMBRE,
                DgadTipo = data.DGAD_TIPO,
                DgadMimetype = data.DGAD_MIMETYPE,
                DgadTexto = data.DGAD_TEXTO,
                DgadCalculadora = data.DGAD_CALCULADORA,
                DgadCodPajera = data.DGAD_CODPAJERA,
                DgadSubpcod = data.DGAD_SUBPCOD,
                DgadSubPNif = data.DGAD_SUBPNIF,
                DgadSubPGrupCult = data.DGAD_SUBPGRUPCULT,
                DgadSubPCodTipoPaca = data.DGAD_SUBPCODTIPOPACA,
                DgadInsPCod = data.DGAD_SUBPANIO,
                DGAD_INSPCOD = data.DGAD_INSPCOD
            };
        }

        public static IEnumerable<Adjunto> MapAdjuntoList(IEnumerable<AdjuntoData> dataList)
        {
            // Shared by the Inspeccion, Pajera and Provider mappers. Null attachment collections
            // stay null, and the others are mapped lazily.
            return dataList?.Select(a => MapAdjunto(a));
        }

        public static AdjuntoData MapAdjuntoData(Adjunto data)
        {
           // Writes each Dgad property back to the same column MapAdjunto read it from, so a Data
           // to domain to Data round trip keeps every attachment value shown.
           return new AdjuntoData
            {
                DGAD_ID = data.DgadId,
                DGAD_RUTA = data.DgadRuta,
                DGAD_FECHACREACION = data.DgadFechaCreacion,
                DGAD_USUARIO = data.DgadUsuario,
                DGAD_NOMBRE = data.DgadNombre,
                DGAD_TIPO = data.DgadTipo,
                DGAD_MIMETYPE = data.DgadMimetype,
                DGAD_TEXTO = data.DgadTexto,
                DGAD_CALCULADORA = data.DgadCalculadora,
                DGAD_CODPAJERA = data.DgadCodPajera,
                DGAD_SUBPCOD = data.DgadSubpcod,
                DGAD_SUBPNIF = data.DgadSubPNif,
                DGAD_SUBPGRUPCULT = data.DgadSubPGrupCult,
                DGAD_SUBPCODTIPOPACA = data.DgadSubPCodTipoPaca,
                DGAD_SUBPANIO = data.DgadInsPCod,
                DGAD_INSPCOD = data.DGAD_INSPCOD
            };
        }

        public static IEnumerable<AdjuntoData> MapAdjuntoDataList(IEnumerable<Adjunto> dataList)
        {
            // Deferred; attachment records are built only when the persistence side enumerates
            // them.
            return dataList?.Select(a => MapAdjuntoData(a));
        }



        /// <summary>
        /// Profile mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Profile MapProfile(ProfileData data)
        {
            // Four-field copy of alias, name, principal name and ROL. It is single-record only,
            // with no list variant alongside.
            return new Profile
            {
                USUARIOALIAS = data.USUARIOALIAS,
                USUARIONOM = data.USUARIONOM,
                USERPRINCIPALNAME = data.USERPRINCIPALNAME,
                ROL = data.ROL
            };
        }


        public static IEnumerable<Albaran> MapAlbaranList(IEnumerable<AlbaranData> dataList)
        {
            // Deferred, null-passing; the position before MapAlbaran has no effect in C#.
            return dataList?.Select(a => MapAlbaran(a));
        }

        public static Albaran MapAlbaran(AlbaranData data)
        {
            // Only PLANTACOD and NUMALBARAN are copied. The transfer mappers build Albaran in the
            // same way from PLANTA and ALBARAN.
            return new Albaran { PLANTACOD = data.PLANTACOD, NUMALBARAN = data.NUMALBARAN };
        }


        /// <summary>
        /// Usuario mappers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Usuario MapUsuario(UsuarioData data)
        {
            // Copies alias and name from the user record.
            return new Usuario
            {
                UsuarioAlias = data.USUARIOALIAS,
                UsuarioNom = data.USUARIONOM
            };
        }

        public static IEnumerable<Usuario> MapUsuarioList(IEnumerable<UsuarioData> dataList)
        {
            // Null gives null; otherwise mapping is deferred.
            return dataList?.Select(a => MapUsuario(a));
        }

        #region trasiegos

        /// <summary>
        /// Builds a TrasiegoInfo from a transfer row by resolving its codes against the lookup
        /// collections passed in. Any exception inside the try, such as an unparsable plant or
        /// timestamp, a null lookup collection or a null code on a lookup element, is caught and
        /// turned into a null result. A row without ALBARAN gives the same null result, and
        /// MapTrasiegoList relies on this to drop such rows.
        /// </summary>
        public static TrasiegoInfo MapTrasiego(TrasiegoData data, IEnumerable<Planta> plants, IEnumerable<Empresa> empresas, IEnumerable<Chofer> chofers, IEnumerable<Matricula> matriculas, IEnumerable<TipoBiomasa> biomasas, IEnumerable<TipoPaca> pacas, IEnumerable<Gruista> gruistas, IEnumerable<ProcedenciaOrigen> procedencias, IEnumerable<Sitio> sitios)
        {
            // Created before the try so the filled object is available to the final return; each
            // early return inside the block discards it.
            TrasiegoInfo trasiego = new TrasiegoInfo();
            try
            {
                if (data.ALBARAN.HasValue && data.ALBARAN.Value == 97)
                    trasiego = new TrasiegoInfo();
                trasiego.NumId = data.NUMID;
                // The plant parse ignores letter case. A null or unknown PLANTA throws, and the
                // catch then returns null for the whole record.
                trasiego.Plant = (Pajera.Plants)Enum.Parse(typeof(Pajera.Plants), data.PLANTA, true);
                // The lookups use FirstOrDefault, so a missing code gives null and duplicate codes
                // resolve to the first match in collection order. A lookup element whose own code
                // is null throws when Equals is called on it, which also ends in a null record.
                trasiego.Planta = plants.FirstOrDefault(x => x.PlantaCod.Equals(data.PLANTA));
                trasiego.Empresa = empresas.FirstOrDefault(x => x.EmpresaCod.Equals(data.TRANSPORTISTA));
                // FHUTC must match yyyy-MM-dd'T'HH:mm:ss exactly under the invariant culture.
                // Fractional seconds, a trailing zone designator or a null value throw and discard
                // the record. The parsed value has DateTimeKind.Unspecified.
                trasiego.Date = DateTime.ParseExact(data.FHUTC, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
                // Chofer is never resolved for this row type. Matricula is cleared so that it
                // stays null unless the TIPODESCARGA branch below sets it.
                trasiego.Chofer = null;
                trasiego.Matricula = null;
                trasiego.TipoBiomasa = biomasas.FirstOrDefault(x => x.TipoBiomasaCod.Equals(data.TIPOBIOMASA));
                trasiego.TipoPaca = pacas.FirstOrDefault(x => x.TipoPacaCod.Equals(data.TIPOPACA));
                // CONDUCTOR is nullable. Only when it has a value is it matched against
                // GruistaCod; otherwise Gruista stays null and the placeholder block below skips
                // it too.
                if (data.CONDUCTOR.HasValue)
                    trasiego.Gruista = gruistas.FirstOrDefault(x => x.GruistaCod.Equals(data.CONDUCTOR.Value));

                // Origen is always null here; only Destino and, when unloading, OrigenDescarga are
                // resolved.
                trasiego.Origen = null;
                trasiego.Destino = procedencias.FirstOrDefault(x => x.Codigo.Equals(data.PAJERADESTINO));
                // The unloading fields are set only when TIPODESCARGA is present. Without it,
                // Humedad, KilosDescargados and OrigenDescarga keep their defaults and Matricula
                // stays null.
                if (data.TIPODESCARGA != null)
                {
                    // The comparison is exact and case-sensitive: "N" gives true, and any other
                    // value, lowercase "n" included, gives false.
                    if (data.TIPODESCARGA.Equals("N"))
                        trasiego.TipoDescarga = true;
                    else
                        trasiego.TipoDescarga = false;
                    trasiego.Humedad = data.HUMEDAD;
                    trasiego.Matricula = matriculas.FirstOrDefault(x => x.MatriculaCod.Equals(data.MATRICULA));
                    // OrigenDescarga is searched in sitios only when PROCEDENCIA has a value, so a
                    // row without it leaves the unloading origin null.
                    if (data.PROCEDENCIA.HasValue)
                        trasiego.OrigenDescarga = sitios.FirstOrDefault(x => x.Codigo.Equals(data.PROCEDENCIA));
                    // PESOTM is copied into KilosDescargados as it is.
                    trasiego.KilosDescargados =data.PESOTM;
                }

                // if tiene id pero no existe la pajera en la base, se crea para evitar peta en el front
                if (data.PAJERADESTINO != null && trasiego.Destino == null)
                {
                    // The placeholder uses the code as both Codigo and NombrePajera, so a
                    // destination code "X12" that is missing from procedencias is shown with the
                    // name "X12". Campania, CodPajeraPlanta and PlantaCod stay unset.
                    trasiego.Destino = new ProcedenciaOrigen
                    {
                        Codigo = data.PAJERADESTINO,
                        NombrePajera = data.PAJERADESTINO
                    };
                }

                if (data.TRANSPORTISTA != null && trasiego.Empresa == null)
                {
                    trasiego.Empresa = new Empresa
                    {
                        EmpresaCod = data.TRANSPORTISTA,
                        EmpresaNombre = data.TRANSPORTISTA
                    };
                }

                if (data.CONDUCTOR != null && trasiego.Gruista == null)
                {
                    trasiego.Gruista = new Gruista
                    {
                        GruistaCod = data.CONDUCTOR.Value,
                        GruistaNombre = data.CONDUCTOR.Value.ToString()
                    };
                }

                // A row without ALBARAN is rejected: the method returns null even though all the
                // lookups above have run, and the list mapper filters it out. With a value, the
                // Albaran pairs it with the raw PLANTA text, not the resolved Planta.
                if (data.ALBARAN.HasValue)
                {
                    trasiego.Albaran = new Albaran
                    {
                        PLANTACOD = data.PLANTA,
                        NUMALBARAN = data.ALBARAN.Value
                    };
                }
                else
                {
                    return null;
                }
                // The three counts are checked in this order, and each later match overwrites both
                // NumPacas and TipoTrasiego, so RECOLOCAR wins over CAMBIAR, which wins over
                // DESCARGAR. Example: PACASAPTAS 10, PACASCAMBIAR null and PACASRECOLOCAR 4 give
                // NumPacas 4 with TIPO_TRASIEGO_RECOLOCAR. If none is set, both keep the
                // TrasiegoInfo defaults.
                if (data.PACASAPTAS.HasValue)
                {
                    trasiego.NumPacas = data.PACASAPTAS.Value;
                    trasiego.TipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR;
                }
                if (data.PACASCAMBIAR.HasValue)
                {
                    trasiego.NumPacas = data.PACASCAMBIAR.Value;
                    trasiego.TipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_CAMBIAR;
                }
                if (data.PACASRECOLOCAR.HasValue)
                {
                    trasiego.NumPacas = data.PACASRECOLOCAR.Value;
                    trasiego.TipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_RECOLOCAR;
                }
            }
            catch (Exception)
            {
                // Catching Exception covers every failure above. No error reaches the caller; the
                // record simply becomes null.
                return null;
            }


            // Reached only when ALBARAN had a value and nothing threw.
            return trasiego;
        }

        /// <summary>
        /// Converts eagerly: each row is mapped inside the loop before anything is returned, so all
        /// lookups run now and not at enumeration. A null dataList throws NullReferenceException
        /// from foreach, unlike the null-passing list mappers.
        /// </summary>
        public static IEnumerable<TrasiegoInfo> MapTrasiegoList(IEnumerable<TrasiegoData> dataList, IEnumerable<Planta> plants, IEnumerable<Empresa> empresas, IEnumerable<Chofer> chofers, IEnumerable<Matricula> matriculas, IEnumerable<TipoBiomasa> biomasas, IEnumerable<TipoPaca> pacas, IEnumerable<Gruista> gruistas, IEnumerable<ProcedenciaOrigen> procedencias, IEnumerable<Sitio> sitios)
        {

            List<TrasiegoInfo> trasiegoInfo = new List<TrasiegoInfo>();
            foreach (TrasiegoData data in dataList)
            {
                // Null results are added too and removed only by the filter on the return, so
                // rejected rows never reach the caller.
                trasiegoInfo.Add(MapTrasiego(data, plants, empresas, chofers, matriculas, biomasas, pacas, gruistas, procedencias, sitios));
            }

            // Only the null filter is deferred. It runs over the list already built, yielding the
            // surviving TrasiegoInfo objects in input order, and the same instances on every
            // enumeration.
            return trasiegoInfo.Where(x => x != null);
        }

        /// <summary>
        /// Counterpart of MapTrasiego for TrasladoData rows, with the same exception handling,
        /// ALBARAN requirement and placeholder rules. It also resolves Chofer, Matricula and
        /// Origen, sets humidity and weights without any condition, and its third count maps to
        /// TIPO_TRASIEGO_COMPLETAR.
        /// </summary>
        public static TrasiegoInfo MapTraslado(TrasladoData data, IEnumerable<Planta> plants, IEnumerable<Empresa> empresas, IEnumerable<Chofer> chofers, IEnumerable<Matricula> matriculas, IEnumerable<TipoBiomasa> biomasas, IEnumerable<TipoPaca> pacas, IEnumerable<Gruista> gruistas, IEnumerable<ProcedenciaOrigen> procedencias)
        {
            TrasiegoInfo trasiego = new TrasiegoInfo();
            try
            {
                trasiego.NumId = data.NUMID;
                trasiego.Plant = (Pajera.Plants)Enum.Parse(typeof(Pajera.Plants), data.PLANTA, true);
                trasiego.Planta = plants.FirstOrDefault(x => x.PlantaCod.Equals(data.PLANTA));
                trasiego.Empresa = empresas.FirstOrDefault(x => x.EmpresaCod.Equals(data.TRANSPORTISTA));
                trasiego.Date = DateTime.ParseExact(data.FHUTC, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
                // CONDUCTOR is matched against ChoferCod here, while MAQUINISTA is matched against
                // GruistaCod below.
                trasiego.Chofer = chofers.FirstOrDefault(x => x.ChoferCod.Equals(data.CONDUCTOR));
                trasiego.Matricula = matriculas.FirstOrDefault(x => x.MatriculaCod.Equals(data.MATRICULA));
                trasiego.TipoBiomasa = biomasas.FirstOrDefault(x => x.TipoBiomasaCod.Equals(data.TIPOBIOMASA));
                trasiego.TipoPaca = pacas.FirstOrDefault(x => x.TipoPacaCod.Equals(data.TIPOPACA));
                trasiego.Gruista = gruistas.FirstOrDefault(x => x.GruistaCod.Equals(data.MAQUINISTA));
                // Origin and destination are searched in the same procedencias collection, each by
                // its own code column.
                trasiego.Origen = procedencias.FirstOrDefault(x => x.Codigo.Equals(data.PAJERAORIGEN));
                trasiego.Destino = procedencias.FirstOrDefault(x => x.Codigo.Equals(data.PAJERADESTINO));
                trasiego.Humedad = data.HUMEDAD;
                trasiego.KilosDescargados = data.PESOKGDESCARGADO;
                // PesoTm is PESOTMDESCARGAR multiplied by 1000, so 3 becomes 3000, while
                // KilosDescargados takes PESOKGDESCARGADO as it is.
                trasiego.PesoTm = data.PESOTMDESCARGAR * 1000;
                if (data.PAJERADESTINO != null && trasiego.Destino == null)
                {
                    trasiego.Destino = new ProcedenciaOrigen
                    {
                        Codigo = data.PAJERADESTINO,
                        NombrePajera = data.PAJERADESTINO
                    };
                }

                if (data.TRANSPORTISTA != null && trasiego.Empresa == null)
                {
                    trasiego.Empresa = new Empresa
                    {
                        EmpresaCod = data.TRANSPORTISTA,
                        EmpresaNombre = data.TRANSPORTISTA
                    };
                }

                if (data.MAQUINISTA != null && trasiego.Gruista == null)
                {
                    trasiego.Gruista = new Gruista
                    {
                        GruistaCod = data.MAQUINISTA,
                        GruistaNombre = data.MAQUINISTA.ToString()
                    };
                }

                // As in MapTrasiego, a missing ALBARAN discards the whole row after all the
                // lookups.
                if (data.ALBARAN.HasValue)
                {
                    trasiego.Albaran = new Albaran
                    {
                        PLANTACOD = data.PLANTA,
                        NUMALBARAN = data.ALBARAN.Value
                    };
                }
                else
                {
                    return null;
                }
                // Precedence follows the order of the checks: CARGAR, checked last, wins over
                // CAMBIAR, which wins over DESCARGAR. For example, PACASDESCARGAR 6 with
                // PACASCARGAR 2 gives NumPacas 2 and TIPO_TRASIEGO_COMPLETAR.
                if (data.PACASDESCARGAR.HasValue)
                {
                    trasiego.NumPacas = data.PACASDESCARGAR.Value;
                    trasiego.TipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR;
                }
                if (data.PACASCAMBIAR.HasValue)
                {
                    trasiego.NumPacas = data.PACASCAMBIAR.Value;
                    trasiego.TipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_CAMBIAR;
                }
                if (data.PACASCARGAR.HasValue)
                {
                    trasiego.NumPacas = data.PACASCARGAR.Value;
                    trasiego.TipoTrasiego = TrasiegoInfo.TIPO_TRASIEGO_COMPLETAR;
                }
            }
            catch (Exception)
            {
                // Any failure while mapping yields null, which MapTrasladoList then removes.
                return null;
            }


            return trasiego;
        }

        /// <summary>
        /// Same eager loop and null filtering as MapTrasiegoList; there is no sitios parameter
        /// because MapTraslado resolves no unloading origin.
        /// </summary>
        public static IEnumerable<TrasiegoInfo> MapTrasladoList(IEnumerable<TrasladoData> dataList, IEnumerable<Planta> plants, IEnumerable<Empresa> empresas, IEnumerable<Chofer> chofers, IEnumerable<Matricula> matriculas, IEnumerable<TipoBiomasa> biomasas, IEnumerable<TipoPaca> pacas, IEnumerable<Gruista> gruistas, IEnumerable<ProcedenciaOrigen> procedencias)
        {

            List<TrasiegoInfo> trasiegoInfo = new List<TrasiegoInfo>();
            foreach (TrasladoData data in dataList)
            {
                trasiegoInfo.Add(MapTraslado(data, plants, empresas, chofers, matriculas, biomasas, pacas, gruistas, procedencias));
            }
            // Deferred filter over the finished list; the order of the input rows is kept.
            return trasiegoInfo.Where(x => x != null);
        }

        #endregion trasiegos



        #region sitios

        public static Sitio MapSitio(SitioData data)
        {
            // Codigo is the key that MapTrasiego compares against PROCEDENCIA when it resolves
            // OrigenDescarga.
            return new Sitio
            {
                Nombre = data.NOMBRE,
                Codigo = data.CODIGO,
                PlantaCod = data.PLANTACOD
            };
        }

        public static IEnumerable<Sitio> MapSitioList(IEnumerable<SitioData> dataList)
        {
            // Builds the sitios lookup; null gives null, otherwise it is lazy.
            return dataList?.Select(a => MapSitio(a));
        }

        #endregion

        #region proveedores

        public static Provider MapProvider(ProviderData data)
        {
            // Renames the PAPP_ columns to PROV_ properties one for one, moves the four audit
            // columns into PROV_AUDIT properties, and converts attachments through MapAdjuntoList.
            return new Provider
            {
                PROV_CODPAJERA = data.PAPP_CODPAJERA,
                PROV_NIFPROVEEDOR = data.PAPP_NIFPROVEEDOR,
                PROV_NOMBREPAJERA = data.PAPP_NOMBREPAJERA,
                PROV_CAMPANIA = data.PAPP_CAMPANIA,
                PROV_CODPAIS = data.PAPP_CODPAIS,
                PROV_CODCCAA = data.PAPP_CODCCAA,
                PROV_CODPROVINCIA = data.PAPP_CODPROVINCIA,
                PROV_CODMUNICIPIO = data.PAPP_CODMUNICIPIO,
                PROV_NUMPOLIGONO = data.PAPP_NUMPOLIGONO,
                PROV_NUMPARCELA = data.PAPP_NUMPARCELA,
                PROV_UTMX = data.PAPP_UTMX,
                PROV_UTMY = data.PAPP_UTMY,
                PROV_KMPLANTA = data.PAPP_KMPLANTA,
                PROV_NUMPACAS = data.PAPP_NUMPACAS,
                PROV_TMALMACENADO = data.PAPP_TMALMACENADO,
                PROV_PCI = data.PAPP_PCI,
                PROV_PCIX = data.PAPP_PCIX,
                PROV_PCS = data.PAPP_PCS,
                PROV_PCSX = data.PAPP_PCSX,
                PROV_HIDROGENO = data.PAPP_HIDROGENO,
                PROV_OXIGENO = data.PAPP_OXIGENO,
                PROV_CENIZAS = data.PAPP_CENIZAS,
                PROV_HUMEDAD = data.PAPP_HUMEDAD,
                PROV_CARBONO = data.PAPP_CARBONO,
                PROV_AZUFRE = data.PAPP_AZUFRE,
                PROV_CLORO = data.PAPP_CLORO,
                PROV_NITROGENO = data.PAPP_NITROGENO,
                PROV_VOLATILES = data.PAPP_VOLATILES,
                PROV_CERTIFSOSTENIBLE = data.PAPP_CERTIFSOSTENIBLE,
                PROV_COMENTARIOS = data.PAPP_COMENTARIOS,
                PROV_ORIGEN = data.PAPP_ORIGEN,
                PROV_OBSOLETO = data.PAPP_OBSOLETO,
                PROV_AUDITUSUARIO = data.AuditUsuario,
                PROV_AUDITMAQUINA = data.AuditMaquina,
                PROV_AUDITFHUTC = data.AuditFhutc,
                PROV_AUDITPROGRAMA = data.AuditPrograma,

                TDIGIADJUNTOS = MapAdjuntoList(data.TDIGIADJUNTOS)

            };
        }

        public static ProviderData MapProviderData(Provider data)
        {
            // Inverse of MapProvider. Every PROV_ property, the audit values included, goes back
            // to its PAPP_ or Audit column, and attachments go through MapAdjuntoDataList, so a
            // round trip keeps all fields shown.
            return new ProviderData
            {
                PAPP_CODPAJERA = data.PROV_CODPAJERA,
                PAPP_NIFPROVEEDOR = data.PROV_NIFPROVEEDOR,
                PAPP_NOMBREPAJERA = data.PROV_NOMBREPAJERA,
                PAPP_CAMPANIA = data.PROV_CAMPANIA,
                PAPP_CODPAIS = data.PROV_CODPAIS,
                PAPP_CODCCAA = data.PROV_CODCCAA,
                PAPP_CODPROVINCIA = data.PROV_CODPROVINCIA,
                PAPP_CODMUNICIPIO = data.PROV_CODMUNICIPIO,
                PAPP_NUMPOLIGONO = data.PROV_NUMPOLIGONO,
                PAPP_NUMPARCELA = data.PROV_NUMPARCELA,
                PAPP_UTMX = data.PROV_UTMX,
                PAPP_UTMY = data.PROV_UTMY,
                PAPP_KMPLANTA = data.PROV_KMPLANTA,
                PAPP_NUMPACAS = data.PROV_NUMPACAS,
                PAPP_TMALMACENADO = data.PROV_TMALMACENADO,
                PAPP_PCI = data.PROV_PCI,
                PAPP_PCIX = data.PROV_PCIX,
                PAPP_PCS = data.PROV_PCS,
                PAPP_PCSX = data.PROV_PCSX,
                PAPP_HIDROGENO = data.PROV_HIDROGENO,
                PAPP_OXIGENO = data.PROV_OXIGENO,
                PAPP_CENIZAS = data.PROV_CENIZAS,
                PAPP_HUMEDAD = data.PROV_HUMEDAD,
                PAPP_CARBONO = data.PROV_CARBONO,
                PAPP_AZUFRE = data.PROV_AZUFRE,
                PAPP_CLORO = data.PROV_CLORO,
                PAPP_NITROGENO = data.PROV_NITROGENO,
                PAPP_VOLATILES = data.PROV_VOLATILES,
                PAPP_CERTIFSOSTENIBLE = data.PROV_CERTIFSOSTENIBLE,
                PAPP_COMENTARIOS = data.PROV_COMENTARIOS,
                PAPP_ORIGEN = data.PROV_ORIGEN,
                PAPP_OBSOLETO = data.PROV_OBSOLETO,
                AuditUsuario = data.PROV_AUDITUSUARIO,
                AuditMaquina = data.PROV_AUDITMAQUINA,
                AuditFhutc = data.PROV_AUDITFHUTC,
                AuditPrograma = data.PROV_AUDITPROGRAMA,

                TDIGIADJUNTOS = MapAdjuntoDataList(data.TDIGIADJUNTOS)

            };
        }
        public static IEnumerable<Provider> MapProviderList(IEnumerable<ProviderData> dataList)
        {
            // Deferred, null-passing projection over the provider records.
            return dataList?.Select(a => MapProvider(a));
        }

        #endregion



        #region terceros

        public static IEnumerable<Tercero> MapTercerosList(IEnumerable<TerceroData> dataList)
        {
            // A null input gives null; otherwise the sequence is mapped lazily.
            return dataList?.Select(a => MapTercero(a));
        }

        public static Tercero MapTercero(TerceroData data)
        {
            // One-way copy: the TERC_ columns keep their names on the domain side, and Id is
            // carried over as well.
            return new Tercero
            {
                TERC_NIFTERCERO = data.TERC_NIFTERCERO,
                TERC_CODEXTERNO = data.TERC_CODEXTERNO,
                TERC_ESCEREALISTA = data.TERC_ESCEREALISTA,
                TERC_ESPROPIETARIO = data.TERC_ESPROPIETARIO,
                TERC_ESEMPACADOR = data.TERC_ESEMPACADOR,
                TERC_ESTRANSPORTISTA = data.TERC_ESTRANSPORTISTA,
                TERC_ESOTRO = data.TERC_ESOTRO,
                TERC_NOMBRE = data.TERC_NOMBRE,
                TERC_DOMICILIO = data.TERC_DOMICILIO,
                TERC_TELEFONO = data.TERC_TELEFONO,
                TERC_CODPAIS = data.TERC_CODPAIS,
                TERC_CODCCAA = data.TERC_CODCCAA,
                TERC_CODPROVINCIA = data.TERC_CODPROVINCIA,
                TERC_CODMUNICIPIO = data.TERC_CODMUNICIPIO,
                TERC_NUMCUENTA = data.TERC_NUMCUENTA,
                TERC_ULTNUMFACT = data.TERC_ULTNUMFACT,
                TERC_TELEFONO2 = data.TERC_TELEFONO2,
                TERC_ENTIDAD = data.TERC_ENTIDAD,
                TERC_OBSERVACIONES = data.TERC_OBSERVACIONES,
                TERC_REGIMENFISCAL = data.TERC_REGIMENFISCAL,
                TERC_FORMAPAGO = data.TERC_FORMAPAGO,
                TERC_LOCALIDAD = data.TERC_LOCALIDAD,
                TERC_CODIGOPOSTAL = data.TERC_CODIGOPOSTAL,
                TERC_AUTORIZACIONPAC = data.TERC_AUTORIZACIONPAC,
                TERC_FACTSUPERFICIEOPESO = data.TERC_FACTSUPERFICIEOPESO,
                TERC_OBSOLETOSON = data.TERC_OBSOLETOSON,
                TERC_NUMPEDIDOJDE = data.TERC_NUMPEDIDOJDE,
                TERC_APLICARETENCION = data.TERC_APLICARETENCION,
                TERC_EMAIL = data.TERC_EMAIL,
                TERC_CODSAP = data.TERC_CODSAP,
                TERC_CODSAPCLIENTE = data.TERC_CODSAPCLIENTE,

            Id = data.Id

            };
        }

        #endregion
    }
}
