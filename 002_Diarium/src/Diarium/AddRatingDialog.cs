/*
 * Shows five star images in a Material alert dialog and sets the entry's rating from where the
 * user touches or drags across them. Each touch event writes the rating to the hosting
 * DetailsActivity's entry and refreshes the activity right away, and lifting the finger closes the
 * dialog. The clear button sets the rating to zero in the same way. InflateStars is public and
 * static, so the star row can be built without a dialog instance.
 */
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Color;
using Google.Android.Material.Dialog;
using static Diarium.DetailsActivity;
using static MeltaRo.Tools;

namespace Diarium;

/// <summary>
/// Opens a dialog for picking the entry rating.
/// </summary>
internal sealed class AddRatingDialog : AndroidX.Fragment.App.DialogFragment, View.IOnTouchListener
{
	private DetailsActivity activity;
	private ImageView[] stars;

	public override Dialog OnCreateDialog(Bundle savedInstanceState)
	{
		LinearLayout view = new(Activity);
		view.SetPadding(0, DpToPxRounded(12), 0, 0);
		view.SetGravity(GravityFlags.CenterHorizontal);
		view.SetOnTouchListener(this);

		// The stars use the theme's primary color at full opacity. The array is kept so that
		// OnTouch can read the stars' positions on screen.
		stars = InflateStars(view, Resource.Attribute.colorPrimary, 1f);
		// The cast gives null if the host is not a DetailsActivity, and the next line would then
		// throw.
		activity = Activity as DetailsActivity;
		SetRating(activity.Entry.Rating);

		return new MaterialAlertDialogBuilder(Activity)
			.SetTitle(Resource.String.mood)
			.SetView(view)
			.SetPositiveButton(Resource.String.done)
			.SetNegativeButton(Resource.String.clear, (_, _) =>
			{
				activity.Entry.SetRating(0);
				activity.SetRating();
			})
			.Create();
	}

	/// <summary>
	/// Adds five content-sized ImageViews to the layout in order, so index 0 is the star on the
	/// start side. A weight of 0 keeps them packed, while a positive weight spreads them across the
	/// row.
	/// </summary>
	public static ImageView[] InflateStars(LinearLayout view, int colorResource, float alpha, float weight = 0)
	{
		ColorStateList tintColor = MaterialColors.GetColorStateListOrNull(view.Context, colorResource);
		ImageView[] stars = new ImageView[5];

		for (int i = 0; i < stars.Length; i++)
		{
			ImageView star = new(view.Context)
			{
				Alpha = alpha,
				ImageTintList = tintColor
			};

			stars[i] = star;

			view.AddView(star, new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent,
				LinearLayout.LayoutParams.WrapContent)
			{ Weight = weight });
		}

		return stars;
	}

	private void SetRating(int value)
	{
		foreach ((int index, ImageView star) in stars.Index())
		{
			// A star is filled when its index is below the value: 3 fills indexes 0 to 2, and 0
			// leaves all outlined.
			star.SetImageResource(value > index ? Resource.Drawable.round_star_rate_24 : Resource.Drawable.round_star_outline_rate_24);
		}
	}

	public bool OnTouch(View v, MotionEvent e)
	{
		// In RTL the first star sits on the right, so width and x are measured leftward from its
		// right edge.
		bool isRtl = v.Resources.Configuration.LayoutDirection == LayoutDirection.Rtl;
		int width = isRtl ? stars[0].Right - stars[^1].Left : stars[^1].Right - stars[0].Left;
		double x = Math.Clamp(isRtl ? stars[0].Right - e.GetX() : e.GetX() - stars[0].Left, -0.9, width);
		// Star n counts once the touch is 10% into its slot. For width 500, x = 210 gives
		// 5*210/500 + 0.9 = 3.0, which is 3, and x = 20 gives 1.1, which is 1. The clamps keep the
		// result between 0 and 5.
		int value = (int)Math.Clamp(value: 5 * x / width + 0.9, min: 0, max: 5);

		SetRating(value);
		activity.Entry.SetRating(value);
		activity.SetRating();

		if (e.ActionMasked == MotionEventActions.Up)
		{
			// The listener is removed on lift so that no later event changes the rating while the
			// dialog closes.
			v.SetOnTouchListener(null);
			DismissAllowingStateLoss();
		}

		// Consuming the event keeps the move and up events of the gesture coming to this listener.
		return true;
	}
}
