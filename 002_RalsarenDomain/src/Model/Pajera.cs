/*
 * Models a pajera with its plant, status, prevention level, location and analysis fields, and its
 * child sub-pajeras, inspections and attachments. CalculePrevention reads the last dated
 * inspection in TDIGIINSPECCIONES together with PAJE_KMZONAURBANA, derives a numeric case, and as
 * a side effect sets Prevencion from it. PajeraSerialized is a separate SQLite row type that keeps
 * a pajera as one string under a primary-key Id, with TempId and PAJE_CODPAJERA as their own
 * columns.
 */
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Model.StoreModel;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsaren.Domain.Model
{
    public class Pajera
    {
        /// <summary>
        /// All = 0 is also the enum's default, so a Pajera whose Status is never set reads as All.
        /// </summary>
        public enum StatusType
        {
            All = 0,
            Active = 1,
            Pending = 2,
            Finish = 3,
            // States of a sub-store row on the inspection screen.
            Pendiente = 4,
            Creada = 5,
            CERRADO = 6
        }

        /// <summary>
        /// Written by CalculePrevention; Baja = 0 is also the value a new instance starts with.
        /// </summary>
        public enum PrevencionType
        {
            Baja = 0,
            Media = 1,
            Alta = 2
        }

        /// <summary>
        /// NULL is an ordinary member with value 3, not a null reference; an unset Plant reads as
        /// BRIVIE, the 0 member.
        /// </summary>
        public enum Plants
        {
            BRIVIE = 0,
            MIAJAD = 1,
            BIOSAN = 2,
            NULL = 3
        }

        /// <summary>
        /// TempId and IsNew sit outside the PAJE_ columns; PajeraSerialized repeats TempId as its
        /// own column.
        /// </summary>
        public long TempId { get; set; }
        public bool IsNew { get; set; }

        public Plants Plant { get; set; }

        public string PAJE_CODPAJERA { get; set; }
        public string PAJE_CODPAJERAPLANTA { get; set; }
        public long PAJE_CAMPANIASUPR { get; set; }
        public PrevencionType Prevencion { get; set; }

        public StatusType Status { get; set; }
        public DateTime? Revision { get; set; }
        public int Paquetes { get; set; }
        public double TN { get; set; }

        public Planta PlantInfo { get; set; }

        public int? PAJE_ANIOCREACION { get; set; }
        public string PAJE_NOMBRE { get; set; }
        public string PAJE_PLANTA { get; set; }
        public string PAJE_CODPAIS { get; set; }
        public string PAJE_CODCCAA { get; set; }
        public string PAJE_CODPROVINCIA { get; set; }
        public int? PAJE_CODMUNICIPIO { get; set; }
        public int? PAJE_UTMX { get; set; }
        public int? PAJE_UTMY { get; set; }
        public int? PAJE_NUMPOLIGONO { get; set; }
        public int? PAJE_NUMPARCELA { get; set; }
        public string PAJE_NIFTERCERO { get; set; }
        public int? PAJE_NUMALTURAS700 { get; set; }
        public int? PAJE_NUMALTURAS900 { get; set; }
        public double? PAJE_KMZONAURBANA { get; set; }
        public double? PAJE_KMCARRETERA { get; set; }
        public double? PAJE_KMVIARAPIDA { get; set; }
        public double? PAJE_KMCAMINO { get; set; }
        public double? PAJE_KMPISTA { get; set; }
        public double? PAJE_KMPISTAASFALTADA { get; set; }
        public double? PAJE_KMSENDA { get; set; }
        public double? PAJE_KMFERROCARRIL { get; set; }
        public int? PAJE_METROSAPARCELA { get; set; }
        public double? PAJE_SUPERFICIEINICIAL { get; set; }
        public double? PAJE_SUPERFICIEUTILIZADA { get; set; }
        public double? PAJE_HUMEDAD { get; set; }
        public double? PAJE_CENIZA { get; set; }
        public double? PAJE_CARBONO { get; set; }
        public double? PAJE_HIDROGENO { get; set; }
        public double? PAJE_NITROGENO { get; set; }
        public double? PAJE_AZUFRE { get; set; }
        public double? PAJE_CLORO { get; set; }
        public double? PAJE_OXIGENO { get; set; }
        public double? PAJE_PCS { get; set; }
        public double? PAJE_PCSX { get; set; }
        public double? PAJE_PCI { get; set; }
        public double? PAJE_PCIX { get; set; }
        public double? PAJE_VOL { get; set; }
        public string PAJE_FINALIZADA { get; set; }
        public string PAJE_TRASPASADOBILLINGSON { get; set; }
        public IEnumerable<Subpajera> TSUBPAJERAS { get; set; }
        public IEnumerable<Inspeccion> TDIGIINSPECCIONES { get; set; }
        public IEnumerable<Adjunto> TDIGIADJUNTOS { get; set; }

        public string MunicipioName { get; set; }
        public string ProvinciaName { get; set; }
        public string PropietarioName { get; set; }


        /// <summary>
        /// Returns a case number from 1 to 5, or null, and sets Prevencion to match; null comes
        /// from having no dated inspection, from any exception, or from PAJE_KMZONAURBANA of 1 or
        /// more with transit not "S" and stability of 6 or more.
        /// </summary>
        public int? CalculePrevention()
        {
            int? preventions = null;

            try
            {
                // LastOrDefault takes the last dated inspection in the sequence's own order, not
                // the latest date; an empty date string still counts as dated, and a null list
                // gives null.
                var inspeccion = TDIGIINSPECCIONES?.LastOrDefault(x => x.INSP_FechaInspeccion != null);

                if (inspeccion == null)
                {
                    // Prevencion is reset to Baja before returning, so a level from an earlier
                    // call does not remain.
                    Prevencion = PrevencionType.Baja;
                    return null;
                }

                // Missing values get defaults so the branches below always have input: a null
                // distance acts as 0, a null transit flag as "N", and a null stability as 0, which
                // is below 6 and so counts as unstable.
                var pendiente = PAJE_KMZONAURBANA ?? 0;
                var tranzonasmabiertas = inspeccion.INSP_ZonaTransitosOn ?? "N";
                var estabilidad = inspeccion.INSP_Estabilidad ?? 0;

                // Below 1 the case starts at 1; example: PAJE_KMZONAURBANA 0.5, ZonaTransitosOn
                // "S", Estabilidad 4 gives 2 and then 3, which maps to Alta.
                if (pendiente < 1)
                {
                    preventions = 1;

                    // string.Equals is ordinal and case-sensitive, so "s" counts as not "S".
                    if (tranzonasmabiertas.Equals("S"))
                    {
                        preventions = 2;
                        if (estabilidad < 6) preventions = 3;
                    }
                    else
                    {
                        if (estabilidad < 6) preventions = 4;
                    }
                }
                else
                {
                    // From 1 upward, transit "S" gives 2, or 5 if stability is below 6; example:
                    // 3.0, "S", 7 gives 2, which maps to Baja.
                    if (tranzonasmabiertas.Equals("S"))
                    {
                        preventions = 2;
                        if (estabilidad < 6) preventions = 5;
                    }
                    else
                    {
                        // Without transit, only stability below 6 sets 1; otherwise preventions
                        // stays null and the switch maps that null to Baja.
                        if (estabilidad < 6) preventions = 1;
                    }
                }

                // Every value the branches above can produce has a case here, so Prevencion is
                // always assigned on this path.
                switch (preventions)
                {
                    case null:
                    case 1:
                    case 2:
                        Prevencion = PrevencionType.Baja;
                        break;
                    case 3:
                    case 5:
                        Prevencion = PrevencionType.Alta;
                        break;
                    case 4:
                        Prevencion = PrevencionType.Media;
                        break;
                }
            }
            catch (Exception)
            {
                // Any exception returns null without touching Prevencion, leaving whatever level
                // it held before.
                return null;
            }

            return preventions;
        }

        /// <summary>
        /// Starts false on every new instance; nothing in this class reads or sets it.
        /// </summary>
        public bool load { get; set; } = false;
    }

    public class PajeraSerialized
    {
        /// <summary>
        /// One SQLite row per string Id; SerializedPajera holds the pajera as text.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }
        public long TempId { get; set; }
        public string PAJE_CODPAJERA { get; set; }
        public string SerializedPajera { get; set; }
    }
}
