// Stand-in for Android.Provider (Mono.Android): the calendar provider's uris and column names the app queries
// (ContentResolver answers from the rows the device holds: content/com.android.calendar/calendars.json and
// instances_when.json under the data folder), and ContactsContract.CommonDataKinds, which the app imports
// statically and names nothing real from.
using Android.Runtime;

namespace Android.Provider
{
    [Register("android/provider/CalendarContract", DoNotGenerateAcw = true)]
    public sealed partial class CalendarContract : Java.Lang.Object
    {
        public const string Authority = "com.android.calendar";
        public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://" + Authority);

        [Register("android/provider/CalendarContract$Calendars", DoNotGenerateAcw = true)]
        public sealed partial class Calendars : Java.Lang.Object
        {
            public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://" + Authority + "/calendars");

            public static partial class InterfaceConsts
            {
                /// <summary>
                /// Only these columns are defined here. The real InterfaceConsts carries many more
                /// of the calendar provider's columns; the names and values shown here match those.
                /// </summary>
                public const string Id = "_id";
                public const string AccountName = "account_name";
                public const string AccountType = "account_type";
                public const string CalendarColor = "calendar_color";
                public const string CalendarDisplayName = "calendar_displayName";
                public const string Visible = "visible";
            }
        }

        [Register("android/provider/CalendarContract$Instances", DoNotGenerateAcw = true)]
        public sealed partial class Instances : Java.Lang.Object
        {
            /// <summary>Instances between two times: append begin and end (milliseconds) to this uri.</summary>
            public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://" + Authority + "/instances/when");
            public const string Begin = "begin";
            public const string End = "end";
            public const string EventId = "event_id";

            public static partial class InterfaceConsts
            {
                public const string Id = "_id";
                public const string Title = "title";
                public const string AllDay = "allDay";
                public const string DisplayColor = "displayColor";
                public const string CalendarId = "calendar_id";
                public const string CalendarColor = "calendar_color";
                public const string AccountName = "account_name";
            }
        }
    }

    [Register("android/provider/ContactsContract", DoNotGenerateAcw = true)]
    public sealed partial class ContactsContract : Java.Lang.Object
    {
        [Register("android/provider/ContactsContract$CommonDataKinds", DoNotGenerateAcw = true)]
        public sealed partial class CommonDataKinds : Java.Lang.Object
        {
        }
    }
}
