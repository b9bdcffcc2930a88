// Stand-in only (no Android counterpart): the state of the stand-in device that the start (stubs/Device)
// and the tests set and read: where the device keeps the app's data and resources, and the other apps it has.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.App
{
    public static partial class DeviceHost
    {
        static string dataDirectory;

        /// <summary>The device data folder of the app: files, cache, databases, shared_prefs and the key store live under it.</summary>
        public static string DataDirectory
        {
            get => dataDirectory ??= Path.Combine(Path.GetTempPath(), "diarium-device");
            set => dataDirectory = value;
        }

        public static string PackageName { get; set; } = "zenvafen.Diarium";

        /// <summary>The packages of the other apps installed on the device: they receive the broadcasts sent to them (the device prints them).</summary>
        public static HashSet<string> InstalledApps { get; } = new();

        /// <summary>The folder that holds the app's Resources (layout, values, xml, menu ...); by default beside the program.</summary>
        public static string ResourceDirectory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>A folder under the data folder, made when first asked for.</summary>
        public static string DataPath(string name)
        {
            var path = Path.Combine(DataDirectory, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
