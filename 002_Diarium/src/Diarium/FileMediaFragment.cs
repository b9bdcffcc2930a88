using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using MeltaRo;

namespace Diarium;

/// <summary>
/// Display an icon when cannot load any preview for file
/// </summary>
sealed class FileMediaFragment : MediaFragment
{
    /// <summary>
    /// Build logo preview
    /// </summary>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        FrameLayout layout = new(Context);
        // Icon edge length in dp, converted to rounded pixels for both width and height.
        const int SIZE = 32;
        ImageView image = new(Context);
        // The icon stays a fixed size, centered in a frame that fills the page.
        layout.AddView(image, new FrameLayout.LayoutParams(Tools.DpToPxRounded(SIZE), Tools.DpToPxRounded(SIZE)) { Gravity = GravityFlags.Center });
        image.SetImageResource(Media.SourceIcon);
        return layout;
    }
}
