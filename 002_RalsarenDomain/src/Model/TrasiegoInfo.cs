/*
 * Describes one trasiego: date, plant, its kind from the TIPO_TRASIEGO constants, company, driver,
 * matricula, biomass and bale types, bale count, gruista, origin and destination, albaran,
 * humidity and unloading details. TrasiegoSerialized keeps one as a text column in SQLite under an
 * auto-assigned Id.
 */
using Ralsaren.Domain.Model.StoreModel;
using SQLite;
using System;

namespace Ralsaren.Domain.Model
{
    public class TrasiegoInfo
    {
        /// <summary>
        /// TipoTrasiego takes these values; 0, ALL, is also the default of a new instance.
        /// </summary>
        public const int TIPO_TRASIEGO_ALL = 0;
        public const int TIPO_TRASIEGO_DESCARGAR = 1;
        public const int TIPO_TRASIEGO_CAMBIAR = 2;
        public const int TIPO_TRASIEGO_RECOLOCAR = 3;
        public const int TIPO_TRASIEGO_COMPLETAR = 4;

        public long Id { get; set; }
        public long NumId { get; set; }

        public DateTime Date { get; set; }

        public Planta Planta { get; set; }
        public int TipoTrasiego { get; set; }
        public Empresa Empresa { get; set; }
        public Chofer Chofer { get; set; }
        public Matricula Matricula { get; set; }
        public TipoBiomasa TipoBiomasa { get; set; }
        public TipoPaca TipoPaca { get; set; }
        public int NumPacas { get; set; }
        public Gruista Gruista { get; set; }

        /// <summary>
        /// Origen and Destino share the ProcedenciaOrigen type, so both list as code plus pajera
        /// name.
        /// </summary>
        public ProcedenciaOrigen Origen { get; set; }
        public ProcedenciaOrigen Destino { get; set; }

        public Albaran Albaran { get; set; }

        public Pajera.Plants Plant { get; set; }

        public double? Humedad { get; set; }

        /// <summary>
        /// Nullable bool, so it has three states: true, false and unset.
        /// </summary>
        public bool? TipoDescarga { get; set; }
        public Sitio OrigenDescarga { get; set; }

        public double? KilosDescargados { get; set; }
        public double? PesoTm { get; set; }
    }

    public class TrasiegoSerialized
    {
        [PrimaryKey]
        [AutoIncrement]
        public long Id { get; set; }
        public string SerializedTrasiego { get; set; }
    }

}
