/*
 * Models a gruista with an integer code, a name and an Orden value. GetListText shows the name
 * only.
 */
using System;
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Gruista : ListableObject
    {
        public int GruistaCod { get; set; }
        public string GruistaNombre { get; set; }
        public int Orden { get; set; }

        #region Methods

        public override String GetListText()
        {
            return GruistaNombre;
        }

        #endregion
    }
}
