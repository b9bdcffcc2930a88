/*
 * Adapter and view holder for the attachment grid. The adapter picks one of two item layouts
 * depending on whether an attachment has a thumbnail, derives a stable id from the media id, and
 * replaces its whole list on UpdateData. Each holder remembers which media it shows and owns a
 * cancellation source for the running Glide load. ClearView cancels that load when the
 * RecyclerView recycles the holder.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Java.Interop;
using Java.Util.Concurrent;
using MeltaRo;
using static Android.Resource;
using static MeltaRo.Tools;

namespace Diarium;

internal sealed class AttachmentsGridAdapter(RequestManager glide, RecyclerViewClickListener listener) : RecyclerView.Adapter
{
    List<DiaryAttachment> attachments;

    /// <summary>
    /// Stays at zero until UpdateData supplies a list, so the grid starts empty.
    /// </summary>
    public override int ItemCount => attachments?.Count ?? 0;

    /// <summary>
    /// Only the first eight bytes of the Guid's byte array become the stable item id.
    /// </summary>
    public override long GetItemId(int position) => BitConverter.ToInt64(attachments[position].DiaryMediaId.ToByteArray());

    /// <summary>
    /// View type 1 selects the image layout in OnCreateViewHolder, and 0 selects the icon-and-name
    /// layout.
    /// </summary>
    public override int GetItemViewType(int position) => attachments[position].HasThumbnail ? 1 : 0;

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        var i = LayoutInflater.From(parent.Context);
        var color = viewType == 1 ? Resource.Layout.list_item_attachment_image : Resource.Layout.list_item_attachment;
        return new AttachmentHolder(i.Inflate(color, parent, false), glide, listener);
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) => ((AttachmentHolder)holder).BindView(attachments[position]);

    public override void OnViewRecycled(Java.Lang.Object holder)
    {
        base.OnViewRecycled(holder);
        ((AttachmentHolder)holder).ClearView();
    }

    public void UpdateData(List<DiaryAttachment> allMedia)
    {
        attachments = allMedia;
        // Rebinds everything with no per-item diff; the stable ids let the RecyclerView keep
        // matching views to items.
        NotifyDataSetChanged();
    }
}

internal sealed class AttachmentHolder(View itemView, RequestManager glide, RecyclerViewClickListener listener) : ClickableViewHolder(itemView, listener, true)
{
    /// <summary>
    /// Grid cell width in dp; AttachmentsFragment divides the screen width by it to get the column
    /// count.
    /// </summary>
    public const int ItemWidth = 160;

    readonly ImageView image = itemView.FindViewById<ImageView>(Resource.Id.image);
    readonly ImageView videoCircle = itemView.FindViewById<ImageView>(Resource.Id.videoCircle);
    readonly LinearLayout dateWrapper = itemView.FindViewById<LinearLayout>(Resource.Id.dateWrapper);
    readonly TextView name = itemView.FindViewById<TextView>(Resource.Id.name);
    readonly TextView date1 = itemView.FindViewById<TextView>(Resource.Id.date1);
    readonly TextView date2 = itemView.FindViewById<TextView>(Resource.Id.date2);
    Guid boundMediaId;
    CancellationTokenSource cts;

    public void BindView(DiaryAttachment media)
    {
        // Skips rebinding when the holder already shows this media. Only the thumbnail branch
        // records the id, so icon items are redrawn on every bind.
        if (boundMediaId == media.DiaryMediaId)
            return;

        if (media.HasThumbnail)
        {
            boundMediaId = media.DiaryMediaId;
            // A fresh token for each thumbnail load lets ClearView cancel it when the holder is
            // recycled.
            cts = new CancellationTokenSource();
            videoCircle.Visibility = SetVisible(media.IsVideo);
            media.WithGlide(glide, image, true, cts.Token);
        }
        else
        {
            image.SetImageResource(media.SourceIcon);
            name.Text = media.AttachmentName;
        }

        // The day and month label appears only on attachments flagged FirstIndex; date1 takes the
        // day of the entry's date id.
        dateWrapper.Visibility = SetVisible(media.FirstIndex);
        if (media.FirstIndex)
        {
            date1.Text = media.DiaryEntryId.Day.ToString();
            date2.Text = media.Month;
        }
    }

    public void ClearView()
    {
        glide.Clear(image);
        cts?.Cancel();
        cts?.Dispose();
        // Resetting the id makes the next BindView load again, even for the same media.
        boundMediaId = Guid.Empty;
    }
}
