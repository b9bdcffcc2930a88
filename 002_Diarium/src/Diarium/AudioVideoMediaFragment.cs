/*
 * Plays one media item in a PlayerView that fills the fragment, with an ExoPlayer that is built
 * when the view is created and released when it is destroyed. The controller's visibility drives
 * the host activity's system bars, and the player is paused whenever the fragment pauses.
 */
using Android.OS;
using Android.Views;
using AndroidX.Media3.Common;
using AndroidX.Media3.ExoPlayer;
using AndroidX.Media3.UI;
using AndroidX.Fragment.App;
using MeltaRo;

namespace Diarium;

/// <summary>
/// Fragment playing audio or video in fullscreen
/// </summary>
sealed class AudioVideoMediaFragment : MediaFragment
{
    private IExoPlayer player;
    private PlayerView playerView;

    /// <summary>
    /// Build PlayerView and load media
    /// </summary>
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // Controls hide on touch only for video, so audio keeps them on screen.
        playerView = new(Context)
        {
            ControllerHideOnTouch = Media.IsVideo,
            Player = player = new ExoPlayerBuilder(Context).Build()
        };
        // System bars are shown while the controller is not fully visible, and hidden while it is.
        playerView.ControllerVisibility += (s, _) =>
        {
            PlayerView v = s as PlayerView;
            if (v.Context is MediaActivity media)
                media.SetSystemBarVisibility(!v.IsControllerFullyVisible);
        };

        if (Media.IsCameraRoll)
            player.SetMediaItem(new MediaItem.Builder().SetUri(Media.FilePath).Build());
        else
        {
            // Other media is first written out to a temporary file, so the player gets a path to
            // load.
            string path = Tools.CreateTempFile(Media.FullName, Media.GetData());
            player.SetMediaItem(new MediaItem.Builder().SetUri(path).Build());
        }

        player.Prepare();
        return playerView;
    }

    /// <summary>
    /// Show player controller
    /// </summary>
    public override void OnResume()
    {
        base.OnResume();
        playerView.ShowController();
        if (Activity is MediaActivity media)
            media.SetSystemBarVisibility(false);
    }

    /// <summary>
    /// Pause media player
    /// </summary>
    public override void OnPause()
    {
        base.OnPause();
        player.Pause();
    }

    /// <summary>
    /// Stop and release media player
    /// </summary>
    public override void OnDestroyView()
    {
        base.OnDestroyView();
        // A new player is built on each view creation, so each one is released here.
        player.Stop();
        player.Release();
        playerView.Player = null;
    }
}
