/*
 * Carries the fields of an owner's authorization for a pajera: owner identity and contact, parcel
 * and polygon, municipality and provider, a date split into strings, and the signing details.
 */
namespace Ralsaren.Domain.Model
{
   public class PajeraAutorizacion
    {
        public string OwnerName { get; set; }
        public string OwnerDni { get; set; }
        public string OwnerPhone { get; set; }
        public string OwnerDomicile { get; set; }

        public string Parcela { get; set; }
        public string Poligono { get; set; }

        public string Municipality { get; set; }
        public string ProviderName { get; set; }

        /// <summary>
        /// Dates are held as separate strings, so no range or calendar check happens here.
        /// </summary>
        public string Day { get; set; }
        public string Month { get; set; }
        public string Year { get; set; }

        public string SignOwner { get; set; }
        public string SignPlace { get; set; }
        public string SignDay { get; set; }
        public string SignMonth { get; set; }
        public string SignYear { get; set; }
        public string SignName { get; set; }
    }
}
