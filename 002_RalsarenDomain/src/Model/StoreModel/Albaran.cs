/*
 * Stores NUMALBARAN per plant; PLANTACOD is the SQLite primary key, so each plant code has at most
 * one row.
 */
using Ralsaren.Domain.Model.Base;
using SQLite;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Albaran
    {
        [PrimaryKey]
        public string PLANTACOD { get; set; }
        public int NUMALBARAN { get; set; }
    }
}
