/*
 * Holds one signed-in session: the access token and its type, the user, the chosen plant, pajera,
 * provider and trasiego, the active campaign and the user's profile.
 */
using Ralsaren.Domain.Model.StoreModel;

namespace Ralsaren.Domain.Model
{
    public class AppSession
    {
        public string AccesToken { get; set; }
        public string TokenType { get; set; }
        public string User { get; set; }

        public Planta SelectedPlant { get; set; }
        public Pajera SelectedPajera { get; set; }
        public Provider SelectedProvider { get; set; }

        public Campania Campania { get; set; }

        public Profile UserInfo { get; set; } 

        public TrasiegoInfo SelectedTrasiego { get; set; }
    }
}
