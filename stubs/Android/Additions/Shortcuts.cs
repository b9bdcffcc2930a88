// Stand-in for the launcher's and the browser's side of opening the app: LaunchShortcut starts a
// static app shortcut as a launcher does when it is tapped (the shortcuts file the launcher activity's
// "android.app.shortcuts" meta-data names, Resources/xml/NAME.xml: the shortcut's intent with its action and
// target class); OpenLink sends a VIEW intent for a link, which the activity whose intent filter takes it opens.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;

namespace Android.App
{
    public static partial class DeviceHost
    {
        public static void LaunchShortcut(string shortcutId)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var file = AppTypes<Activity>().SelectMany(t => t.GetCustomAttributes<MetaDataAttribute>()).FirstOrDefault(m => m.Name == "android.app.shortcuts")?.Resource
                ?? throw new InvalidOperationException("The app has no shortcuts");
            var shortcut = XDocument.Load(Path.Combine(ResourceDirectory, "xml", file.Split('/').Last() + ".xml")).Root.Elements("shortcut")
                .FirstOrDefault(s => (string)s.Attribute(android + "shortcutId") == shortcutId) ?? throw new InvalidOperationException("No shortcut " + shortcutId);
            var target = shortcut.Element("intent");
            var intent = new Intent((string)target.Attribute(android + "action"))
                .SetComponent(new ComponentName((string)target.Attribute(android + "targetPackage"), (string)target.Attribute(android + "targetClass")));
            Android.App.Application.Context.StartActivity(intent.AddFlags(ActivityFlags.NewTask));
        }

        public static void OpenLink(string link) =>
            Android.App.Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(link)).AddFlags(ActivityFlags.NewTask));
    }
}
