/*
 * A municipality with a nullable code and its province, community and country codes. GetListText
 * shows MunicipioNom only.
 */
using Ralsaren.Domain.Model.Base;
using System;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Municipio : ListableObject
    {
        public int? MunicipioCod { get; set; }
        public String MunicipioNom { get; set; }
        public String ProvinciaCod { get; set; }
        public String CCAACod { get; set; }
        public String PaisCod { get; set; }

        public override String GetListText()
        {
            return MunicipioNom;
        }
    }
}
