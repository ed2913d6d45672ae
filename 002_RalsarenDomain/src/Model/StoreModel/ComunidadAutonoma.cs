/*
 * An autonomous community with its code, name and country code, listed in pickers by CCAANom.
 */
using Ralsaren.Domain.Model.Base;
using System;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class ComunidadAutonoma : ListableObject
    {
        public String CCAACod { get; set; }
        public String CCAANom { get; set; }
        public String PaisCod { get; set; }

        public override String GetListText()
        {
            return CCAANom;
        }
    }
}
