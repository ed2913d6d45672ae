using AndroidStandIn;
using Ralsaren.Data;
using Splat;

namespace Ralsaren.Tests;

// The app as a user starts it: the API replacement on a free loopback port, then the app booted on
// the stand-in device (its own folder), signed in with the given account.
public static class TestDevice
{
    private static readonly Lazy<bool> Server = new(() =>
    {
        var app = RalsarenApi.Program.Build(new[] { "--Logging:LogLevel:Default=Warning" }, "http://127.0.0.1:0");
        app.StartAsync().GetAwaiter().GetResult();
        DataConstants.Endpoint = app.Urls.First() + "/";
        Environment.SetEnvironmentVariable("RALSAREN_DEVICE_DIR", Directory.CreateTempSubdirectory("ralsaren-device").FullName);
        DeviceRuntime.Output = line => { lock (Output) Output.Add(line); };
        return true;
    });

    // What the device reported: toasts, opened files, pickers, print-outs, crashes.
    public static readonly List<string> Output = new();

    public static bool Booted { get; private set; }

    public static void Start(string account = "admin@ralsaren.es", string printer = null)
    {
        _ = Server.Value;
        Environment.SetEnvironmentVariable("RALSAREN_SIGNIN_ACCOUNT", account);
        Environment.SetEnvironmentVariable("RALSAREN_PRINTER", printer);
        DeviceRuntime.Shutdown();
        lock (Output) Output.Clear();
        DeviceRuntime.Boot(typeof(Ralsaren.Droid.RalsarenApplication).Assembly);
        Booted = true;
        Settle();
        // A session saved by another account is left through the app's own logout; Login then signs in this one.
        if (account != null && Locator.Current.GetService<Ralsaren.Domain.Model.AppSession>().User != account && DeviceRuntime.TopActivity is Ralsaren.Droid.UI.Features.Main.MainActivity)
        {
            Do(() => DeviceRuntime.Tap("buttonLogout"));
            Do(() => DeviceRuntime.PressDialogButton("Sí"));
        }
    }

    public static T Get<T>()
    {
        if (!Booted) Start();
        return Locator.Current.GetService<T>();
    }

    public static void Settle() => DeviceRuntime.Settle(TimeSpan.FromSeconds(30));

    public static string Screen
    {
        get { Settle(); return DeviceRuntime.Describe(); }
    }

    public static string Said
    {
        get { lock (Output) return string.Join("\n", Output); }
    }

    // Runs a device command, then lets the app settle.
    public static void Do(Action command)
    {
        command();
        Settle();
    }
}
