/*
 * Plain media holder used for both file and audio items.
 */
using Android.Views;

namespace Diarium;

internal sealed class MediaListFileAudioViewHolder(View itemView, MeltaRo.RecyclerViewClickListener listener)
	: MediaListViewHolder(itemView, listener);
