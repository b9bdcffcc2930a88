/*
 * Lists the device's calendars from the calendar content provider with a checkbox each, tinted in
 * the calendar's colour. Tapping a row flips its checkbox and toggles that calendar's ID through
 * SystemCalendar. The adapter reads the checked state back from SystemCalendar.IsCalendarVisible
 * whenever a row is drawn.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using MeltaRo;
using static MeltaRo.Localized;

namespace Diarium
{
    sealed class SelectCalendarsDialog : DialogFragment
    {
        /// <summary>
        /// Only these four columns are read; each index below comes from GetColumnIndexOrThrow,
        /// which throws if a column is absent.
        /// </summary>
        static readonly string[] calendarProjection = 
            ["_id", CalendarContract.Calendars.InterfaceConsts.CalendarColor, CalendarContract.Calendars.InterfaceConsts.AccountName, "name"];

        readonly List<SystemCalendar> calendars = [];

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.dialog_select_calendars, null);

            var cursor = Context.ContentResolver.Query(CalendarContract.Calendars.ContentUri, calendarProjection, null, null, null);
            // A null cursor leaves the list empty, and the dialog still opens.
            if (cursor is not null)
            {
                int idCol = cursor.GetColumnIndexOrThrow("_id");
                int nameCol = cursor.GetColumnIndexOrThrow("name");
                int colorCol = cursor.GetColumnIndexOrThrow(CalendarContract.Calendars.InterfaceConsts.CalendarColor);
                int accountNameCol = cursor.GetColumnIndexOrThrow(CalendarContract.Calendars.InterfaceConsts.AccountName);
                while (cursor.MoveToNext())
                    calendars.Add(new SystemCalendar
                    {
                        ID = cursor.GetInt(idCol).ToString(),
                        Name = cursor.GetString(nameCol) + " (" + cursor.GetString(accountNameCol) + ")",
                        Color = new Color(cursor.GetInt(colorCol)),
                    });
                // Closed once every row has been copied into the list.
                cursor.Close();
            }

            var calendarList = view.FindViewById<ListView>(Resource.Id.list_container);
            calendarList.Adapter = new CalendarSpinnerAdapter(Activity, calendars);
            calendarList.ItemClick += CalendarList_ItemClick;

            var dialog = new MaterialAlertDialogBuilder(Activity)
                .SetView(view)
                .SetTitle(Resource.String.which_calendars)
                .SetPositiveButton(Resource.String.close)
                .Create();

            return dialog;
        }

        void CalendarList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Make sure CheckBox receives our click, otherwise it might conflict with our list item click
            CheckBox checkBox = e.View.FindViewById<CheckBox>(Resource.Id.item_text);
            // The checkbox is flipped by hand, then the calendar's ID is toggled, keeping the box
            // and the stored state in step.
            checkBox.Checked = !checkBox.Checked;

            SystemCalendar.ToggleCalendarID(calendars[e.Position].ID);
        }
    }

    sealed class CalendarSpinnerAdapter : ArrayAdapter<SystemCalendar>
    {
        public CalendarSpinnerAdapter(Context context, IList<SystemCalendar> calendars) 
            : base(context, Resource.Layout.item_checkbox, Resource.Id.item_text, calendars) { }

        /// <summary>
        /// The base adapter inflates the checkbox row. The checkbox then gets the name, up to two
        /// lines, its saved visibility and the calendar colour as drawable tint.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var calendar = GetItem(position);
            var view = base.GetView(position, convertView, parent);

            CheckBox checkbox = view.FindViewById<CheckBox>(Resource.Id.item_text);
            checkbox.Text = calendar.Name;
            checkbox.Checked = SystemCalendar.IsCalendarVisible(calendar.ID);
            checkbox.SetMaxLines(2);
            checkbox.CompoundDrawableTintList = calendar.Color.ToColorStateList();
            return view;
        }
    }
}
