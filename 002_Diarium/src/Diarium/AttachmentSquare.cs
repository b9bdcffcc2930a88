/*
 * Card view that always lays itself out as a square, so a grid column's width sets both its width
 * and its height.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Media3.Common;
using AndroidX.Media3.ExoPlayer;
using AndroidX.Media3.UI;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using Google.Android.Material.Card;
using Java.Interop;
using Java.Util.Concurrent;
using MeltaRo;
using static Android.Resource;
using static MeltaRo.Tools;
using AView = Android.Views.View;
using Debug = System.Diagnostics.Debug;

namespace Diarium;

[Register("zenvafen.diarium.AttachmentSquare")]
sealed class AttachmentSquare(Context context, IAttributeSet attrs) : MaterialCardView(context, attrs)
{
    /// <summary>
    /// Passing the width spec as the height spec as well makes the card as tall as it is wide; a
    /// 160-pixel-wide column gives a 160-pixel-tall card.
    /// </summary>
    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => base.OnMeasure(widthMeasureSpec, widthMeasureSpec);
}
