/*
 * Models a matricula with its company code and name, listed by MatriculaCod itself.
 */
using Ralsaren.Domain.Model.Base;
using System;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Matricula : ListableObject
    {
        public string EmpresaCod { get; set; }
        public string EmpresaNom { get; set; }
        public string MatriculaCod { get; set; }

        public override String GetListText()
        {
            return MatriculaCod;
        }
    }
}
