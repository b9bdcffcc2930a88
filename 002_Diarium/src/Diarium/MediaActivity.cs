using AndroidX.Core.View;
using Google.Android.Material.AppBar;
using MeltaRo;

namespace Diarium;

/// <summary>
/// The media viewer: pages through an entry's media (its attachments and the day's suggestions)
/// full screen, starting at the one tapped; pictures show as images, sounds and videos in a player,
/// other files as their icon. The pages find their media by id (GetMediaForId).
/// </summary>
[Activity(Theme = "@style/MyTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
sealed class MediaActivity : AppCompatActivity
{
    const string DateExtra = "date";
    const string PositionExtra = "position";

    /// <summary>
    /// The media the editor hands over (it may hold suggestions that are not stored); without them,
    /// as after the app was restarted, the entry's stored attachments are read.
    /// </summary>
    static List<DiaryMedia> handedOver;

    List<DiaryMedia> media;
    ViewPager2 pager;
    MaterialToolbar toolbar;

    /// <summary>
    /// Opens the viewer on one of the entry's media.
    /// </summary>
    public static Intent GetIntent(Context context, DiaryEntry entry, DiaryMedia selected)
    {
        handedOver = entry.AllMedia.ToList();
        return new Intent(context, typeof(MediaActivity))
            .PutExtra(DateExtra, entry.DiaryEntryId.Ticks)
            .PutExtra(PositionExtra, Math.Max(0, handedOver.IndexOf(selected)));
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        EdgeToEdge.Enable(this);
        SetContentView(Resource.Layout.activity_media);

        DateTime date = new(Intent.GetLongExtra(DateExtra, 0));
        media = handedOver?.Where(x => x.DiaryEntryId == date || x.DiaryEntry?.DiaryEntryId == date).ToList();
        if (media == null || media.Count == 0)
            media = DatabaseHelper.LoadMedia(new DiaryEntry(date), false, false).ToList();

        // Pages are found by id: suggestions keep the id the device gave them, attachments get
        // negative ids of their own.
        long next = -1;
        foreach (DiaryMedia item in media.Where(x => x.Id == 0))
            item.Id = next--;

        toolbar = FindViewById<MaterialToolbar>(Resource.Id.toolbar);
        toolbar.NavigationClick += (_, _) => Finish();
        Tools.SetWindowInsetsListener(toolbar, (v, insets) => toolbar.SetPadding(insets.Left, insets.Top, insets.Right, 0));

        pager = FindViewById<ViewPager2>(Resource.Id.media_pager);
        pager.Adapter = new MediaPagerAdapter(this, media);
        pager.RegisterOnPageChangeCallback(new MyOnPageChangeCallback(ShowTitle));

        int position = Math.Clamp(savedInstanceState?.GetInt(PositionExtra) ?? Intent.GetIntExtra(PositionExtra, 0), 0, Math.Max(0, media.Count - 1));
        pager.SetCurrentItem(position, false);
        ShowTitle(position);

        if (media.Count == 0)
            Finish();
    }

    protected override void OnSaveInstanceState(Bundle outState)
    {
        base.OnSaveInstanceState(outState);
        outState.PutInt(PositionExtra, pager.CurrentItem);
    }

    void ShowTitle(int position)
    {
        if (position < 0 || position >= media.Count)
            return;
        DiaryMedia item = media[position];
        toolbar.Title = string.IsNullOrEmpty(item.Name) ? item.DiaryEntryId.ToString("g", Tools.CurrentCulture) : item.FullName;
        toolbar.Subtitle = $"{position + 1} / {media.Count}";
    }

    /// <summary>
    /// The media of a page.
    /// </summary>
    public DiaryMedia GetMediaForId(long id) => media.FirstOrDefault(x => x.Id == id);

    /// <summary>
    /// Shows or hides the status and navigation bars and the toolbar (a player shows them while its
    /// controls are hidden, a tap on a picture toggles them).
    /// </summary>
    public void SetSystemBarVisibility(bool visible)
    {
        var controller = WindowCompat.GetInsetsController(Window, Window.DecorView);
        if (visible)
            controller.Show(WindowInsetsCompat.Type.SystemBars());
        else
            controller.Hide(WindowInsetsCompat.Type.SystemBars());
        toolbar.Visibility = visible.SetVisible();
    }

    /// <summary>
    /// Whether the bars are shown.
    /// </summary>
    public bool SystemBarsVisible => toolbar.Visibility == ViewStates.Visible;
}

/// <summary>
/// A page of the media viewer that shows a picture; a tap shows or hides the bars.
/// </summary>
sealed class ImageMediaFragment : MediaFragment
{
    ImageView image;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        image = new ImageView(Context) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
        image.SetScaleType(ImageView.ScaleType.FitCenter);
        if (Media != null)
            Media.WithGlide(Bumptech.Glide.Glide.With(this), image, false);
        image.Click += (_, _) =>
        {
            if (Activity is MediaActivity activity)
                activity.SetSystemBarVisibility(!activity.SystemBarsVisible);
        };
        return image;
    }

    public override void OnDestroyView()
    {
        if (image != null)
            Bumptech.Glide.Glide.With(this).Clear(image);
        base.OnDestroyView();
    }
}
