// Stand-in additions for the entry editor, media, entry lists and tags (Mono.Android and AndroidX):
// - Android.Views.InputMethods, the keyboard's side of a text view: IInputConnection, BaseInputConnection
//   and the types its calls carry, with View.OnCreateInputConnection (an editable TextView answers with a
//   connection onto its text). BaseInputConnection edits the view's Editable as the platform's does:
//   commit and composing text replace the composing region or the selection, deletes work around the
//   cursor. Android.Views.MetaKeyStates.
// - AndroidX.Core.View: WindowCompat / WindowInsetsControllerCompat (hiding and showing the system bars,
//   kept as state) and ViewCompat.SetWindowInsetsAnimationCallback (kept; the device plays no keyboard
//   animation).
// - The platform action bar of an activity (Activity.SetActionBar / ActionBar: title and up button).
// - RippleDrawable's constructor and Drawable.SetTintList (the adapters' selected-row backgrounds).
// - Intent.ActionSendMultiple with PutParcelableArrayListExtra (sharing an entry's files).
// - AndroidX.Media3.Common.MimeTypes (the video codec of compressed attachments).
// Nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System.Linq;
using Java.Interop;
using ICharSequence = Java.Lang.ICharSequence;

namespace Android.Views
{
    [Flags]
    public enum MetaKeyStates
    {
        None = 0,
        ShiftOn = 0x1,
        AltOn = 0x2,
        SymOn = 0x4,
        FunctionOn = 0x8,
        CtrlOn = 0x1000,
        MetaOn = 0x10000,
        CapsLockOn = 0x100000,
        NumLockOn = 0x200000,
    }

    public partial class View
    {
        /// <summary>The connection a keyboard gets to edit the view; views that take no text give none.</summary>
        public virtual IInputConnection OnCreateInputConnection(EditorInfo outAttrs) => null;
    }
}

