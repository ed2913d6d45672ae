/*
 * A country with code and name, listed by PaisNom.
 */
using Ralsaren.Domain.Model.Base;
using System;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Pais : ListableObject
    {
        public String PaisCod { get; set; }
        public String PaisNom { get; set; }

        public override String GetListText()
        {
            return PaisNom;
        }
    }
}
