/*
 * Lets the user change an entry's date and time through two fields that open Material date and
 * time pickers, starting from the entry's DiaryEntryId ticks. Both picker callbacks replace part
 * of the local pickedDate. The date picker keeps the time of day, and the time picker keeps the
 * date. The value is passed to DetailsActivity.DateTimePicked only when Done is pressed, and it is
 * dropped if the host is not a DetailsActivity.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Google.Android.Material.DatePicker;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using Google.Android.Material.TimePicker;
using MeltaRo;
using static Diarium.Helper;
using static MeltaRo.Localized;
using static MeltaRo.Tools;

namespace Diarium;

internal sealed class ChangeDateTimeDialog : AndroidX.Fragment.App.DialogFragment
{
	const string DATE_TICKS = "DATE_TICKS";

	public static ChangeDateTimeDialog NewInstance(DiaryEntry entry) =>
		new() { Arguments = new Bundle(1).WithLong(DATE_TICKS, entry.DiaryEntryId.Ticks) };

	public override Dialog OnCreateDialog(Bundle savedInstanceState)
	{
		View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.datetime_change_dialog, null);

		// A DateTime built from ticks alone has Kind Unspecified, whatever kind the entry's value
		// had.
		DateTime pickedDate = new(Arguments.GetLong(DATE_TICKS));
		DateTime minDate = MinDateTime(pickedDate, App.MinDateUtc);
		DateTime maxDate = MaxDateTime(pickedDate, App.MaxDateUtc);

		// Date picker.
		MaterialAutoCompleteTextView datePicker = view.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.date_btn);
		datePicker.Text = pickedDate.ToShortDateWithWeekday();
		datePicker.Click += delegate
		{
			// The picker opens on the current selection and is limited to the range between
			// minDate and maxDate.
			MaterialDatePicker picker = MaterialDatePicker.Builder.DatePicker()
				.SetSelection(pickedDate.ToAndroidMillis())
				.SetCalendarConstraints(new CalendarConstraints.Builder()
				.SetFirstDayOfWeek((int)Settings.FirstDayOfWeek + 1)
				.SetStart(minDate.ToAndroidMillis())
				.SetEnd(maxDate.ToAndroidMillis())
				.Build())
				.Build();
			picker.AddOnPositiveButtonClickListener(new DatePickerResultListener((start, end) =>
			{
				// Only the day of the picked start is used, and the earlier time of day is added
				// back. A 14:30 value moved to another day stays at 14:30.
				pickedDate = start.Date + pickedDate.TimeOfDay;
				datePicker.Text = pickedDate.ToShortDateWithWeekday();
			}));
			// The picker is shown with the child fragment manager, so it is tied to this dialog.
			picker.Show(ChildFragmentManager, picker.ToString());
		};

		// Time picker.
		MaterialAutoCompleteTextView timePicker = view.FindViewById<MaterialAutoCompleteTextView>(Resource.Id.time_btn);
		timePicker.Text = pickedDate.ToShortTimeStringFixed();
		timePicker.Click += delegate
		{
			Google.Android.Material.TimePicker.MaterialTimePicker picker = new Google.Android.Material.TimePicker.MaterialTimePicker.Builder()
				.SetTimeFormat(Is24hFormat ? TimeFormat.Clock24h : TimeFormat.Clock12h)
				.SetHour(pickedDate.Hour)
				.SetMinute(pickedDate.Minute)
				.Build();
			picker.AddOnPositiveButtonClickListener(new OnClickListener(delegate
			{
				// Seconds and smaller parts are reset: 14:30:45 changed to 9:15 becomes 09:15:00.
				pickedDate = pickedDate.Date + new TimeSpan(picker.Hour, picker.Minute, 0);
				timePicker.Text = pickedDate.ToShortTimeStringFixed();
			}));
			picker.Show(ChildFragmentManager, picker.ToString());
		};

		return SetNegativeButton(new MaterialAlertDialogBuilder(Activity)
			.SetView(view)
			.SetTitle(Resource.String.select_date_and_time)
			.SetPositiveButton(Resource.String.done, (_, _) => (Activity as DetailsActivity)?.DateTimePicked(pickedDate)), Resource.String.cancel)
			.Create();
	}
}
