// Stands in for the phone: boots the app as Android does and lets a person use its screens from a terminal.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AndroidStandIn;

namespace Ralsaren.Device
{
    public static class Program
    {
        const string Help = "commands: screen | tap ID [ITEM] | type ID TEXT | check ID | select ID POS | button TEXT | back | draw ID x,y x,y ... | result FILE|cancel | gps LAT LON | network wifi|mobile|none | markers | marker N | wait [SECONDS] | quit";

        public static void Main(string[] args)
        {
            DeviceRuntime.Boot(typeof(Ralsaren.Droid.RalsarenApplication).Assembly);
            DeviceRuntime.Settle(TimeSpan.FromSeconds(30));
            string last = DeviceRuntime.Describe();
            Console.WriteLine(last);
            Console.WriteLine(Help);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                try
                {
                    if (!Run(line)) continue;
                }
                catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("! " + e.Message);
                }
                DeviceRuntime.Settle(TimeSpan.FromSeconds(30));
                var now = DeviceRuntime.Describe();
                Console.WriteLine(line == "screen" ? now : Changes(last, now));
                last = now;
            }
        }

        // Runs one command; false when it printed its own answer and the screen needs no report.
        static bool Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string Rest(int from) => string.Join(" ", words.Skip(from));
            switch (words[0])
            {
                case "screen": return true;
                case "tap": DeviceRuntime.Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : (int?)null); return true;
                case "type": DeviceRuntime.Type(words[1], line.Substring(line.IndexOf(words[1], 5) + words[1].Length).TrimStart()); return true;
                case "check": DeviceRuntime.Check(words[1]); return true;
                case "select": DeviceRuntime.Select(words[1], int.Parse(words[2])); return true;
                case "button": DeviceRuntime.PressDialogButton(Rest(1)); return true;
                case "back": DeviceRuntime.Back(); return true;
                case "draw":
                    DeviceRuntime.Draw(words[1], new[] { words.Skip(2).Select(p => p.Split(',')).Select(p => (float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture))).ToList() });
                    return true;
                case "result": DeviceRuntime.AnswerPicker(words[1] == "cancel" ? null : Rest(1)); return true;
                case "gps": DeviceRuntime.SetGps(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture)); return true;
                case "network": DeviceRuntime.SetNetwork(words[1]); return true;
                case "markers":
                    var markers = DeviceRuntime.Markers();
                    for (int i = 0; i < markers.Count; i++) Console.WriteLine("[" + i + "] " + markers[i]);
                    return false;
                case "marker": DeviceRuntime.TapMarker(int.Parse(words[1])); return true;
                case "wait": System.Threading.Thread.Sleep(TimeSpan.FromSeconds(words.Length > 1 ? double.Parse(words[1], CultureInfo.InvariantCulture) : 1)); return true;
                default: Console.WriteLine(Help); return false;
            }
        }

        // The whole screen when another window is on top, else only the lines that changed.
        static string Changes(string before, string after)
        {
            var old = before.Split('\n');
            var now = after.Split('\n');
            if (old[0] != now[0]) return after;
            var gone = new HashSet<string>(old);
            var changed = now.Where(l => !gone.Contains(l)).ToList();
            return changed.Count == 0 ? "(no change)" : string.Join("\n", changed);
        }
    }
}
