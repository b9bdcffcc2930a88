/*
 * Supplies the settings tabs to a ViewPager2. TabTitles fixes both the tab count and the tab
 * order, and CreateFragment builds a new fragment for each position in that same order.
 */
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;

namespace Diarium
{
	internal sealed class SettingsPagerAdapter(FragmentActivity activity) : FragmentStateAdapter(activity)
	{
		public static readonly int[] TabTitles =
		[
			Resource.String.settingsFragment_general,
			Resource.String.settingsFragment_database,
			Resource.String.settingsFragment_notifications,
			Resource.String.settingsFragment_feeds,
			Resource.String.tab_personalization
		];

		public override int ItemCount => TabTitles.Length;

		/// <summary>
		/// Each case must stay aligned with its TabTitles index; a title added without a matching
		/// case throws when its tab is created.
		/// </summary>
		public override Fragment CreateFragment(int position) => position switch
		{
			0 => new GeneralSettingsFragment(),
			1 => new DatabaseSettingsFragment(),
			2 => new NotificationSettingsFragment(),
			3 => new FeedSettingsFragment(),
			4 => new PersonalizationFragment(),
			_ => throw new Exception("invalid index " + position)
		};
	}
}
