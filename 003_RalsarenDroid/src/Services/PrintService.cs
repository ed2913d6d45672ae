/*
 * Drives a Bluetooth LE receipt printer through the Plugin.BxlMpXamarinSDK library. GetDeviceList
 * scans for devices and caches them, SetConnection picks one by address, and Print(TrasiegoInfo)
 * opens the printer, prints a formatted receipt and closes it. The calls must come in that order,
 * because deviceList feeds _connectionInfo, which feeds OpenPrinterService. Printer work runs
 * inside RunOnUiThread on the Activity resolved from Splat, and a TaskCompletionSource carries the
 * outcome back to the awaiting caller. Opening and closing the shared _printer are serialized by a
 * static semaphore.
 */
using Android.App;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Microsoft.AppCenter.Crashes;
using Plugin.BxlMpXamarinSDK;
using Plugin.BxlMpXamarinSDK.Abstractions;
using Splat;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Services;
using Activity = Android.App.Activity;

namespace Ralsaren.Droid.Services
{
    public class PrintService : IPrintService
    {
        /// <summary>
        /// Width that the padded rows are built to: the gap between label and value is filled with
        /// spaces until the row reaches exactly this many characters.
        /// </summary>
        const int LINE_CHARS = 42;

        /// <summary>
        /// The semaphore is static, so every PrintService instance shares it. It lets only one
        /// openService or closeService call run at a time.
        /// </summary>
        private static readonly SemaphoreSlim _printSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// The open printer, or null when none is open. OpenPrinterService sets it,
        /// ClosePrinterService clears it, and both Print overloads write through it.
        /// </summary>
        private MPosControllerPrinter _printer;
        /// <summary>
        /// The device chosen by SetConnection. It is null before that, or when the address matched
        /// no cached device, and in either case OpenPrinterService returns null.
        /// </summary>
        private MposConnectionInformation _connectionInfo;

        /// <summary>
        /// Filled by GetDeviceList and searched by SetConnection; it stays null until GetDeviceList
        /// has run.
        /// </summary>
        IEnumerable<MposConnectionInformation> deviceList;
        public async Task<IEnumerable<string>> GetDeviceList()
        {
            var mPosLookup = MPosLookupUtil.Current;
            var interfaceType = MPosInterfaceType.BLE;

            // Only a result of 0 counts as success. Any other value caches an empty list, so the
            // caller gets no addresses and a later SetConnection matches nothing.
            int result = await mPosLookup.refreshDeivcesList((int)interfaceType, 1);
            if (result == 0)
            {
                deviceList = mPosLookup.getDeviceList((int)interfaceType);
            }
            else
            {
                deviceList = new List<MposConnectionInformation>();
            }

            return deviceList.Select(x => x.Address);
        }

        /// <summary>
        /// Looks the address up with an exact, case-sensitive Equals, and opens the device only
        /// when no printer is open yet. The work is posted to the UI thread and is not awaited, so
        /// the selection may not be in place when the returned task completes.
        /// </summary>
        public async Task SetConnection(string address)
        {
            Splat.Locator.Current.GetService<Activity>().RunOnUiThread(async () =>
            {

                // Recoger los datos de conexión
                _connectionInfo = deviceList.FirstOrDefault(x => x.Address.Equals(address));

                // Crear la instancia del dispositivo
                if (_printer == null)
                {
                    await OpenPrinterService(_connectionInfo);
                }
            });
        }

