/*
 * View contract for login: it restores the last user, checks the internet, and toggles a retry
 * option.
 */
using Presentation.UI.Base;

namespace Ralsaren.Presentation.UI.Features.Login
{
    public interface LoginUI : IBaseUI
    {
        void SetLastUser(string oldUser);

        bool CheckInternet();

        void ShowRetry(bool show);
    }
}
