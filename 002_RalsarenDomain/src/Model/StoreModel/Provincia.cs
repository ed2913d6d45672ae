/*
 * A province with code and name and its community and country codes; GetListText returns
 * ProvinciaNom.
 */
using Ralsaren.Domain.Model.Base;
using System;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Provincia : ListableObject
    {
        public String ProvinciaCod { get; set; }
        public String ProvinciaNom { get; set; }
        public String CCAACod { get; set; }
        public String PaisCod { get; set; }

        public override String GetListText()
        {
            return ProvinciaNom;
        }
    }
}
