/*
 * Slides a bottom toolbar in and out and adjusts bottom paddings in step with the soft keyboard's
 * inset animation, ignoring any animation that doesn't include the IME type. OnPrepare records the
 * current paddings. OnStart reads the final root insets to set the target paddings and whether the
 * keyboard ends up visible. OnProgress passes each interpolated fraction to SetState. OnEnd posts
 * one last SetState at fraction 1, using the keyboard visibility read at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Diarium;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using MeltaRo;

#nullable enable

namespace Diarium
{
	internal sealed class KeyboardAnimator(View view, HorizontalScrollView toolbar, ScrollView scrollView) : WindowInsetsAnimationCompat.Callback(
		WindowInsetsAnimationCompat.Callback.DispatchModeStop
		)
	{
		public static readonly int TypeMask_Ime = WindowInsetsCompat.Type.Ime();

		public static readonly int ToolbarHeight = MeltaRo.Tools.DpToPxRounded(48);

		View view = view;
		HorizontalScrollView toolbar = toolbar;
		ScrollView scrollView = scrollView;

		/// <summary>
		/// Start values are captured in OnPrepare and end values in OnStart; SetState interpolates
		/// linearly between them.
		/// </summary>
		float startPadding_view, endPadding_view;
		float startPadding_sv, endPadding_sv;

		/// <summary>
		/// Set in OnStart from the final insets, so it describes where the running animation is
		/// heading.
		/// </summary>
		bool imeExpanding;

		/// <summary>
		/// True only between OnPrepare and OnStart of an IME animation.
		/// </summary>
		public bool IsPreparing { get; private set; }

		public override void OnPrepare(WindowInsetsAnimationCompat animation)
		{
			if ((animation.TypeMask & TypeMask_Ime) == 0)
				return;

			IsPreparing = true;

			startPadding_view = view.PaddingBottom;
			startPadding_sv = scrollView.PaddingBottom;
		}

		public override WindowInsetsAnimationCompat.BoundsCompat OnStart(WindowInsetsAnimationCompat animation, WindowInsetsAnimationCompat.BoundsCompat bounds)
		{
			if ((animation.TypeMask & TypeMask_Ime) == 0)
				return bounds;

			IsPreparing = false;

			// final insets after animation:
			var windowInsets = ViewCompat.GetRootWindowInsets(view)!;

			var insets = windowInsets.GetInsets(TypeMask_Ime)!;

			// The keyboard's final bottom inset becomes the outer view's target bottom padding.
			endPadding_view = insets.Bottom;

			// The scroll view's target padding is the bottom inset of
			// WindowInsetsListener.TypeMask left after the IME inset is subtracted.
			if (insets.Bottom >= 0)
				endPadding_sv = windowInsets.Inset(insets).GetInsets(WindowInsetsListener.TypeMask)!.Bottom;

			imeExpanding = windowInsets.IsVisible(TypeMask_Ime);

			return bounds;
		}

		public override void OnEnd(WindowInsetsAnimationCompat animation)
		{
			if ((animation.TypeMask & TypeMask_Ime) == 0)
				return;

			// the callback is dispatched with the very last progress, but at the end
			// of an animation, progress will NOT always happen:
			view.Post(() => SetState(ViewCompat.GetRootWindowInsets(view)?.IsVisible(TypeMask_Ime) ?? false, 1));
		}

		public override WindowInsetsCompat OnProgress(WindowInsetsCompat windowInsets, IList<WindowInsetsAnimationCompat> runningAnimations)
		{
			var imeAnimation = runningAnimations.FirstOrDefault(a => (a.TypeMask & TypeMask_Ime) != 0);

			if (imeAnimation != null)
				SetState(imeExpanding, imeAnimation.InterpolatedFraction);

			return windowInsets;
		}

		void SetState(bool imeVisible, float fraction)
		{
			var toolbarParams = (RelativeLayout.LayoutParams)toolbar.LayoutParameters!;

			// Example with imeVisible true: fraction 0 gives factor 1, a margin of minus
			// ToolbarHeight and alpha 0; fraction 1 gives margin 0 and alpha 1. The toolbar
			// therefore rises into view as the keyboard opens, and the reverse happens when it
			// closes.
			float factor = imeVisible ? 1 - fraction : fraction;

			toolbarParams.SetMargins(0, 0, 0, (int)(factor * -ToolbarHeight));

			toolbar.Alpha = imeVisible ? fraction : 1 - fraction;
			toolbar.LayoutParameters = toolbarParams;

			// layout position will always either ascend or descend - don't update anything in the opposite case
			if (imeVisible != imeExpanding)
				return;

			// Example: start 0, end 800, fraction 0.25 gives a padding of 200.
			view.SetPadding(0, 0, 0, (int)(startPadding_view + (endPadding_view - startPadding_view) * fraction));
			scrollView.SetPadding(scrollView.PaddingLeft, 0, scrollView.PaddingRight, (int)(startPadding_sv + (endPadding_sv - startPadding_sv) * fraction));
		}
	}
}
