// Stand-in only: the start. It plays the Android system for the app: creates the app's Application, sends
// the launcher intent to its MainLauncher activity, runs the main thread, and after each command read from
// standard input prints what is new (toasts, clipboard clips, notifications, intents for other apps) and the
// screen.
// Usage: Device [--data FOLDER] [--no-launch] [--quiet] [--installed PACKAGE[,PACKAGE...]]; commands: see README.md or type "help".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;

static class Program
{
    const string Help = @"commands (one a line):
  start ACTIVITY [key=value ...]    start an activity by class name with string extras (key:int=1, key:long=1, key:bool=true)
  tap ID | longtap ID               tap / long-tap the view with that id name
  type ID TEXT | set ID TEXT        type text at the cursor / replace the field's text (\n types a new line); ID field:N: text field N
  enter ID                          press the keyboard's action key in a field
  check ID | uncheck ID             set a switch or check box
  row ID N | longrow ID N           tap / long-tap row N of a list (or suggestion N of a field)
  row ID N K | longrow ID N K       tap / long-tap cell K of row N (a calendar week's day K)
  touch ID N                        touch the centre of child N of a view (ID dialog: the dialog's own view)
  scroll ID N                       scroll a list by N rows (negative: up)
  menu ID|TITLE                     pick a menu item (popup, toolbar or options menu)
  button positive|negative|neutral|TEXT   press a button of the dialog on top
  item N                            pick item N of the dialog on top
  back                              press back
  marker N                          tap marker N of the map on screen
  pick FILE | saveto PATH           what the next system picker answers with / saves to
  deny PERMISSION | allow PERMISSION   answer permission requests
  broadcast ACTION|RECEIVER [key=value ...]   send a broadcast
  date YYYY-MM-DD | time HH:MM      set the date picker / time picker on screen (then button positive)
  shortcut ID | view LINK           tap the app's launcher shortcut / open a link (diarium://view?date=TICKS)
  alarms | alarm N                  list the alarms / fire alarm N
  jobs | job ID                     list the scheduled jobs / run job ID
  notifications | notification N    list the notifications / tap notification N
  widget add PROVIDER | widget update | widgets   place a widget / update the placed ones / print them
  widget tap N ID [ROW]             tap view ID (or row ROW of collection view ID) of widget #N
  screen                            print the screen
  wait MS                           let the device run for a while
  quit";

    static int Main(string[] args)
    {
        var data = DeviceHost.DataDirectory;
        bool launch = true, quiet = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--no-launch") launch = false;
            else if (args[i] == "--quiet") quiet = true;
            else if (args[i] == "--installed") DeviceHost.InstalledApps.UnionWith(args[++i].Split(','));
            else if (args[i] is "--help" or "-h") { Console.WriteLine("Device [--data FOLDER] [--no-launch] [--quiet] [--installed PACKAGE[,PACKAGE...]]\n" + Help); return 0; }
        }
        DeviceHost.DataDirectory = Path.GetFullPath(data);
        Directory.CreateDirectory(DeviceHost.DataDirectory);
        DeviceHost.BecomeMainThread();
        int printed = 0;
        void Settle()
        {
            // Exceptions thrown while the main thread runs are printed under a FATAL EXCEPTION
            // banner and the session goes on with the same app state, whereas on Android an
            // uncaught exception on the main thread ends the app's process.
            try { DeviceHost.RunUntilIdle(); }
            catch (Exception e) { Console.WriteLine("FATAL EXCEPTION: " + e); }
            lock (DeviceHost.Log) { foreach (var l in DeviceHost.Log.Skip(printed)) Console.WriteLine(l); printed = DeviceHost.Log.Count; }
            if (!quiet) Console.Write(DeviceHost.DescribeScreen());
        }

        Run(() => DeviceHost.CreateApplication(typeof(Diarium.Resource).Assembly));
        if (launch) Run(DeviceHost.Launch);
        Settle();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line is "quit" or "exit") break;
            try { Command(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e is InvalidOperationException ? e.Message : e.ToString())); }
            Settle();
        }
        return 0;
    }

    /// <summary>
    /// Creating the Application and launching follow the same rule: an error is printed and the
    /// commands still run, where Android would crash the process.
    /// </summary>
    static void Run(Action a)
    {
        try { a(); } catch (Exception e) { Console.WriteLine("FATAL EXCEPTION: " + e); }
    }

    static void Command(string line)
    {
        var words = line.Split(' ', 3);
        string Arg(int i) => words.Length > i ? words[i] : throw new InvalidOperationException("missing argument; type help");
        string Rest(int from) => string.Join(' ', line.Split(' ').Skip(from));
        switch (words[0])
        {
            case "help": Console.WriteLine(Help); break;
            case "start":
                var type = DeviceHost.AppTypes<Activity>().FirstOrDefault(t => t.Name == Arg(1) || t.FullName == Arg(1)) ?? throw new InvalidOperationException("No activity " + Arg(1));
                var intent = Extras(new Intent(Android.App.Application.Context, type), line.Split(' ').Skip(2));
                Android.App.Application.Context.StartActivity(intent.AddFlags(ActivityFlags.NewTask));
                break;
            case "tap": DeviceHost.Tap(Arg(1)); break;
            case "longtap": DeviceHost.LongTap(Arg(1)); break;
            case "type": DeviceHost.Type(Arg(1), Rest(2).Replace("\\n", "\n"), false); break;
            case "set": DeviceHost.Type(Arg(1), Rest(2).Replace("\\n", "\n"), true); break;
            case "enter": DeviceHost.Enter(Arg(1)); break;
            case "check": DeviceHost.Check(Arg(1), true); break;
            case "uncheck": DeviceHost.Check(Arg(1), false); break;
            case "row" or "longrow" when Arg(2).Contains(' '): DeviceHost.PickInRow(Arg(1), int.Parse(Arg(2).Split(' ')[0]), int.Parse(Arg(2).Split(' ')[1]), words[0] == "longrow"); break;
            case "row": DeviceHost.PickRow(Arg(1), int.Parse(Arg(2))); break;
            case "longrow": DeviceHost.PickRow(Arg(1), int.Parse(Arg(2)), true); break;
            case "touch": DeviceHost.Touch(Arg(1), int.Parse(Arg(2))); break;
            case "scroll": DeviceHost.Scroll(Arg(1), int.Parse(Arg(2))); break;
            case "menu": DeviceHost.MenuItem(Rest(1)); break;
            case "button": DeviceHost.DialogButton(Rest(1)); break;
            case "item": DeviceHost.DialogItem(int.Parse(Arg(1))); break;
            case "back": DeviceHost.Back(); break;
            case "marker": DeviceHost.TapMarker(int.Parse(Arg(1))); break;
            case "pick": DeviceHost.PickedFiles.Enqueue(Rest(1)); break;
            case "saveto": DeviceHost.SaveTargets.Enqueue(Rest(1)); break;
            case "deny": DeviceHost.DeniedPermissions.Add(Arg(1)); break;
            case "allow": DeviceHost.DeniedPermissions.Remove(Arg(1)); break;
            case "broadcast":
                var receiver = DeviceHost.AppTypes<BroadcastReceiver>().FirstOrDefault(t => t.Name == Arg(1) || t.FullName == Arg(1));
                var b = receiver != null ? new Intent(Android.App.Application.Context, receiver) : new Intent(Arg(1));
                DeviceHost.Deliver(Extras(b, line.Split(' ').Skip(2)));
                break;
            case "date": DeviceHost.SetPickerDate(DateTime.Parse(Arg(1), CultureInfo.InvariantCulture)); break;
            case "time": var hm = TimeSpan.Parse(Arg(1), CultureInfo.InvariantCulture); DeviceHost.SetPickerTime(hm.Hours, hm.Minutes); break;
            case "shortcut": DeviceHost.LaunchShortcut(Arg(1)); break;
            case "view": DeviceHost.OpenLink(Arg(1)); break;
            case "alarms": for (int i = 0; i < DeviceHost.Alarms.Count; i++) Console.WriteLine($"alarm {i}: {DeviceHost.Alarms[i]}"); break;
            case "alarm": DeviceHost.FireAlarm(DeviceHost.Alarms[int.Parse(Arg(1))]); break;
            case "jobs": foreach (var j in DeviceHost.ScheduledJobs.Values) Console.WriteLine($"job {j.Id}: {j.Service.ClassName} every {TimeSpan.FromMilliseconds(j.IntervalMillis)}"); break;
            case "job": DeviceHost.FireJob(int.Parse(Arg(1))); break;
            case "notifications": for (int i = 0; i < DeviceHost.Notifications.Count; i++) Console.WriteLine($"notification {i}: {DeviceHost.Notifications[i]}"); break;
            case "notification": DeviceHost.TapNotification(DeviceHost.Notifications[int.Parse(Arg(1))]); break;
            case "widgets": Console.Write(DeviceHost.DescribeWidgets()); break;
            case "widget" when Arg(1) == "add": DeviceHost.AddWidget(DeviceHost.AppTypes<Android.Appwidget.AppWidgetProvider>().FirstOrDefault(t => t.Name == Arg(2)) ?? throw new InvalidOperationException("No widget provider " + Arg(2))); break;
            case "widget" when Arg(1) == "update": DeviceHost.UpdateWidgets(); break;
            case "widget" when Arg(1) == "tap": var w = Rest(2).Split(' '); DeviceHost.TapWidget(int.Parse(w[0]), w[1], w.Length > 2 ? int.Parse(w[2]) : -1); break;
            case "screen": break;
            case "wait": System.Threading.Thread.Sleep(int.Parse(Arg(1))); break;
            default: throw new InvalidOperationException("unknown command " + words[0] + "; type help");
        }
    }

    static Intent Extras(Intent intent, IEnumerable<string> pairs)
    {
        foreach (var pair in pairs.Where(p => p.Contains('=')))
        {
            var (key, value) = (pair[..pair.IndexOf('=')], pair[(pair.IndexOf('=') + 1)..]);
            var kind = key.Contains(':') ? key[(key.IndexOf(':') + 1)..] : "string";
            key = key.Split(':')[0];
            _ = kind switch
            {
                "int" => intent.PutExtra(key, int.Parse(value, CultureInfo.InvariantCulture)),
                "long" => intent.PutExtra(key, long.Parse(value, CultureInfo.InvariantCulture)),
                "bool" => intent.PutExtra(key, bool.Parse(value)),
                _ => intent.PutExtra(key, value),
            };
        }
        return intent;
    }
}