namespace Android.Widget
{
    public partial class TextView
    {
        /// <summary>An editable text view gives the keyboard a connection onto its text.</summary>
        public override IInputConnection OnCreateInputConnection(EditorInfo outAttrs)
        {
            if (!IsEditableText) return null;
            // Only the input type and IME options are copied into outAttrs, and a plain
            // BaseInputConnection comes back. Android's TextView also fills in the initial
            // selection, the caps mode and the hint, and answers with its own editable connection.
            if (outAttrs != null)
            {
                outAttrs.InputType = InputType;
                outAttrs.ImeOptions = ImeOptions;
            }
            return new BaseInputConnection(this, true);
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum GetTextFlags { None = 0, WithStyles = 1 }

    [Flags]
    public enum InputContentFlags { None = 0, GrantReadUriPermission = 1 }

    [Register("android/view/inputmethod/CompletionInfo", DoNotGenerateAcw = true)]
    public partial class CompletionInfo : Java.Lang.Object
    {
        public CompletionInfo(long id, int index, ICharSequence text) { Id = id; Position = index; Text = text; }
        public long Id { get; }
        public int Position { get; }
        public ICharSequence Text { get; }
    }

    [Register("android/view/inputmethod/CorrectionInfo", DoNotGenerateAcw = true)]
    public partial class CorrectionInfo : Java.Lang.Object
    {
        public CorrectionInfo(int offset, ICharSequence oldText, ICharSequence newText) { Offset = offset; OldText = oldText; NewText = newText; }
        public int Offset { get; }
        public ICharSequence OldText { get; }
        public ICharSequence NewText { get; }
    }

    [Register("android/view/inputmethod/ExtractedTextRequest", DoNotGenerateAcw = true)]
    public partial class ExtractedTextRequest : Java.Lang.Object
    {
        public int Token { get; set; }
        public int HintMaxChars { get; set; }
        public int HintMaxLines { get; set; }
    }

    [Register("android/view/inputmethod/ExtractedText", DoNotGenerateAcw = true)]
    public partial class ExtractedText : Java.Lang.Object
    {
        public ICharSequence Text { get; set; }
        public int StartOffset { get; set; }
        public int SelectionStart { get; set; }
        public int SelectionEnd { get; set; }
    }

    [Register("android/view/inputmethod/InputContentInfo", DoNotGenerateAcw = true)]
    public partial class InputContentInfo : Java.Lang.Object
    {
        public InputContentInfo(Android.Net.Uri contentUri, string mimeType) { ContentUri = contentUri; MimeType = mimeType; }
        public Android.Net.Uri ContentUri { get; }
        public string MimeType { get; }
    }

    [Register("android/view/inputmethod/TextAttribute", DoNotGenerateAcw = true)]
    public partial class TextAttribute : Java.Lang.Object
    {
    }

    /// <summary>The text around the cursor, with the selection relative to its start.</summary>
    [Register("android/view/inputmethod/SurroundingText", DoNotGenerateAcw = true)]
    public partial class SurroundingText : Java.Lang.Object
    {
        public SurroundingText(ICharSequence text, int selectionStart, int selectionEnd, int offset)
        {
            Text = text;
            SelectionStart = selectionStart;
            SelectionEnd = selectionEnd;
            Offset = offset;
        }

        public ICharSequence Text { get; }
        public int SelectionStart { get; }
        public int SelectionEnd { get; }
        public int Offset { get; }
    }

    [Register("android/view/inputmethod/TextSnapshot", DoNotGenerateAcw = true)]
    public partial class TextSnapshot : Java.Lang.Object
    {
        public TextSnapshot(SurroundingText surroundingText, int compositionStart, int compositionEnd, int cursorCapsMode)
        {
            SurroundingText = surroundingText;
            CompositionStart = compositionStart;
            CompositionEnd = compositionEnd;
            CursorCapsMode = cursorCapsMode;
        }

        public SurroundingText SurroundingText { get; }
        public int CompositionStart { get; }
        public int CompositionEnd { get; }
        public int CursorCapsMode { get; }
    }

    /// <summary>What a keyboard calls to edit a text view.</summary>
    [Register("android/view/inputmethod/InputConnection", "", "Android.Views.InputMethods.IInputConnectionInvoker")]
    public partial interface IInputConnection : IJavaObject, IJavaPeerable
    {
        bool BeginBatchEdit();
        bool EndBatchEdit();
        bool ClearMetaKeyStates(MetaKeyStates states);
        bool SendKeyEvent(KeyEvent e);
        bool CommitCompletion(CompletionInfo text);
        bool CommitCorrection(CorrectionInfo correctionInfo);
        bool PerformEditorAction(ImeAction actionCode);
        bool PerformContextMenuAction(int id);
        ExtractedText GetExtractedText(ExtractedTextRequest request, GetTextFlags flags);
        bool PerformPrivateCommand(string action, Bundle data);
        bool SetComposingText(ICharSequence text, int newCursorPosition);
        bool CommitText(ICharSequence text, int newCursorPosition);
        bool CommitContent(InputContentInfo inputContentInfo, InputContentFlags flags, Bundle opts);
        bool DeleteSurroundingText(int beforeLength, int afterLength);
        bool RequestCursorUpdates(int cursorUpdateMode);
        bool ReportFullscreenMode(bool enabled);
        bool SetSelection(int start, int end);
        bool FinishComposingText();
        bool SetComposingRegion(int start, int end);
        bool DeleteSurroundingTextInCodePoints(int beforeLength, int afterLength);
        CapitalizationMode GetCursorCapsMode(CapitalizationMode reqModes);
        ICharSequence GetSelectedTextFormatted(GetTextFlags flags);
        ICharSequence GetTextAfterCursorFormatted(int length, GetTextFlags flags);
        ICharSequence GetTextBeforeCursorFormatted(int length, GetTextFlags flags);
        bool ReplaceText(int start, int end, ICharSequence text, int newCursorPosition, TextAttribute textAttribute);
        void CloseConnection();
        SurroundingText GetSurroundingText(int beforeLength, int afterLength, int flags);
        TextSnapshot TakeSnapshot();
    }

    /// <summary>
    /// The platform's connection onto a text view's Editable: the keyboard's edits change the text and
    /// the selection as they would on a device (the composing region is a span of the text).
    /// </summary>
    [Register("android/view/inputmethod/BaseInputConnection", DoNotGenerateAcw = true)]
    public partial class BaseInputConnection : Java.Lang.Object, IInputConnection
    {
        static readonly Java.Lang.Object ComposingStart = new(), ComposingEnd = new();
        readonly View targetView;
        readonly bool fullEditor;
        int batchDepth;

        public BaseInputConnection(View targetView, bool fullEditor)
        {
            this.targetView = targetView;
            this.fullEditor = fullEditor;
        }

        protected BaseInputConnection(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        TextView Text => targetView as TextView;

        /// <summary>The text the connection edits.</summary>
        public virtual IEditable Editable => Text?.EditableText;

        (int Start, int End) Selection()
        {
            var view = Text;
            if (view == null) return (0, 0);
            int a = view.SelectionStart, b = view.SelectionEnd;
            return (Math.Min(a, b), Math.Max(a, b));
        }

        void Select(int start, int end)
        {
            if (Text is not { } view || Editable is not { } text) return;
            view.SelectionStart = Math.Clamp(start, 0, text.Length());
            view.SelectionEnd = Math.Clamp(end, 0, text.Length());
        }

        public static int GetComposingSpanStart(ISpannable text) => text?.GetSpanStart(ComposingStart) ?? -1;
        public static int GetComposingSpanEnd(ISpannable text) => text?.GetSpanStart(ComposingEnd) ?? -1;

        public static void RemoveComposingSpans(ISpannable text)
        {
            text?.RemoveSpan(ComposingStart);
            text?.RemoveSpan(ComposingEnd);
        }

        public static void SetComposingSpans(ISpannable text, int start, int end)
        {
            if (text == null) return;
            text.SetSpan(ComposingStart, start, start, SpanTypes.MarkMark | SpanTypes.Composing);
            text.SetSpan(ComposingEnd, end, end, SpanTypes.PointPoint | SpanTypes.Composing);
        }

        /// <summary>Replaces the composing region (else the selection) and puts the cursor as the keyboard asks.</summary>
        void ReplaceText(ICharSequence text, int newCursorPosition, bool composing)
        {
            if (Editable is not { } content) return;
            int start = GetComposingSpanStart(content), end = GetComposingSpanEnd(content);
            if (start < 0 || end < 0) (start, end) = Selection();
            if (start > end) (start, end) = (end, start);
            RemoveComposingSpans(content);
            text ??= new Java.Lang.String("");
            content.Replace(start, end, text);
            int length = text.Length();
            if (composing) SetComposingSpans(content, start, start + length);
            int cursor = newCursorPosition > 0 ? start + length + newCursorPosition - 1 : start + newCursorPosition;
            cursor = Math.Clamp(cursor, 0, content.Length());
            Select(cursor, cursor);
            Text?.AfterSetText(start, end - start, length);
        }

        /// <summary>
        /// Batch edits nest here: each begin adds one, each end takes one off, and an end answers
        /// whether any batch is still open. Android's BaseInputConnection does nothing for either
        /// call and answers false.
        /// </summary>
        public virtual bool BeginBatchEdit() { batchDepth++; return true; }
        public virtual bool EndBatchEdit() { if (batchDepth > 0) batchDepth--; return batchDepth > 0; }
        /// <summary>
        /// The states are ignored and nothing changes. Android's BaseInputConnection clears those
        /// meta states from the Editable and answers false when there is no Editable.
        /// </summary>
        public virtual bool ClearMetaKeyStates(MetaKeyStates states) => true;

        /// <summary>Delete removes the selection or the character before the cursor; Enter types a line break.</summary>
        public virtual bool SendKeyEvent(KeyEvent e)
        {
            // Android's BaseInputConnection passes every key event on to the view's window and
            // answers false. Here only Delete and Enter key-downs act, and they act on the text
            // directly. Any other key, and every key-up, is dropped.
            if (e == null || e.Action != KeyEventActions.Down) return false;
            if (e.KeyCode == Keycode.Del)
            {
                var (start, end) = Selection();
                if (start == end) return DeleteSurroundingText(1, 0);
                CommitText(new Java.Lang.String(""), 1);
                return true;
            }
            if (e.KeyCode == Keycode.Enter)
            {
                if (Text is { MaxLines: 1 } single) return single.OnEditorAction(single.ImeOptions & ImeAction.ImeMaskAction);
                return CommitText(new Java.Lang.String("\n"), 1);
            }
            return false;
        }

        public virtual bool CommitCompletion(CompletionInfo text) => false;

        public virtual bool CommitCorrection(CorrectionInfo correctionInfo) => false;

        public virtual bool PerformEditorAction(ImeAction actionCode) => Text?.OnEditorAction(actionCode) ?? false;

        public virtual bool PerformContextMenuAction(int id) => false;

        public virtual ExtractedText GetExtractedText(ExtractedTextRequest request, GetTextFlags flags)
        {
            // Android's BaseInputConnection answers null. Here a full editor gets a copy of the
            // whole text, starting at offset 0, with the selection ordered low to high; the
            // request and the flags are ignored.
            if (!fullEditor || Editable is not { } text) return null;
            var (start, end) = Selection();
            return new ExtractedText { Text = new SpannableStringBuilder(text), StartOffset = 0, SelectionStart = start, SelectionEnd = end };
        }

        public virtual bool PerformPrivateCommand(string action, Bundle data) => false;

        public virtual bool SetComposingText(ICharSequence text, int newCursorPosition)
        {
            ReplaceText(text, newCursorPosition, true);
            return true;
        }

        public virtual bool CommitText(ICharSequence text, int newCursorPosition)
        {
            ReplaceText(text, newCursorPosition, false);
            return true;
        }

        public virtual bool CommitContent(InputContentInfo inputContentInfo, InputContentFlags flags, Bundle opts) => false;

        public virtual bool DeleteSurroundingText(int beforeLength, int afterLength)
        {
            if (Editable is not { } content || beforeLength < 0 || afterLength < 0) return false;
            var (start, end) = Selection();
            int afterEnd = Math.Min(content.Length(), end + afterLength);
            if (afterEnd > end) content.Delete(end, afterEnd);
            int beforeStart = Math.Max(0, start - beforeLength);
            if (beforeStart < start) content.Delete(beforeStart, start);
            Select(beforeStart, beforeStart + (end - start));
            Text?.AfterSetText(beforeStart, (start - beforeStart) + (afterEnd - end), 0);
            return true;
        }

        public virtual bool RequestCursorUpdates(int cursorUpdateMode) => false;

        public virtual bool ReportFullscreenMode(bool enabled) => false;

        public virtual bool SetSelection(int start, int end)
        {
            if (Editable is not { } content || start < 0 || end < 0 || start > content.Length() || end > content.Length()) return true;
            Select(start, end);
            return true;
        }

        public virtual bool FinishComposingText()
        {
            RemoveComposingSpans(Editable);
            return true;
        }

        public virtual bool SetComposingRegion(int start, int end)
        {
            if (Editable is not { } content) return false;
            if (start > end) (start, end) = (end, start);
            start = Math.Clamp(start, 0, content.Length());
            end = Math.Clamp(end, 0, content.Length());
            RemoveComposingSpans(content);
            if (start != end) SetComposingSpans(content, start, end);
            return true;
        }

        public virtual bool DeleteSurroundingTextInCodePoints(int beforeLength, int afterLength)
        {
            if (Editable is not { } content) return false;
            string s = content.ToString();
            var (start, end) = Selection();
            int before = 0, i = start;
            for (int n = 0; n < beforeLength && i > 0; n++) { i -= i > 1 && char.IsLowSurrogate(s[i - 1]) && char.IsHighSurrogate(s[i - 2]) ? 2 : 1; }
            before = start - i;
            int after = 0, j = end;
            for (int n = 0; n < afterLength && j < s.Length; n++) { j += j + 1 < s.Length && char.IsHighSurrogate(s[j]) && char.IsLowSurrogate(s[j + 1]) ? 2 : 1; }
            after = j - end;
            return DeleteSurroundingText(before, after);
        }

        public virtual CapitalizationMode GetCursorCapsMode(CapitalizationMode reqModes)
        {
            if (Editable is not { } content) return 0;
            string s = content.ToString();
            int cursor = Selection().Start;
            int i = cursor - 1;
            while (i >= 0 && s[i] == ' ') i--;
            bool sentence = i < 0 || s[i] is '.' or '!' or '?' or '\n';
            bool word = cursor == 0 || char.IsWhiteSpace(s[cursor - 1]);
            // The rule is simpler than Android's TextUtils.getCapsMode. Only spaces are skipped
            // back, and quotes and brackets are not, and Characters is never set even when it is
            // asked for. For "Hi. " with the cursor at 4, the skip stops at '.', so Sentences is
            // set, and s[3] is whitespace, so Words is set too.
            CapitalizationMode mode = 0;
            if (sentence) mode |= CapitalizationMode.Sentences;
            if (word) mode |= CapitalizationMode.Words;
            return mode & reqModes;
        }

        public virtual ICharSequence GetSelectedTextFormatted(GetTextFlags flags)
        {
            if (Editable is not { } content) return null;
            var (start, end) = Selection();
            return start == end ? null : content.SubSequenceFormatted(start, end);
        }

        public virtual ICharSequence GetTextAfterCursorFormatted(int length, GetTextFlags flags)
        {
            if (Editable is not { } content) return null;
            int end = Selection().End;
            return content.SubSequenceFormatted(end, Math.Min(content.Length(), end + Math.Max(0, length)));
        }

        public virtual ICharSequence GetTextBeforeCursorFormatted(int length, GetTextFlags flags)
        {
            if (Editable is not { } content) return null;
            int start = Selection().Start;
            return content.SubSequenceFormatted(Math.Max(0, start - Math.Max(0, length)), start);
        }

        public virtual bool ReplaceText(int start, int end, ICharSequence text, int newCursorPosition, TextAttribute textAttribute)
        {
            if (Editable is not { } content) return false;
            if (start > end) (start, end) = (end, start);
            start = Math.Clamp(start, 0, content.Length());
            end = Math.Clamp(end, 0, content.Length());
            RemoveComposingSpans(content);
            Select(start, end);
            ReplaceText(text, newCursorPosition, false);
            return true;
        }

        public virtual void CloseConnection()
        {
            RemoveComposingSpans(Editable);
            batchDepth = 0;
        }

        public virtual SurroundingText GetSurroundingText(int beforeLength, int afterLength, int flags)
        {
            if (Editable is not { } content) return null;
            var (start, end) = Selection();
            int from = Math.Max(0, start - Math.Max(0, beforeLength));
            int to = Math.Min(content.Length(), end + Math.Max(0, afterLength));
            return new SurroundingText(content.SubSequenceFormatted(from, to), start - from, end - from, from);
        }

        public virtual TextSnapshot TakeSnapshot()
        {
            if (Editable is not { } content) return null;
            var surrounding = GetSurroundingText(2048, 2048, 0);
            return new TextSnapshot(surrounding, GetComposingSpanStart(content), GetComposingSpanEnd(content), (int)GetCursorCapsMode(CapitalizationMode.Characters | CapitalizationMode.Words | CapitalizationMode.Sentences));
        }
    }
}

namespace AndroidX.Core.View
{
    /// <summary>Hides and shows the system bars of a window (kept as the window's state).</summary>
    [Register("androidx/core/view/WindowInsetsControllerCompat", DoNotGenerateAcw = true)]
    public sealed partial class WindowInsetsControllerCompat : Java.Lang.Object
    {
        internal static readonly Dictionary<Android.Views.Window, WindowInsetsControllerCompat> ByWindow = new();

        public const int BehaviorShowTransientBarsBySwipe = 2;

        /// <summary>The bar types (WindowInsetsCompat.Type) hidden now.</summary>
        public int HiddenTypes { get; private set; }

        public int SystemBarsBehavior { get; set; }

        public bool AppearanceLightStatusBars { get; set; }

        public bool AppearanceLightNavigationBars { get; set; }

        /// <summary>
        /// Hide and Show only record bits in HiddenTypes, and nothing on screen changes. AndroidX
        /// asks the system to hide or show those bars.
        /// </summary>
        public void Hide(int types) => HiddenTypes |= types;

        public void Show(int types) => HiddenTypes &= ~types;
    }

    [Register("androidx/core/view/WindowCompat", DoNotGenerateAcw = true)]
    public static partial class WindowCompat
    {
        public static WindowInsetsControllerCompat GetInsetsController(Android.Views.Window window, Android.Views.View view)
        {
            lock (WindowInsetsControllerCompat.ByWindow)
            {
                // The view argument is ignored. One controller is kept per window, so hidden types
                // and appearance flags last across calls. AndroidX builds a new controller around
                // the window on each call.
                if (!WindowInsetsControllerCompat.ByWindow.TryGetValue(window, out var controller))
                    WindowInsetsControllerCompat.ByWindow[window] = controller = new WindowInsetsControllerCompat();
                return controller;
            }
        }
    }
}

namespace AndroidX.Core.View
{
    public static partial class ViewCompat
    {
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Android.Views.View, WindowInsetsAnimationCompat.Callback> animationCallbacks = new();

        /// <summary>Keeps the callback of the view's inset animations (the device plays none).</summary>
        public static void SetWindowInsetsAnimationCallback(Android.Views.View view, WindowInsetsAnimationCompat.Callback callback)
        {
            if (callback == null) animationCallbacks.Remove(view);
            else animationCallbacks.AddOrUpdate(view, callback);
        }
    }
}

namespace Android.App
{
    /// <summary>The platform action bar of an activity (SetActionBar): title and up button.</summary>
    [Register("android/app/ActionBar", DoNotGenerateAcw = true)]
    public partial class ActionBar : Java.Lang.Object
    {
        internal Android.Widget.Toolbar Toolbar { get; set; }
        public string Title { get => Toolbar?.Title; set { if (Toolbar != null) Toolbar.Title = value; } }
        public bool DisplayHomeAsUpEnabled { get; private set; }
        /// <summary>
        /// Only recorded. Android's action bar also shows or hides the up arrow.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;
    }

    public partial class Activity
    {
        ActionBar platformActionBar;

        /// <summary>Makes the toolbar the activity's action bar.</summary>
        public void SetActionBar(Android.Widget.Toolbar toolbar) => platformActionBar = toolbar == null ? null : new ActionBar { Toolbar = toolbar };

        /// <summary>
        /// Null until SetActionBar is given a toolbar. On Android an activity can also get an
        /// action bar from its theme.
        /// </summary>
        public ActionBar ActionBar => platformActionBar;
    }
}

namespace Android.Graphics.Drawables
{
    public partial class Drawable
    {
        /// <summary>Tints with the list's default colour (no states are drawn).</summary>
        public virtual void SetTintList(Android.Content.Res.ColorStateList tint) => TintColor = tint?.DefaultColor;
    }

    public partial class RippleDrawable
    {
        public RippleDrawable(Android.Content.Res.ColorStateList color, Drawable content, Drawable mask) => Init(color, content, mask);
    }
}

namespace Android.Content
{
    public partial class Intent
    {
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";

        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) { E.PutParcelableArrayList(name, value); return this; }

        public IList<IParcelable> GetParcelableArrayListExtra(string name) => extras?.GetParcelableArrayList(name);
    }
}

namespace Android.OS
{
    public partial class Bundle
    {
        public void PutParcelableArrayList(string key, IList<IParcelable> value) => map[key] = value?.ToList();

        public IList<IParcelable> GetParcelableArrayList(string key) => map.TryGetValue(key, out var v) ? v as List<IParcelable> : null;
    }
}

namespace AndroidX.Media3.Common
{
    /// <summary>The MIME types the app names.</summary>
    public static partial class MimeTypes
    {
        public const string VideoH264 = "video/avc";
    }
}
