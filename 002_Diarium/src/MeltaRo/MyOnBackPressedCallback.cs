using AndroidX.Activity;

namespace MeltaRo;

/// <summary>
/// Enabled from creation, so it catches back presses and runs the given action.
/// </summary>
internal sealed class MyOnBackPressedCallback(Action callback) : OnBackPressedCallback(true)
{
	private readonly Action callback = callback;

	public override void HandleOnBackPressed() => callback();
}
