/*
 * Three connectivity states that INetworkService.GetConnectivityStatus returns, one of them for no
 * connection at all.
 */
namespace Ralsaren.Domain.Model
{
    public enum NetworkType
    {
        Wifi,
        Mobile,
        Not_Conected
    }
}
