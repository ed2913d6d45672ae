/*
 * Single async login call whose bool result tells whether sign-in succeeded.
 */
using System.Threading.Tasks;

namespace Ralsaren.Domain.Services
{
    public interface IAzureADService
    {
        Task<bool> AzureLogin();
    }
}
