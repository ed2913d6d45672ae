/*
 * Describes one attachment as the app handles it: its kind, name and extension, date, content as
 * Base64 or plain text, optional calculator rows, the stored Adjunto record it maps to, and a
 * MarkAsDelete flag.
 */
using Ralsaren.Domain.Model.StoreModel;
using System;
using System.Collections.Generic;

namespace Ralsaren.Domain.Model
{
    public class AdjuntoInfo
    {
        /// <summary>
        /// Numbered from 1, so the default 0 of an unset AdjuntoType matches no named member.
        /// </summary>
        public enum AdjuntoType
        {
            Dibujo = 1,
            Foto = 2,
            Audio = 3,
            Video = 4,
            Doc = 5,
            Autorizacion = 6,
            Ficha = 7,
        }

        /// <summary>
        /// One calculator row: two operator strings and three integer values, kept as a sequence in
        /// Calc.
        /// </summary>
        public class CalcRow
        {
            public string Operador1 { get; set; }
            public string Operador2 { get; set; }
            public int Value1 { get; set; }
            public int Value2 { get; set; }
            public int Value3 { get; set; }
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string Extension { get; set; }
        public DateTime Date { get; set; }
        public AdjuntoType Type { get; set; }
        public string Base64 { get; set; }
        public string Text { get; set; }
        public IEnumerable<CalcRow> Calc { get; set; }
        public Adjunto Adjunto { get; set; }
        public bool MarkAsDelete { get; set; }
    }
}
