/*
 * Queues one pending sync item as a SQLite row: user, time, a Type from the TYPE_ constants, the
 * temp id and serialized payload, and document, pajera and plant references.
 */
using Ralsaren.Domain.Model.Base;
using SQLite;
using System;

namespace Ralsaren.Domain.Model
{
    public class Sincro
    {
        /// <summary>
        /// Type holds one of these five values, 0 to 4; 0 is also the default of an unset Type,
        /// which reads as TYPE_INSPECTION.
        /// </summary>
        public const int TYPE_INSPECTION = 0;
        public const int TYPE_TRASIEGO = 1;
        public const int TYPE_ADJUNTO = 2;
        public const int TYPE_DELETE = 3;
        public const int TYPE_PROVIDER = 4;

        /// <summary>
        /// AutoIncrement lets SQLite assign id on insert.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public long id { get; set; }
        public string User { get; set; }
        public long Time { get; set; }
        public int Type { get; set; }
        public long TempId { get; set; }
        public string Serialized { get; set; }
        public int IdDocumento { get; set; }
        public string NameDocumento { get; set; }
        public string PajeraCod { get; set; }
        public string CodPlanta { get; set; }
    }
}
