/*
 * Lists a plant's document by file, name and plant code, with whether a local copy exists and its
 * last write time.
 */
using System;

namespace Ralsaren.Domain.Model
{
    public class Document
    {
        public string Archivo { get; set; }
        public string Nombre { get; set; }
        public string PlantaCod { get; set; }

        public bool ExistLocal { get; set; }
        public DateTime? LastWriteTime { get; set; }
    }
}
