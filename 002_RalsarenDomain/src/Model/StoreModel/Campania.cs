/*
 * Models a campaign with an integer code, an ActivasOn flag and from and to dates held as strings.
 */
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class Campania : ListableObject
    {
        public int CampaniaCod { get; set; }
        public string ActivasOn { get; set; }
        public string FechaDesde { get; set; }
        public string FechaHasta { get; set; }

        /// <summary>
        /// Lists the campaign by its code as text, for example 17 shows as "17".
        /// </summary>
        public override string GetListText()
        {
            return CampaniaCod.ToString();
        }
    }
}
