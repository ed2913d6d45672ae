// Stand-in for App Center analytics and crash reporting: each call writes a line to the log; nothing is sent.
using System;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Console.Error.WriteLine("appcenter: start " + string.Join(", ", Array.ConvertAll(services, s => s.Name)));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static Task SetEnabledAsync(bool enabled)
        {
            Console.Error.WriteLine("appcenter: analytics enabled=" + enabled);
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        /// <summary>
        /// The properties are ignored here; the App Center SDK attaches them to the reported error.
        /// </summary>
        public static void TrackError(Exception exception, System.Collections.Generic.IDictionary<string, string> properties = null)
        {
            Console.Error.WriteLine("appcenter: error " + exception.GetType().Name + ": " + exception.Message);
        }
    }
}
