/*
 * Shows a list of buttons for choosing another diary program to migrate from. Every button uses
 * the same handler, which hands the pressed button's text to the hosting SettingsActivity's
 * MigrateFrom and then closes the dialog, so it only works when shown from SettingsActivity.
 */
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using MeltaRo;

namespace Diarium;

sealed class MigrationDialog : DialogFragment
{
	public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle? savedInstanceState)
	{
		var view = LayoutInflater.From(Activity)!.Inflate(Resource.Layout.migration, null);
		view.FindViewById<Button>(Resource.Id.labrador)!.Click += Btn_Click;
		view.FindViewById<Button>(Resource.Id.diarmimi)!.Click += Btn_Click;
		view.FindViewById<Button>(Resource.Id.penultima)!.Click += Btn_Click;
		view.FindViewById<Button>(Resource.Id.ekriturDairy)!.Click += Btn_Click;
		view.FindViewById<Button>(Resource.Id.winlifer)!.Click += Btn_Click;
		view.FindViewById<Button>(Resource.Id.journal)!.Click += Btn_Click;
		view.FindViewById<Button>(Resource.Id.feelN)!.Click += Btn_Click;
		view.FindViewById<Button>(Resource.Id.noJournal)!.Click += Btn_Click;

		return new MaterialAlertDialogBuilder(Activity!)
			.SetTitle(Resource.String.selectOtherPrograms!)
			.SetView(view)
			.SetNegativeButton(Resource.String.cancel)!
			.Create()!;
	}

	void Btn_Click(object? sender, EventArgs e)
	{
		(Activity as SettingsActivity)!.MigrateFrom(((sender as Button)!).Text!);
		DismissAllowingStateLoss();
	}
}
