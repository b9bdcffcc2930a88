/*
 * Base RecyclerView adapter that exposes item click and long-click as events. Subclasses call
 * OnClick or OnLongClick with the view and the adapter position.
 */
using System;
using AndroidX.RecyclerView.Widget;
using Android.Views;

namespace MeltaRo
{
	public class RecyclerClickEventArgs : EventArgs
	{
		public View View { get; set; }
		public int Position { get; set; }
	}

	public abstract class BaseRecycleViewAdapter : RecyclerView.Adapter
	{
		public event EventHandler<RecyclerClickEventArgs> ItemClick;
		public event EventHandler<RecyclerClickEventArgs> ItemLongClick;

		protected void OnClick(RecyclerClickEventArgs args)
		{
			// Clicks reporting NoPosition are dropped, so handlers only ever receive a real
			// position.
			if (args.Position != RecyclerView.NoPosition)
				ItemClick?.Invoke(this, args);
		}

		protected void OnLongClick(RecyclerClickEventArgs args)
		{
			if (args.Position != RecyclerView.NoPosition)
				ItemLongClick?.Invoke(this, args);
		}
	}
}