        /// <summary>
        /// Prints one receipt for info. The UI-thread lambda reports success or failure through
        /// _taskCompletion. This method waits for that result, closes the printer whether or not
        /// printing succeeded, and only then throws when printing failed.
        /// </summary>
        public async Task Print(TrasiegoInfo info)
        {
            var _taskCompletion = new TaskCompletionSource<bool>(); 
            Splat.Locator.Current.GetService<Activity>().RunOnUiThread(async () =>
            {
                try
                {
                    //Abrimos la conexión
                    MPosControllerDevices device = await OpenPrinterService(_connectionInfo);
                    // OpenPrinterService returns the existing printer, a new one, or null when
                    // _connectionInfo is null or opening failed. If it returns null, the next
                    // printer call throws, control goes to the catch below, and the job ends in
                    // the exception raised after closing.
                    _printer = device as MPosControllerPrinter;

                    // setTransaction(1) is paired with setTransaction(0) after the final directIO,
                    // and every print call of the receipt falls between the two.
                    await _printer.setTransaction(1);
                    await _printer.directIO(new byte[] { 0x1B, 0x40 });

                    // Although named attribLeft, this style is bold and centered; it is used only
                    // for the plant name.
                    MPosFontAttribute attribLeft = new MPosFontAttribute()
                    {
                        FontType = MPosFontType.FONT_A,
                        Alignment = MPosAlignment.CENTER,
                        Bold = true,
                        CodePage = 437
                    };

                    MPosFontAttribute center = new MPosFontAttribute()
                    {
                        FontType = MPosFontType.FONT_A,
                        Alignment = MPosAlignment.CENTER,
                        CodePage = 437
                    };

                    MPosFontAttribute textFont = new MPosFontAttribute()
                    {
                        FontType = MPosFontType.FONT_A,
                        CodePage = 437
                    };
                    MPosFontAttribute textFontBold = new MPosFontAttribute()
                    {
                        FontType = MPosFontType.FONT_A,
                        Bold = true,
                        CodePage = 437
                    };

                    MPosFontAttribute rightUnderline = new MPosFontAttribute()
                    {
                        FontType = MPosFontType.FONT_A,
                        Bold = true,
                        Underline = MPosFontUnderline.ON_DOUBLE,
                        CodePage = 437
                    };

                    // Printing a line of spaces with this double underline draws the separator
                    // rule above the footer.
                    MPosFontAttribute leftUnderline = new MPosFontAttribute()
                    {
                        FontType = MPosFontType.FONT_A,
                        Underline = MPosFontUnderline.ON_DOUBLE,
                        Alignment = MPosAlignment.LEFT,
                        CodePage = 437
                    };

                    // All four values stay null for a plant code outside the switch. Interpolating
                    // null gives an empty string, so the name, address and footer print nothing,
                    // while the fixed contact lines still print.
                    string? planta = null;
                    string? direccion1 = null;
                    string? direccion2 = null;
                    string? pie = null;

                    // coger codigo planta
                    var cod = info.Planta.PlantaCod;
                    // Each recognized code supplies a name, two address lines and a footer, and
                    // each of these already ends in the newline its printText call needs.
                    switch (cod) {
                        case "BRIVIE":
                            planta = "Bioenergía Norte, S.A.\n";
                            direccion1 = "Calle Ejemplo 1\n";
                            direccion2 = "00001 Villanorte, España\n";
                            pie = "Bioenergía Norte, S.A.\nC.F.I ESA00000001\n";
                            break;
                        case "MIAJAD":
                            planta = "Bioenergía Sur, S.L.\n";
                            direccion1 = "Avda. Ejemplo 2\n";
                            direccion2 = "00002 Villasur, España\n";
                            pie = "Bioenergía Sur, S.L.\nC.F.I ESB00000002\n";
                            break;
                        case "BIOSAN":
                            planta = "Ralsaren Energía, S.A.\n";
                            direccion1 = "Calle Ejemplo 3\n";
                            direccion2 = "00003 Villacentro, España\n";
                            pie = "Ralsaren Energía, S.A.\nC.I.F. ESA00000003\n";
                            break;

                    }

                    await _printer.printText($"{planta}", attribLeft);

                    await _printer.printText($"{direccion1}", center);
                    await _printer.printText($"{direccion2}", center);
                    await _printer.printText("Tel: +34 000 00 00 00\n", center);
                    await _printer.printText("Fax: +34 000 00 00 01\n", center);
                    await _printer.printText("www.energia-planta.example\n", center);


                    string? tipo = null;
                    // Only TIPO_TRASIEGO_DESCARGAR prints "Descarga". The other three movement types all
                    // print "Venta", and an unlisted type leaves an empty heading.
                    switch (info.TipoTrasiego)
                    {
                        case TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR:
                            tipo = $"Descarga {info.Destino.NombrePajera}";
                            break;
                        case TrasiegoInfo.TIPO_TRASIEGO_CAMBIAR:
                            tipo = $"Venta {info.Destino.NombrePajera}";
                            break;
                        case TrasiegoInfo.TIPO_TRASIEGO_RECOLOCAR:
                            tipo = $"Venta {info.Destino.NombrePajera}";
                            break;
                        case TrasiegoInfo.TIPO_TRASIEGO_COMPLETAR:
                            tipo = $"Venta {info.Destino.NombrePajera}";
                            break;
                    }

                    // The date is shifted to device local time before formatting, and the short
                    // date and time strings follow the current culture.
                    DateTime date = info.Date.ToLocalTime();

                    // Because text2 is empty, the heading is padded to the full width, so its
                    // double underline spans the whole line.
                    await printTwoColumsUnderline($"{tipo}", "", true);
                    // Procedencia prints only when there is an origin; a null NombrePajera still
                    // prints the label with an empty value.
                    if (info.Origen != null)
                    {
                        await printTwoColums("Procedencia:", $"{info.Origen.NombrePajera}" ?? "");
                    }

                    await printTwoColums("Fecha:", $"{date.ToShortDateString()}");
                    await printTwoColums("Hora:", $"{date.ToShortTimeString()}");

                    // Albaran, Empresa, Gruista, TipoBiomasa and TipoPaca (including
                    // TipoPacaNombre) are read without null checks. A null one throws, and the job
                    // fails through the catch.
                    await printTwoColums("Nº Albarán:", $"{info.Albaran.NUMALBARAN}" ?? "");
                    await _printer.printText("\n", null);

                    await printTwoColumsUnderline("Información camión", "", true);
                    await printTwoColums("EMPRESA:", $"{info.Empresa.EmpresaNombre}");

                    // DESCARGAR shows CODSAP, which prints empty when null. Every other type shows
                    // CODSAPCLIENTE, or "-" when that is null.
                    String codSap = "";
                    switch (info.TipoTrasiego){
                        case TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR:
                            codSap = info.Empresa.CODSAP;
                            break;
                        default:
                            codSap = info.Empresa.CODSAPCLIENTE != null ? info.Empresa.CODSAPCLIENTE : "-";
                            break;
                    }
                    await printTwoColums("Nº Proveedor:", $"{codSap}");

                    await _printer.printText("\n", null);

                    await printTwoColumsUnderline("Información Trasiego", "", true);
                    await printTwoColums("GRUISTA:", $"{info.Gruista.GruistaNombre}");
                    await printTwoColums("TIPO BIOMASA:", $"{info.TipoBiomasa.TipoBiomasaNombre}");

                    // The count's wording follows the movement type; an unlisted type prints no Nº
                    // DE PACAS line at all.
                    switch (info.TipoTrasiego)
                    {
                        case TrasiegoInfo.TIPO_TRASIEGO_DESCARGAR:
                            await printTwoColums("Nº DE PACAS:", $"{info.NumPacas.ToString()} descargadas");
                            break;
                        case TrasiegoInfo.TIPO_TRASIEGO_CAMBIAR:
                            await printTwoColums("Nº DE PACAS:", $"{info.NumPacas.ToString()} cambiadas");
                            break;
                        case TrasiegoInfo.TIPO_TRASIEGO_RECOLOCAR:
                            await printTwoColums("Nº DE PACAS:", $"{info.NumPacas.ToString()} recolocadas");
                            break;
                        case TrasiegoInfo.TIPO_TRASIEGO_COMPLETAR:
                            await printTwoColums("Nº DE PACAS:", $"{info.NumPacas.ToString()} completadas");
                            break;

                    }

                    await printTwoColums("TIPO DE PACAS:", $"{info.TipoPaca.TipoPacaNombre.ToString()}" ?? "");

                    // The driver and plate lines are optional and are left out when their objects
                    // are null.
                    if (info.Chofer != null)
                    {
                        await printTwoColums("CHOFER:", $"{info.Chofer.ChoferNom}" ?? "");
                    }

                    if (info.Matricula != null)
                    {
                        await printTwoColums("MATRICULA:", $"{info.Matricula.MatriculaCod}" ?? "");
                    }

                    await _printer.printText("\n", null);
                    await _printer.printText("                                          \n", leftUnderline);
                    await _printer.printText($"{pie}", center);

                    await _printer.directIO(new byte[] { 0x1B, 0x4A, 175 });
                    await _printer.setTransaction(0);

                    // This is reached only when every print call succeeded; the awaiting Print
                    // then closes the printer and returns normally.
                    _taskCompletion.SetResult(true);

                }
                catch (Exception ex)
                {
                    // The error is sent to App Center and turned into a false result rather than
                    // rethrown, so the caller can close the printer before raising its own
                    // exception.
                    Crashes.TrackError(ex);
                    _taskCompletion.SetResult(false);

                }
            });

            var ok = await _taskCompletion.Task;
            await ClosePrinterService();
            if (!ok)
            {
                // Callers see only this generic message; the original exception went to App
                // Center.
                throw new Exception("Fallo imprimiendo");
            }
            
        }
        /// <summary>
        /// Prints a separator rule, then a heading row, bold when bold is true, with a double
        /// underline. For example, text1 "Descarga P1" (11 characters) with an empty text2 gets 31
        /// spaces and prints as 42 characters followed by two newlines.
        /// </summary>
        private async Task printTwoColumsUnderline(string text1, string text2, bool bold) {

            MPosFontAttribute attribLeft = new MPosFontAttribute()
            {
                FontType = MPosFontType.FONT_A,
                Bold = bold,
                Alignment = MPosAlignment.LEFT,
                CodePage = 437
            };

            MPosFontAttribute attribLeftUnderline = new MPosFontAttribute()
            {
                FontType = MPosFontType.FONT_A,
                Bold = bold,
                Underline = MPosFontUnderline.ON_DOUBLE,
                Alignment = MPosAlignment.LEFT,
                CodePage = 437
            };

            MPosFontAttribute attribRight = new MPosFontAttribute()
            {
                FontType = MPosFontType.FONT_A,
                Bold = bold,
                Alignment = MPosAlignment.RIGHT,
                CodePage = 437
            };

            MPosFontAttribute attribRightUnderline = new MPosFontAttribute()
            {
                FontType = MPosFontType.FONT_A,
                Bold = bold,
                Alignment = MPosAlignment.RIGHT,
                Underline = MPosFontUnderline.ON_DOUBLE,
                CodePage = 437
            };
            await _printer.printText("                                          \n", attribLeftUnderline);
            // The test is a strict less-than, so a combined length of exactly LINE_CHARS takes the
            // two-line branch.
            if ((text1.Length + text2.Length) < LINE_CHARS)
            {
                var spaces = "";
                while (text1.Length + text2.Length + spaces.Length < LINE_CHARS)
                {
                    spaces += " ";
                }
                await _printer.printText(text1 + spaces + text2 + "\n\n", attribLeftUnderline);

            }
            else
            {
                // An overlong row puts text1 on its own un-underlined line and left-pads text2 to
                // LINE_CHARS, with only that second line underlined. A text2 of 42 or more
                // characters gets no padding.
                await _printer.printText(text1 + "\n", attribLeft);
                var spaces = "";
                while (text2.Length + spaces.Length < LINE_CHARS)
                {
                    spaces += " ";
                }
                await _printer.printText(spaces + text2 + "\n\n", attribRightUnderline);

            }
        }

