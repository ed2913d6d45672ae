/*
 * Reports connectivity either as a NetworkType value or as a plain bool.
 */
using Ralsaren.Domain.Model;

namespace Ralsaren.Domain.Services
{
    public interface INetworkService
    {
        NetworkType GetConnectivityStatus();
        bool IsConnected();
    }
}
