using AndroidX.ViewPager2.Widget;

namespace MeltaRo;

/// <summary>
/// Forwards ViewPager2 page selection and scroll-state changes to the given delegates. When no
/// scroll delegate is given, scroll-state events are ignored.
/// </summary>
internal sealed class MyOnPageChangeCallback : ViewPager2.OnPageChangeCallback
{
	private readonly Action<int>? onPageSelected, onPageScrollStateChanged;

	public MyOnPageChangeCallback(Action<int> pageSelectedCallback, Action<int>? pageScrollCallback = null)
	{
		onPageSelected = pageSelectedCallback;
		onPageScrollStateChanged = pageScrollCallback;
	}

	public override void OnPageSelected(int position) => onPageSelected?.Invoke(position);
	public override void OnPageScrollStateChanged(int state) => onPageScrollStateChanged?.Invoke(state);
}