        /// <summary>
        /// Prints a label/value row. When both fit, the gap is filled to exactly LINE_CHARS: "Nº
        /// Albarán:" (11) plus "12345" (5) gets 26 spaces. Otherwise the label and value print on
        /// separate lines, the value right-aligned by attribRight. Callers pass interpolated
        /// strings, which are never null, so the Length reads need no guard.
        /// </summary>
        private async Task printTwoColums(string text1, string text2)
        {

            MPosFontAttribute attribLeft = new MPosFontAttribute()
            {
                FontType = MPosFontType.FONT_A,
                Alignment = MPosAlignment.LEFT,
                CodePage = 437
            };
            MPosFontAttribute attribRight = new MPosFontAttribute()
            {
                FontType = MPosFontType.FONT_A,
                Alignment = MPosAlignment.RIGHT,
                CodePage = 437
            };

			// For example, a 20-character label and a 22-character value total exactly 42, so they
			// go to the two-line branch.
			if ((text1.Length + text2.Length) < LINE_CHARS)
			{
				var spaces = "";
				while (text1.Length + text2.Length + spaces.Length < LINE_CHARS)
				{
					spaces += " ";
                }
				await _printer.printText(text1 + spaces + text2 + "\n", attribLeft);

			}
			else
			{
				await _printer.printText(text1 + "\n", attribLeft);
				await _printer.printText(text2 + "\n", attribRight);

			}
        }

