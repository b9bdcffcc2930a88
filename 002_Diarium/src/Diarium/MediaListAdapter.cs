/*
 * Binds a collection of diary media into a RecyclerView and picks one of three holder layouts from
 * each item's Type, which doubles as the view type. File and audio items get an icon and full
 * name. Strava map items get a colored source badge and a route that MapViewHolder draws. All
 * other items are images loaded through Glide, with an optional source badge, caption and video
 * marker. When a holder is recycled, its image load is cleared or its map is torn down, so the
 * next bind starts fresh.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Google.Android.Material.Color;
using Google.Android.Material.ImageView;
using MeltaRo;
using System.Collections.ObjectModel;
using static MeltaRo.Tools;

namespace Diarium
{
	internal sealed class MediaListAdapter(ObservableCollection<DiaryMedia> items, RequestManager glide,
		RecyclerViewClickListener2 listener) : RecyclerView.Adapter
	{
		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			LayoutInflater inflater = LayoutInflater.From(parent.Context!);
			// viewType is the Type value that GetItemViewType returned, cast back to MediaType;
			// any kind other than audio, file or Strava map gets the image layout.
			switch ((MediaType)viewType)
			{
				case MediaType.Audio or MediaType.File:
					return new MediaListFileAudioViewHolder(inflater.Inflate(Resource.Layout.media_items_file, parent, false),
						listener);

				case MediaType.Strava_Map:
					return new MapViewHolder(inflater.Inflate(Resource.Layout.media_items_map, parent, false), listener);

				default:
					return new MediaListImageViewHolder(inflater.Inflate(Resource.Layout.media_items_image, parent, false),
						listener);
			}
		}

		/// <summary>
		/// Because the view type is the media kind, RecyclerView only hands a holder to items of
		/// the same kind, which the type checks in OnBindViewHolder rely on.
		/// </summary>
		public override int GetItemViewType(int position) => items[position].Type;

		public override void OnViewRecycled(Java.Lang.Object holder)
		{
			base.OnViewRecycled(holder);

			// Clearing Glide on the image cancels a pending load so it cannot land in the reused
			// view; MapViewHolder.Clear drops its GoogleMap, so the next LoadPath creates a new
			// map.
			if (holder is MediaListImageViewHolder media)
				glide.Clear(media.Image);
			else if (holder is MapViewHolder mapHolder)
				mapHolder.Clear();
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			DiaryMedia item = items[position];

			if (holder is MediaListFileAudioViewHolder icons)
			{
				icons.Image.SetImageResource(item.SourceIcon);
				icons.Text.Text = item.FullName;
			}
			else if (holder is MapViewHolder map)
			{
				map.SourceIcon.SetImageResource(item.SourceIcon);
				SetSourceBackground(map.SourceIcon, item);
				// Map items must carry a non-null ImageUri, which LoadPath decodes into the route
				// points.
				map.LoadPath(item.ImageUri!);
			}
			else if (holder is MediaListImageViewHolder image)
			{
				// The badge image and caption are set only when flagged; the visibility lines
				// below hide these views in the other cases.
				if (item.ShowSourceIcon)
					image.SourceIcon.SetImageResource(item.SourceIcon);

				if (item.IsSocialMedia)
					image.Text.Text = item.Name;

				item.WithGlide(glide, image.Image, true);
				SetSourceBackground(image.SourceIcon, item);

				image.Text.Visibility = SetVisible(item.HasText);
				image.SourceIcon.Visibility = SetVisible(item.ShowSourceIcon);
				image.VideoCircle.Visibility = SetVisible(item.IsVideo);
			}
		}

		/// <summary>
		/// With an explicit background color, the badge is filled with it and tinted white for dark
		/// colors, or else the accent-container role derived from that color. With no color but a
		/// visible badge, it uses the app accent with the on-primary tint. Otherwise the badge is
		/// left unchanged.
		/// </summary>
		private static void SetSourceBackground(ShapeableImageView icon, DiaryMedia item)
		{
			string? bg = item.BackgroundColor;
			if (bg != null)
			{
				Color color = MeltaRo.Tools.GetColor(bg);
				icon.SetBackgroundColor(color);
				icon.ImageTintList = MeltaRo.ColorHelper.ToColorStateList(item.DarkColor ?
					Color.White : new(MaterialColors.GetColorRoles(color, false).AccentContainer));
			}
			else if (item.ShowSourceIcon)
			{
				icon.SetBackgroundColor(App.AccentColor);
				icon.ImageTintList = Helper.ColorOnPrimary;
			}
		}

		public override int ItemCount => items.Count;
	}

	/// <summary>
	/// Shared base for the media holders; it finds the image view and the Text1 label that each
	/// media layout provides.
	/// </summary>
	internal class MediaListViewHolder : MeltaRo.ClickableViewHolder
	{
		public Android.Widget.ImageView Image { get; }

		public Android.Widget.TextView Text { get; }

		public MediaListViewHolder(View itemView, MeltaRo.RecyclerViewClickListener listener) : base(itemView, listener, true)
		{
			Image = itemView.FindViewById<Android.Widget.ImageView>(2131362283)!;
			Text = itemView.FindViewById<Android.Widget.TextView>(Android.Resource.Id.Text1)!;
		}
	}

	/// <summary>
	/// The image holder adds the source badge and the circle overlay shown for videos.
	/// </summary>
	internal sealed class MediaListImageViewHolder(View itemView, RecyclerViewClickListener listener)
		: MediaListViewHolder(itemView, listener)
	{
		public ShapeableImageView SourceIcon { get; } = itemView.FindViewById<ShapeableImageView>(Resource.Id.media_image_sourceIcon)!;

		public Android.Widget.ImageView VideoCircle { get; } = itemView.FindViewById<Android.Widget.ImageView>(Resource.Id.media_image_circle)!;
	}
}
