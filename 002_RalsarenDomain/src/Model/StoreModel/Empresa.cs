/*
 * A company per plant, with its code, name and two CODSAP strings; GetListText shows only the
 * name, so two companies with the same name look alike in a list.
 */
using System;
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Empresa : ListableObject
    {
        public string PlantaCod { get; set; }
        public string EmpresaCod { get; set; }
        public string EmpresaNombre { get; set; }
        public string CODSAP { get; set; }
        public string CODSAPCLIENTE { get; set; }

        #region Methods

        public override String GetListText()
        {
            return EmpresaNombre;
        }

        #endregion
    }

}
