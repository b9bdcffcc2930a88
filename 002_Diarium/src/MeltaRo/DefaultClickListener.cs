/*
 * Adapts a plain callback into an Android click listener, invoking it on each click and ignoring
 * the view.
 */
using MeltaRo;
using System;
namespace MeltaRo
{
	internal sealed class DefaultClickListener : Java.Lang.Object, Android.Views.View.IOnClickListener
	{
		private readonly Action action;
		public DefaultClickListener(Action callback)
		{
			action = callback;
		}
		public void OnClick(Android.Views.View view)
		{
			action.Invoke();
		}
	}
}
