/*
 * Wraps an Aztec rich-text editor and its formatting toolbar for an activity. The AztecInstance
 * constructor finds the views and lays out editor and toolbar differently on PC-class devices than
 * on others. It then trims the toolbar, adds custom undo and redo buttons (MyToolbarButton with
 * MyToolbarAction) and loads the initial HTML. Stored HTML uses p elements while the editor works
 * with br line breaks: LoadHtml converts paragraphs to breaks on the way in, and GetText wraps
 * loose content back into paragraphs on the way out. The enabled state of the undo and redo
 * buttons is refreshed after their clicks and, debounced, after history changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using Google.Android.Material.Dialog;
using HtmlAgilityPack;
using Java.Net;
using Org.Wordpress.Aztec;
using Org.Wordpress.Aztec.Formatting;
using Org.Wordpress.Aztec.Plugins;
using Org.Wordpress.Aztec.Toolbar;
using MeltaRo;
using static Android.Graphics.Rect;
using static Android.Resource;
using static Android.Views.View;

namespace Diarium
{
	/// <summary>
	/// The Register attribute fixes the Java class name of this subclass, which changes only
	/// whitespace handling: returning false means whitespace is not ignored.
	/// </summary>
	[Android.Runtime.Register("zenvafen.diarium.MyAztecText")]
	public class MyAztecText : AztecText
	{
		public MyAztecText(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
		{
		}

		public override bool ShouldIgnoreWhitespace()
		{
			return false;
		}
	}

	public class AztecInstance : Java.Lang.Object, IAztecToolbarClickListener, ViewTreeObserver.IOnGlobalLayoutListener, IHistoryListener, IMediaToolbarButtonMediaToolbarClickListener
	{
		private MyToolbarButton undoBtn;
		private MyToolbarButton redoBtn;

		/// <summary>
		/// Debounces refreshing the undo and redo buttons: each ResetAndTick restarts the delay,
		/// and only when it runs out does CheckUndoRedoButtons run on the UI thread.
		/// </summary>
		private Delayer undoRedoDelay;

		private AztecToolbar toolbar;
		private AztecText editor;
		private Aztec aztec;
		private View contentView;
		private Rect windowRect = new Rect();
		/// <summary>
		/// Last HTML loaded or produced; GetText returns it unchanged while TextChanged is false.
		/// </summary>
		private string html;
		/// <summary>
		/// Set by user edits and by the redo-enabled history callback; GetText clears it when it
		/// rebuilds the HTML.
		/// </summary>
		public bool TextChanged { get; set; } = false;

		/// <summary>
		/// A 100 dp threshold converted to pixels. A gap between the root view height and the
		/// visible frame bottom larger than this is taken as an on-screen keyboard.
		/// </summary>
		private int estimatedKeyboardHeight = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 100, Android.App.Application.Context.Resources.DisplayMetrics);

		public AztecInstance(Android.App.Activity activity, string html)
		{
			this.html = html;

			editor = activity.FindViewById<AztecText>(Resource.Id.editor);
			toolbar = activity.FindViewById<AztecToolbar>(Resource.Id.formatting_toolbar);

			View scrView = activity.FindViewById<ScrollView>(Resource.Id.scrView);
			var layoutToolbar = (RelativeLayout.LayoutParams)toolbar.LayoutParameters;
			var layoutEditor = (RelativeLayout.LayoutParams)scrView.LayoutParameters;
			contentView = activity.FindViewById(Android.Resource.Id.Content);

			// PC-class devices keep the toolbar always visible directly under the app toolbar,
			// with the editor filling the rest down to the bottom. The hide-keyboard button is
			// removed and re-added so it moves to the end of its row.
			if (activity.PackageManager.HasSystemFeature(PackageManager.FeaturePc))
			{
				toolbar.Visibility = ViewStates.Visible;
				layoutEditor.AddRule(LayoutRules.AlignParentBottom);
				layoutEditor.AddRule(LayoutRules.Below, Resource.Id.formatting_toolbar);
				layoutToolbar.AddRule(LayoutRules.Below, Resource.Id.toolbar);

				View btnKeyboardHide = toolbar.FindViewById(Resource.Id.hideKeyboard);
				LinearLayout linLayoutHide = btnKeyboardHide.Parent as LinearLayout;
				linLayoutHide.RemoveView(btnKeyboardHide);
				linLayoutHide.AddView(btnKeyboardHide);
			}
			else
			{
				// Other devices pin the toolbar to the bottom, with the editor between the app
				// toolbar and the formatting toolbar. Toolbar visibility then follows keyboard and
				// focus through OnGlobalLayout, which also runs on every focus change.
				layoutToolbar.AddRule(LayoutRules.AlignParentBottom);
				layoutEditor.AddRule(LayoutRules.Below, Resource.Id.toolbar);
				layoutEditor.AddRule(LayoutRules.Above, Resource.Id.formatting_toolbar);

				contentView.ViewTreeObserver.AddOnGlobalLayoutListener(this);
				editor.FocusChange += (s, e) => { OnGlobalLayout(); };
			}
			// Assigning the layout params back makes the added rules take effect.
			scrView.LayoutParameters = layoutEditor;
			toolbar.LayoutParameters = layoutToolbar;

			editor.InCalypsoMode = false;
			if (activity is DetailsActivity)
				editor.Hint = Helper.GetRandomPlaceholder();

			aztec = Aztec.With(editor, toolbar, this).SetHistoryListener(this);
			aztec.SetLinkTapEnabled(true);
			// Loaded before the TextChanged handler is attached, so the initial content does not
			// mark the text as changed.
			LoadHtml(html);
			editor.TextChanged += AztecText_TextChanged;
			toolbar.FindViewById<RippleToggleButton>(Resource.Id.button_align_left).Visibility = ViewStates.Gone;
			toolbar.FindViewById<RippleToggleButton>(Resource.Id.button_align_right).Visibility = ViewStates.Gone;
			toolbar.FindViewById<RippleToggleButton>(Resource.Id.button_align_center).Visibility = ViewStates.Gone;
			toolbar.FindViewById<RippleToggleButton>(Resource.Id.button_heading).Visibility = ViewStates.Gone;
			toolbar.FindViewById<RippleToggleButton>(Resource.Id.button_list_ordered).Visibility = ViewStates.Gone;
			toolbar.FindViewById<RippleToggleButton>(Resource.Id.button_blockquote).Visibility = ViewStates.Gone;

			toolbar.FindViewById<RippleToggleButton>(Resource.Id.strikethrough).ContentDescription = "";
			toolbar.FindViewById<RippleToggleButton>(Resource.Id.hidden).ContentDescription = "";
			toolbar.FindViewById<RippleToggleButton>(Resource.Id.highlight).ContentDescription = "";
			toolbar.FindViewById<RippleToggleButton>(Resource.Id.hr_button).ContentDescription = "";
			// The history button is taken out of its row and reinserted at index 7.
			var btnHistory = toolbar.FindViewById<RippleToggleButton>(Resource.Id.history);
			btnHistory.ContentDescription = "";
			var linHistory = btnHistory.Parent as LinearLayout;
			linHistory.RemoveView(btnHistory);
			linHistory.AddView(btnHistory, 7);

			// Appends a divider view to the alignment group and colors it light gray.
			var linPercent = toolbar.FindViewById<LinearLayout>(Resource.Id.alignmentGroup);
			linPercent.AddView(new View(editor.Context, null, Resource.Style.Divider, Resource.Style.Divider) { LayoutParameters = new LinearLayout.LayoutParams(editor.Resources.GetDimensionPixelSize(Resource.Dimension.toolbar_divider_width), LinearLayout.LayoutParams.MatchParent) });
			linPercent.GetChildAt(linPercent.ChildCount - 1).SetBackgroundColor(editor.Resources.GetColor(Resource.Color.lightGray, editor.Context.Theme));

			// The custom undo and redo buttons report their clicks back to this instance through
			// OnClick.
			toolbar.AddButton(undoBtn = new MyToolbarButton(toolbar, Resource.Layout.partial_toolbar_buttons_undo, Resource.Drawable.editor_undo, Resource.Id.editor_action_undo));
			toolbar.AddButton(redoBtn = new MyToolbarButton(toolbar, Resource.Layout.partial_toolbar_buttons_redo, Resource.Drawable.editor_redo, Resource.Id.editor_action_redo));
			undoBtn.SetMediaToolbarButtonClickListener(this);
			redoBtn.SetMediaToolbarButtonClickListener(this);

			undoRedoDelay = new Delayer(100, () =>
			{
				Tools.RunOnUiThread(CheckUndoRedoButtons);
			});
			// Sets the initial button state from the editor history, before any edit happens.
			CheckUndoRedoButtons();
		}

		/// <summary>
		/// Shows the formatting toolbar only while the editor has focus and a keyboard is
		/// available. With a hardware keyboard attached, focus alone decides. Otherwise the
		/// keyboard counts as open when the root view extends more than estimatedKeyboardHeight
		/// below the visible frame; for example, a 2000 px root with a visible bottom of 1200 px
		/// gives 800 px, above the threshold. PC-class devices return early because their toolbar
		/// stays visible.
		/// </summary>
		public void OnGlobalLayout()
		{
			if (editor.Context.PackageManager.HasSystemFeature(PackageManager.FeaturePc))
				return;

			if (editor.Resources.Configuration.HardKeyboardHidden == Android.Content.Res.HardKeyboardHidden.No)
			{
				toolbar.Visibility = Tools.SetVisible(editor.IsFocused);
				return;
			}

			contentView.GetWindowVisibleDisplayFrame(windowRect);
			bool keyboardVisible = contentView.RootView.Height - windowRect.Bottom > estimatedKeyboardHeight;
			toolbar.Visibility = Tools.SetVisible(keyboardVisible && editor.IsFocused);
		}

		// when writing to the editor, p should not be used as a newline
		public void LoadHtml(string html)
		{
			editor.FromHtml(ReplaceParagraphsWithLinebreaks(html), false);
			editor.SetSelection(editor.Text.Length);
		}

		/// <summary>
		/// Rebuilds the HTML from the editor only when TextChanged is set, otherwise returns the
		/// stored copy. The editor output is cleaned, each run of top-level nodes other than ul, ol
		/// and p is wrapped in a new p, and br tags are turned back into paragraph breaks.
		/// </summary>
		public string GetText()
		{
			if (TextChanged)
			{
				TextChanged = false;
				html = editor.ToPlainHtml(false);

				HtmlDocument doc = new HtmlDocument();
				doc.LoadHtml(html);
				Helper.CleanNode(doc.DocumentNode, null, false, true);

				var nodes = doc.DocumentNode.ChildNodes.ToList();
				// Each pass takes the leading run of non-block nodes and wraps it, then skips the
				// block nodes that follow. For example, [text, br, text, ul, text] becomes p(text,
				// br, text), ul, p(text).
				while (nodes.Count > 0)
				{
					var nodesToInclude = nodes.TakeWhile(x => new List<string>(new string[] { "ul", "ol", "p" }).Contains(x.Name) == false).ToList();
					if (nodesToInclude.Count > 0)
					{
						var newP = doc.CreateElement("p");
						// The new p is inserted before the first node of the run, which keeps
						// document order. Each node is then removed from the working list,
						// detached from the root and appended to the p.
						doc.DocumentNode.InsertBefore(newP, nodesToInclude[0]);

						foreach (var node in nodesToInclude)
						{
							nodes.Remove(node);
							node.Remove();
							newP.AppendChild(node);
						}
					}

					nodes = nodes.SkipWhile(x => new List<string>(new string[] { "ul", "ol", "p" }).Contains(x.Name) == true).ToList();
				}

				// A br that ends a paragraph is dropped, and every other br splits the paragraph:
				// "<p>a<br>b</p>" becomes "<p>a</p><p>b</p>".
				html = doc.DocumentNode.InnerHtml.Replace("<br></p>", "</p>").Replace("<br>", "</p><p>");
			}
			// Applies whether or not the HTML was rebuilt, so an empty result is always returned
			// as one empty paragraph.
			if (html == "")
				html = "<p></p>";

			return html;
		}

		/// <summary>
		/// Converts stored paragraph HTML into the editor's line-break form. Adjacent paragraphs
		/// are joined with br, an empty paragraph right after a tag becomes br, and a paragraph
		/// followed by a list gets a trailing br. Every p element is then unwrapped while its
		/// children are kept, for example "&lt;p&gt;a&lt;/p&gt;&lt;p&gt;b&lt;/p&gt;" to
		/// "&lt;p&gt;a&lt;br&gt;b&lt;/p&gt;" to "a&lt;br&gt;b".
		/// </summary>
		public static string ReplaceParagraphsWithLinebreaks(string html)
		{
			html = html.Replace("</p><p>", "<br>")
				.Replace("><p></p>", "><br>").Replace("</p><ol>", "<br></p><ol>").Replace("</p><ul>", "<br></p><ul>");

			var doc = new HtmlDocument();
			doc.LoadHtml(html);
			var nodes = doc.DocumentNode.SelectNodes("//p");
			// HtmlAgilityPack's SelectNodes returns null rather than an empty collection when
			// nothing matches.
			if (nodes != null)
				foreach (var node in nodes)
					node.ParentNode.RemoveChild(node, true);

			return doc.DocumentNode.InnerHtml;
		}

		private void AztecText_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Changes made while the editor's listener is disabled are ignored, so they do not
			// mark the text as changed.
			if (editor.IsTextChangedListenerDisabled)
				return;

			// A single inserted newline that leaves two newlines before the cursor means Enter was
			// pressed on an empty line. Inside an unordered or ordered list, that newline is
			// deleted and the list style removed, which ends the list. Max(0, …) keeps the range
			// start non-negative near the beginning of the text.
			if (e.AfterCount == 1 && e.Text.ElementAt(e.Start) == '\n' && editor.EditableText.SubSequence(Java.Lang.Math.Max(0, editor.SelectionStart - 2), editor.SelectionStart) == "\n\n")
			{
				var blockFormat = editor.BlockFormatter;

				foreach (AztecTextFormat format in new AztecTextFormat[] { AztecTextFormat.FormatUnorderedList, AztecTextFormat.FormatOrderedList })
				{
					if (blockFormat.ContainsList(format, 0, blockFormat.SelectionStart, blockFormat.SelectionEnd))
					{
						editor.EditableText.Delete(editor.SelectionStart - 1, editor.SelectionStart);
						blockFormat.RemoveBlockStyle(format);
					}
				}
			}

			TextChanged = true;
		}

		/// <summary>
		/// Enables each custom button only when the editor history can undo or redo respectively.
		/// </summary>
		private void CheckUndoRedoButtons()
		{
			undoBtn.ToolbarStateAboutToChange((AztecToolbar)aztec.Toolbar, editor.History.UndoValid());
			redoBtn.ToolbarStateAboutToChange((AztecToolbar)aztec.Toolbar, editor.History.RedoValid());
		}

		/// <summary>
		/// Toolbar and history callbacks below are required by the interfaces and left empty,
		/// except OnRedoEnabled and OnClick.
		/// </summary>
		void IAztecToolbarClickListener.OnToolbarCollapseButtonClicked()
		{
		}

		void IAztecToolbarClickListener.OnToolbarExpandButtonClicked()
		{
		}

		void IAztecToolbarClickListener.OnToolbarFormatButtonClicked(ITextFormat format, bool isKeyboardShortcut)
		{
		}

		void IAztecToolbarClickListener.OnToolbarHeadingButtonClicked()
		{
		}

		void IAztecToolbarClickListener.OnToolbarHtmlButtonClicked()
		{
		}

		void IAztecToolbarClickListener.OnToolbarListButtonClicked()
		{
		}

		bool IAztecToolbarClickListener.OnToolbarMediaButtonClicked()
		{
			return false;
		}

		public void OnRedo()
		{
		}

		public void OnUndo()
		{
		}

		public void OnUndoEnabled()
		{
		}

		/// <summary>
		/// Marks the text as changed and restarts the debounce, so the button states refresh
		/// shortly after the history changes.
		/// </summary>
		public void OnRedoEnabled()
		{
			TextChanged = true;
			undoRedoDelay.ResetAndTick();
		}

		/// <summary>
		/// Reached from the custom buttons' Toggle. It undoes or redoes according to the view id,
		/// then refreshes both buttons at once rather than through the debounce.
		/// </summary>
		public void OnClick(View view)
		{
			if (view.Id == Resource.Id.editor_action_undo)
				editor.Undo();
			else if (view.Id == Resource.Id.editor_action_redo)
				editor.Redo();
			CheckUndoRedoButtons();
		}
	}

	/// <summary>
	/// A toolbar button inflated from a layout resource. Its clicks are forwarded to the listener
	/// with the button view found by the action's id, and ToolbarStateAboutToChange enables or
	/// disables that view. It matches no keyboard shortcut.
	/// </summary>
	public class MyToolbarButton : Java.Lang.Object, IToolbarButton
	{
		private AztecToolbar toolbar;

		private IMediaToolbarButtonMediaToolbarClickListener clickListener;
		private int layoutId;

		public MyToolbarButton(AztecToolbar toolbar, int layoutId, int drawableId, int viewId)
		{
			this.toolbar = toolbar;
			this.layoutId = layoutId;
			// ButtonId is the id that Toggle and ToolbarStateAboutToChange look up in the toolbar.
			Action = new MyToolbarAction(drawableId, viewId);
		}

		public Android.Content.Context Context => toolbar.Context;

		public IToolbarAction Action { get; }

		public void InflateButton(ViewGroup parent)
		{
			Android.Views.LayoutInflater.From(Context).Inflate(layoutId, parent);
		}

		public bool MatchesKeyShortcut(int keyCode, KeyEvent e)
		{
			return false;
		}

		public void SetMediaToolbarButtonClickListener(IMediaToolbarButtonMediaToolbarClickListener clickListener)
		{
			this.clickListener = clickListener;
		}

		public void Toggle()
		{
			// Does nothing until a listener has been set.
			clickListener?.OnClick(toolbar.FindViewById(Action.ButtonId));
		}

		public void ToolbarStateAboutToChange(AztecToolbar toolbar, bool enable)
		{
			// Looks up the view in the toolbar passed as a parameter, not in the stored field.
			toolbar.FindViewById(Action.ButtonId).Enabled = enable;
		}
	}

	/// <summary>
	/// Describes a non-styling action of type Other with no text formats; every read of TextFormats
	/// returns a new empty set.
	/// </summary>
	public class MyToolbarAction : Java.Lang.Object, IToolbarAction
	{
		public MyToolbarAction(int drawableId, int viewId)
		{
			ButtonDrawableRes = drawableId;
			ButtonId = viewId;
		}

		public ToolbarActionType ActionType => ToolbarActionType.Other;

		public int ButtonDrawableRes { get; set; }

		public int ButtonId { get; set; }

		public bool IsStylingAction => false;

		public ICollection<ITextFormat> TextFormats => new HashSet<ITextFormat>();
	}
}
