/*
 * List preference whose bound layout holds a button with the id button; clicking that button opens
 * a fixed weather data attribution web page.
 */
using Android.Views;
using AndroidX.Preference;
using Google.Android.Material.Button;

namespace Diarium;

[Android.Runtime.Register("diarium.WeatherPreference")]
sealed class WeatherPreference(Android.Content.Context context, Android.Util.IAttributeSet? attrs) : ListPreference(context, attrs), View.IOnClickListener
{
	public override void OnBindViewHolder(PreferenceViewHolder holder)
	{
		base.OnBindViewHolder(holder);
		((holder.FindViewById(Resource.Id.button) as MaterialButton)!).SetOnClickListener(this);
	}

	public void OnClick(View? v)
	{
		MeltaRo.Tools.LaunchUri("https://weatherkit.apple.com/legal-attribution.html");
	}
}
