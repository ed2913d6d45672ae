/*
 * Async printing contract: device discovery as strings, SetConnection by address, and printing of
 * either a file path or a TrasiegoInfo.
 */
using Ralsaren.Domain.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ralsaren.Domain.Services
{
    public interface IPrintService
    {
        Task<IEnumerable<string>> GetDeviceList();
        Task Print(string filePath);
        Task Print(TrasiegoInfo info);
        Task SetConnection(string address);
    }
}
