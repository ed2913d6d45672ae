/*
 * Models a provider record with its location, storage and analysis values, audit fields and
 * attachments, plus app-side fields such as TempId, IsNew, PesoMedio, Revision and municipality
 * and province names. ProviderSerialized is the SQLite row type that keeps a provider as one
 * string under a primary-key Id, with TempId, code and campaign as separate columns.
 */
using Ralsaren.Domain.Model.Base;
using Ralsaren.Domain.Model.StoreModel;
using SQLite;
using System;
using System.Collections.Generic;

namespace Ralsaren.Domain.Model
{
    public class Provider
    {
        public long TempId { get; set; }
        public bool IsNew { get; set; }

        public string PROV_CODPAJERA { get; set; }
        public string PROV_NIFPROVEEDOR { get; set; }
        public double? PesoMedio { get; set; }
        public DateTime? Revision { get; set; }
        public string PROV_NOMBREPAJERA { get; set; }
        public int? PROV_CAMPANIA { get; set; }
        public string PROV_CODPAIS { get; set; }
        public string PROV_CODCCAA { get; set; }
        public string PROV_CODPROVINCIA { get; set; }
        public int? PROV_CODMUNICIPIO { get; set; }
        public int? PROV_NUMPOLIGONO { get; set; }
        public int? PROV_NUMPARCELA { get; set; }
        public int? PROV_UTMX { get; set; }
        public int? PROV_UTMY { get; set; }
        public double? PROV_KMPLANTA { get; set; }
        public int? PROV_NUMPACAS { get; set; }
        public double? PROV_TMALMACENADO { get; set; }
        public double? PROV_PCI { get; set; }
        public double? PROV_PCIX { get; set; }
        public double? PROV_PCS { get; set; }
        public double? PROV_PCSX { get; set; }
        public double? PROV_HIDROGENO { get; set; }
        public double? PROV_OXIGENO { get; set; }
        public double? PROV_VOLATILES { get; set; }
        public double? PROV_CENIZAS { get; set; }
        public double? PROV_HUMEDAD { get; set; }
        public double? PROV_CARBONO { get; set; }
        public double? PROV_AZUFRE { get; set; }
        public double? PROV_CLORO { get; set; }
        public double? PROV_NITROGENO { get; set; }
        public string PROV_CERTIFSOSTENIBLE { get; set; }
        public string PROV_COMENTARIOS { get; set; }
        public string PROV_ORIGEN { get; set; }
        public string PROV_OBSOLETO { get; set; }
        public int? PROV_ID { get; set; }
        /// <summary>
        /// An array of nullable ints, so each entry can be null as well as the array itself.
        /// </summary>
        public int?[] PROV_DOMAINEVENTS { get; set; }
        /// <summary>
        /// Audit fields, including the UTC time, are kept as strings, so any format is up to
        /// whoever sets them.
        /// </summary>
        public string PROV_AUDITUSUARIO { get; set; }
        public string PROV_AUDITMAQUINA { get; set; }
        public string PROV_AUDITFHUTC { get; set; }
        public string PROV_AUDITPROGRAMA { get; set; }
        /// <summary>
        /// Name strings kept next to the PROV_CODMUNICIPIO and PROV_CODPROVINCIA codes; nothing in
        /// this class keeps them in step.
        /// </summary>
        public string MunicipioName { get; set; }
        public string ProvinciaName { get; set; }
        public IEnumerable<Adjunto> TDIGIADJUNTOS { get; set; }
        public string CodPlanta { get; set; }

        /// <summary>
        /// Starts false for each new instance; this class never reads it.
        /// </summary>
        public bool load { get; set; } = false;
    }

    public class ProviderSerialized
    {
        [PrimaryKey]
        public string Id { get; set; }
        public long TempId { get; set; }
        public string PROV_CODPAJERA { get; set; }
        /// <summary>
        /// Non-nullable int, while Provider.PROV_CAMPANIA is int?, so a missing campaign cannot be
        /// stored here as null.
        /// </summary>
        public int PROV_CAMPANIA { get; set; }
        public string SerializedProvider { get; set; }
    }
}