        /// <summary>
        /// Prints fixed sample text through the same open and transaction sequence as the receipt.
        /// Unlike Print(TrasiegoInfo), it hands the caught exception to the caller unchanged
        /// through SetException, and it leaves _printer open afterwards.
        /// </summary>
        public async Task Print(string filePath)
        {
            var _taskCompletion = new TaskCompletionSource<bool>();
            Splat.Locator.Current.GetService<Activity>().RunOnUiThread(async () =>
            {
                try
                {
                    //Abrimos la conexión
                    MPosControllerDevices device = await OpenPrinterService(_connectionInfo);
                    _printer = device as MPosControllerPrinter;

                    await _printer.setTransaction(1);
                    await _printer.directIO(new byte[] { 0x1B, 0x40 });

                    uint seq = 0;

                    await _printer.printText(
							$"{seq}" + "_Hola Xamarin\n" , new MPosFontAttribute()
							{
								CodePage = 437
							});


					await _printer.printText("                                          \n", new MPosFontAttribute()
					{
						Underline = MPosFontUnderline.ON_1DOT,
						FontType = MPosFontType.FONT_A
					});

					await _printer.printText("Hola" +
							"                                    50\n", new MPosFontAttribute()
							{
								Underline = MPosFontUnderline.ON_1DOT,
								FontType = MPosFontType.FONT_A
							});



					await _printer.directIO(new byte[] { 0x1B, 0x4A, 175 });
                    await _printer.setTransaction(0);

                    _taskCompletion.SetResult(true);
                }
                catch (Exception ex)
                {
                    _taskCompletion.SetException(ex);
                }
            });

            await _taskCompletion.Task;
        }


