// Stand-in for the Bixolon MPos printer SDK: finds the printer named by RALSAREN_PRINTER and prints to <device dir>/printer.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Plugin.BxlMpXamarinSDK.Abstractions;

namespace Plugin.BxlMpXamarinSDK
{
    public class MPosLookupUtil
    {
        public static MPosLookupUtil Current { get; } = new MPosLookupUtil();

        List<MposConnectionInformation> devices = new List<MposConnectionInformation>();

        // 0 is success; the printers found are the one named by RALSAREN_PRINTER, or none.
        public Task<int> refreshDeivcesList(int interfaceType, int timeout)
        {
            devices = new List<MposConnectionInformation>();
            var printer = Environment.GetEnvironmentVariable("RALSAREN_PRINTER");
            if (!string.IsNullOrEmpty(printer))
                devices.Add(new MposConnectionInformation { Address = printer, IntefaceType = (MPosInterfaceType)interfaceType });
            return Task.FromResult(0);
        }

        public IEnumerable<MposConnectionInformation> getDeviceList(int interfaceType) => devices;
    }

    public class MPosDeviceFactory
    {
        public static MPosDeviceFactory Current { get; } = new MPosDeviceFactory();

        public MPosControllerDevices createDevice(MPosDeviceType deviceType) => new MPosControllerPrinter();
    }

    public class MPosControllerPrinter : MPosControllerDevices
    {
        string address;

        public int selectInterface(int interfaceType, string address)
        {
            this.address = address;
            return 0;
        }

        public int selectCommandMode(int mode) => 0;

        // 0 is success; any other value is an error code (here: no printer at that address).
        public Task<int> openService(int timeout)
        {
            var printer = Environment.GetEnvironmentVariable("RALSAREN_PRINTER");
            return Task.FromResult(!string.IsNullOrEmpty(printer) && printer == address ? 0 : 1);
        }

        public Task<int> closeService(int timeout) => Task.FromResult(0);

        public Task<int> setTransaction(int mode) => Task.FromResult(0);

        /// <summary>
        /// The bytes are dropped and success is returned, so commands sent this way never reach
        /// printer.txt.
        /// </summary>
        public Task<int> directIO(byte[] data) => Task.FromResult(0);

        /// <summary>
        /// The font attributes are ignored: alignment, bold and code page never reach the file,
        /// which gets the raw text.
        /// </summary>
        public Task<int> printText(string text, MPosFontAttribute fontAttribute)
        {
            var dir = Environment.GetEnvironmentVariable("RALSAREN_DEVICE_DIR");
            if (string.IsNullOrEmpty(dir)) dir = "device";
            Directory.CreateDirectory(dir);
            File.AppendAllText(Path.Combine(dir, "printer.txt"), text);
            if (text.Length > 0)
                foreach (var line in (text.EndsWith("\n") ? text.Substring(0, text.Length - 1) : text).Split('\n'))
                    Console.Out.WriteLine("print: " + line);
            return Task.FromResult(0);
        }
    }
}