		// METODOS PRIVADOS
		private async Task ClosePrinterService()
		{
			// Takes the semaphore so the close cannot overlap an openService call, and does
			// nothing when no printer is open. Clearing _printer lets the next OpenPrinterService
			// build a fresh device for the current _connectionInfo. If closeService throws, the
			// error is only traced and _printer keeps its value, so the next open returns that
			// same instance.
			await _printSemaphore.WaitAsync();
			try
			{
				if (_printer != null)
				{
					await _printer.closeService(0);
                    _printer = null;
				}

			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.Message);
			}
			_printSemaphore.Release();
		}

		/// <summary>
		/// Returns a usable printer or null. A null connectionInfo yields null without creating a
		/// device, and an existing _printer is returned unchanged even if connectionInfo names
		/// another device. Otherwise the method creates the device, selects the interface and text
		/// command mode, and opens the service under the semaphore; a non-zero result or an
		/// exception resets _printer to null.
		/// </summary>
		private async Task<MPosControllerDevices> OpenPrinterService(MposConnectionInformation connectionInfo)
		{
            if (connectionInfo == null) { return null; }
            
            if (_printer != null)
                return _printer;

			// The field is assigned before the service is opened, and the failure paths below
			// reset it to null.
			_printer = MPosDeviceFactory.Current.createDevice(MPosDeviceType.MTP_200ID) as MPosControllerPrinter;

			_printer.selectInterface((int)connectionInfo.IntefaceType, connectionInfo.Address);

            _printer.selectCommandMode((int)MPosCommandType.Text);

			await _printSemaphore.WaitAsync();
			try
			{
				var result = await _printer.openService(3);

				if (result != 0)
				{
					_printer = null;
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.Message);
				_printer = null;
			}
			finally
			{
				_printSemaphore.Release();
			}

			return _printer;
		}
	}
}
