// Stand-in for Android.Widget (Mono.Android): the framework widgets keep their text, checked state,
// selection, adapter and listeners; list views create and bind a row view for each adapter item when the
// adapter is set or notified, so the app's bind code runs. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    /// <summary>
    /// Mirrors the Mono.Android widget classes as plain state holders. Text views raise their
    /// change events but apply input filters only when typed into, compound buttons and radio
    /// groups keep checked state in step, and only horizontal linear layouts place their children.
    /// </summary>
    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum ToastLength { Short = 0, Long = 1 }
    [Flags] public enum ShowDividers { None = 0, Beginning = 1, Middle = 2, End = 4 }
    public enum LayoutRules
    {
        LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8,
        AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14,
        CenterVertical = 15, StartOf = 16, EndOf = 17, AlignStart = 18, AlignEnd = 19, AlignParentStart = 20, AlignParentEnd = 21,
    }
    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }

    public partial class TextView : View
    {
        Java.Lang.ICharSequence text = new Java.Lang.String("");

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { ApplyAttributes(attrs); }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        void ApplyAttributes(IAttributeSet attrs)
        {
            if (attrs is not LayoutInflater.XmlAttributes a) return;
            if (a.Get("text") is { } t) SetTextSilently(a.ResolveString(t));
            if (a.Get("hint") is { } h) Hint = a.ResolveString(h);
            if (a.Get("inputType") is { } it && it.Contains("Password")) InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
            if (a.Get("maxLines") is { } ml && int.TryParse(ml, out var n)) MaxLines = n;
        }

        /// <summary>Editable text views keep a SpannableStringBuilder as their text.</summary>
        protected virtual bool IsEditableText => false;
        void SetTextSilently(string value) => text = IsEditableText ? new SpannableStringBuilder(value ?? "") : new Java.Lang.String(value ?? "");

        public virtual string Text { get => text?.ToString() ?? ""; set => TextFormatted = new Java.Lang.String(value ?? ""); }
        /// <summary>
        /// Input filters are not applied here, only in EditText.Type, whereas Android's setText
        /// runs the new text through every filter before storing it.
        /// </summary>
        public virtual Java.Lang.ICharSequence TextFormatted
        {
            get => text;
            set
            {
                var old = text?.ToString() ?? "";
                var newText = value ?? new Java.Lang.String("");
                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, old.Length, newText.Length()));
                text = IsEditableText ? new SpannableStringBuilder(newText) : newText;
                AfterSetText(0, old.Length, text.Length());
            }
        }
        public void SetText(string value, BufferType type) => Text = value;
        public void SetText(Java.Lang.ICharSequence value, BufferType type) => TextFormatted = value;
        public void SetText(int resid) => Text = Context.GetString(resid);
        public void SetText(char[] chars, int start, int len) => Text = new string(chars, start, len);
        public IEditable EditableText => text as IEditable;
        public int Length() => text?.Length() ?? 0;

        /// <summary>Tells the watchers of an edit that replaced `before` characters at `start` by `count` new ones.</summary>
        internal void AfterSetText(int start, int before, int count)
        {
            TextChanged?.Invoke(this, new TextChangedEventArgs(text, start, before, count));
            if (text is IEditable e)
            {
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(e));
            }
            OnTextChanged(text, start, before, count);
        }

        protected virtual void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

        public string Hint { get => HintFormatted?.ToString(); set => HintFormatted = value == null ? null : new Java.Lang.String(value); }
        public Java.Lang.ICharSequence HintFormatted { get; set; }
        public float TextSize { get; set; } = 14 * 2.625f;
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics);
        public ColorStateList TextColors { get; private set; } = ColorStateList.ValueOf(Color.Black);
        public void SetTextColor(Color color) => TextColors = ColorStateList.ValueOf(color);
        public void SetTextColor(ColorStateList colors) => TextColors = colors;
        public Typeface Typeface { get; set; }
        /// <summary>
        /// The style argument is ignored, so no bold or italic variant is derived from the typeface
        /// as Android does.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;
        public void SetTypeface(Typeface tf) => Typeface = tf;
        public GravityFlags Gravity { get; set; }
        public int MaxLines { get; set; } = int.MaxValue;
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public void SetSingleLine() => MaxLines = 1;
        public void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public float LineSpacingExtra { get; private set; }
        public float LineSpacingMultiplier { get; private set; } = 1;
        public void SetLineSpacing(float add, float mult) { LineSpacingExtra = add; LineSpacingMultiplier = mult; }
        public float LetterSpacing { get; set; }
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public Paint Paint { get; } = new Paint();
        public Android.Text.Layout Layout => null;
        public void SetShadowLayer(float radius, float dx, float dy, Color color) { }
        /// <summary>
        /// Both SetTextAppearance overloads do nothing, so the style's text size, color and
        /// typeface are not applied, unlike Android.
        /// </summary>
        public void SetTextAppearance(int resId) { }
        public void SetTextAppearance(Context context, int resId) { }
        public int CompoundDrawablePadding { get; set; }
        public ColorStateList CompoundDrawableTintList { get; set; }
        readonly Drawable[] compound = new Drawable[4];
        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) { compound[0] = left; compound[1] = top; compound[2] = right; compound[3] = bottom; }
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) => SetCompoundDrawables(left, top, right, bottom);
        /// <summary>
        /// The resource-id overloads do nothing. Android loads and sets these drawables, but here
        /// GetCompoundDrawables keeps whatever was set before.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom) => SetCompoundDrawables(start, top, end, bottom);
        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(int start, int top, int end, int bottom) { }
        public Drawable[] GetCompoundDrawables() => (Drawable[])compound.Clone();
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public ImeAction ImeOptions { get; set; }
        public Android.Text.Method.IKeyListener KeyListener { get; set; }
        IInputFilter[] filters = System.Array.Empty<IInputFilter>();
        public void SetFilters(IInputFilter[] filters) => this.filters = filters ?? System.Array.Empty<IInputFilter>();
        public IInputFilter[] GetFilters() => filters;
        public int SelectionStart { get; internal set; }
        public int SelectionEnd { get; internal set; }
        public string Error { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;
        /// <summary>What pressing the keyboard's action key does.</summary>
        public bool OnEditorAction(ImeAction actionCode)
        {
            // With no EditorAction handler nothing happens, whereas Android falls back to a
            // default action, such as moving focus for Next.
            if (EditorAction == null) return false;
            var e = new EditorActionEventArgs(true, actionCode, null);
            EditorAction(this, e);
            return e.Handled;
        }

        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
        public partial class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { TextFormatted = new SpannableStringBuilder(""); Focusable = true; }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; if (TextFormatted is not IEditable) TextFormatted = new SpannableStringBuilder(Text); }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected override bool IsEditableText => true;
        public override Java.Lang.ICharSequence TextFormatted
        {
            get => base.TextFormatted;
            set { base.TextFormatted = value; SelectionStart = SelectionEnd = Length(); }
        }
        /// <summary>
        /// Out-of-range indexes are clamped into 0..Length(), whereas Android throws
        /// IndexOutOfBoundsException for them.
        /// </summary>
        public void SetSelection(int index) { SelectionStart = SelectionEnd = Math.Clamp(index, 0, Length()); }
        public void SetSelection(int start, int stop) { SelectionStart = Math.Clamp(start, 0, Length()); SelectionEnd = Math.Clamp(stop, 0, Length()); }
        public void SelectAll() { SelectionStart = 0; SelectionEnd = Length(); }

        /// <summary>Types text at the cursor as a keyboard would, replacing the selection; watchers see the edit.</summary>
        internal virtual void Type(string input)
        {
            var editable = EditableText ?? new SpannableStringBuilder(Text);
            int start = Math.Min(SelectionStart, SelectionEnd), end = Math.Max(SelectionStart, SelectionEnd);
            Java.Lang.ICharSequence insert = new Java.Lang.String(input);
            foreach (var f in GetFilters()) insert = f.FilterFormatted(insert, 0, insert.Length(), editable as ISpanned, start, end) ?? insert;
            editable.Replace(start, end, insert);
            SelectionStart = SelectionEnd = start + insert.Length();
            AfterSetText(start, end - start, insert.Length());
        }
    }

    public partial class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected AutoCompleteTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public IListAdapter Adapter { get; set; }
        public void SetAdapter<T>(T adapter) where T : IListAdapter => Adapter = adapter;
        public int Threshold { get; set; } = 2;
        public bool IsPopupShowing { get; private set; }
        public bool IsPerformingCompletion { get; private set; }
        public void ShowDropDown() => IsPopupShowing = true;
        public void DismissDropDown() => IsPopupShowing = false;
        /// <summary>
        /// The filter flag is ignored. This stub never filters suggestions or opens the drop-down
        /// by itself, whereas Android filters when the flag is true.
        /// </summary>
        public void SetText(string text, bool filter) => Text = text;
        public void SetText(Java.Lang.ICharSequence text, bool filter) => TextFormatted = text;
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
        /// <summary>Picks a suggestion row: its text goes into the field and the item-click handlers run.</summary>
        internal void PickSuggestion(int position)
        {
            var item = Adapter.GetItem(position);
            IsPerformingCompletion = true;
            Text = (Adapter as IFilterable)?.Filter?.ConvertResultToStringFormatted(item)?.ToString() ?? item?.ToString();
            IsPerformingCompletion = false;
            IsPopupShowing = false;
            var row = Adapter.GetView(position, null, null);
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, row, position, Adapter.GetItemId(position)));
        }
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public abstract partial class CompoundButton : Button, ICheckable
    {
        bool isChecked;
        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { if (attrs is LayoutInflater.XmlAttributes a && a.Get("checked") == "true") isChecked = true; }
        public CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }
        public virtual void Toggle() => Checked = !Checked;
        /// <summary>
        /// Returns true whenever the button is enabled, whereas Android returns whether a click
        /// listener handled the click.
        /// </summary>
        public override bool PerformClick() { if (!Enabled) return false; Toggle(); base.PerformClick(); return true; }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public partial class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; } public bool IsChecked { get; } }
    }

    public interface ICheckable : IJavaObject { bool Checked { get; set; } void Toggle(); }

    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public partial class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public override void Toggle() { if (!Checked) { Checked = true; (Parent as RadioGroup)?.Check(Id); } }
    }

    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Drawable Drawable { get; private set; }
        /// <summary>What the image shows, for the device's screen print: a resource name, "bitmap WxH" or nothing.</summary>
        internal string Source { get; private set; }
        public virtual void SetImageResource(int resId) { Source = resId == 0 ? null : ResourceTable.Name(resId); Drawable = resId == 0 ? null : Resources.GetDrawable(resId); }
        public virtual void SetImageDrawable(Drawable drawable) { Drawable = drawable; Source = drawable == null ? null : "drawable"; }
        public virtual void SetImageBitmap(Bitmap bm) { Drawable = bm == null ? null : new BitmapDrawable(bm); Source = bm == null ? null : $"bitmap {bm.Width}x{bm.Height}"; }
        public ColorStateList ImageTintList { get; set; }
        /// <summary>
        /// Both setters are ignored, so the scale type and bound adjustment have no effect on
        /// measuring, unlike Android.
        /// </summary>
        public void SetScaleType(ScaleType scaleType) { }
        public void SetAdjustViewBounds(bool adjustViewBounds) { }
        /// <summary>As big as its drawable, with the padding.</summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension(
            ResolveSize(Math.Max(Drawable?.IntrinsicWidth ?? 0, 0) + PaddingLeft + PaddingRight, widthMeasureSpec),
            ResolveSize(Math.Max(Drawable?.IntrinsicHeight ?? 0, 0) + PaddingTop + PaddingBottom, heightMeasureSpec));

        public sealed partial class ScaleType : Java.Lang.Object
        {
            readonly string name;
            ScaleType(string name) { this.name = name; }
            public static ScaleType Center { get; } = new("CENTER");
            public static ScaleType CenterCrop { get; } = new("CENTER_CROP");
            public static ScaleType FitCenter { get; } = new("FIT_CENTER");
            public override string ToString() => name;
        }
    }

    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public partial class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual int Progress { get; set; }
        public virtual int Max { get; set; } = 100;
        public virtual int Min { get; set; }
        public virtual bool Indeterminate { get; set; }
    }

    public partial class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// The value is neither clamped to Min and Max nor compared with the old one, so every set
        /// raises ProgressChanged with FromUser false. Android clamps the value and notifies only
        /// on a change.
        /// </summary>
        public override int Progress { get => base.Progress; set { base.Progress = value; ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, value, false)); } }
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public partial class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
            public SeekBar SeekBar { get; } public int Progress { get; } public bool FromUser { get; }
        }
    }

    public partial class Space : View
    {
        public Space(Context context) : base(context) { }
        public Space(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public bool FillViewport { get; set; }
        /// <summary>
        /// Jumps straight to the target with no animation, unlike Android's smooth scroll.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
        /// <summary>
        /// Does nothing, so the view does not scroll to bring the child into view as Android does.
        /// </summary>
        public virtual void ScrollToDescendant(View child) { }
    }

    public partial class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected HorizontalScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
    }

    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { if (attrs is LayoutInflater.XmlAttributes a && a.Get("orientation") == "vertical") Orientation = Orientation.Vertical; }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Orientation Orientation { get; set; }
        public ShowDividers ShowDividers { get; set; }
        /// <summary>
        /// Gravity and divider drawables are ignored here, though Android applies both.
        /// </summary>
        public void SetGravity(GravityFlags gravity) { }
        public void SetDividerDrawable(Drawable divider) { }
        /// <summary>A horizontal layout puts its children side by side, each as wide and high as it measures with no limit.</summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            // Vertical layouts return without placing their children, and weights, gravity and
            // child margins are ignored, unlike Android's LinearLayout, which places children in
            // both orientations.
            if (Orientation != Orientation.Horizontal) return;
            int x = PaddingLeft, unlimited = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            foreach (var c in Children.Where(c => c.Visibility != ViewStates.Gone))
            {
                c.Measure(unlimited, unlimited);
                c.Layout(x, PaddingTop, x + c.MeasuredWidth, PaddingTop + c.MeasuredHeight);
                x += c.MeasuredWidth;
            }
        }
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public partial class RadioGroup : LinearLayout
    {
        int checkedId = -1;
        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RadioGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int CheckedRadioButtonId => checkedId;
        public void Check(int id)
        {
            if (id == checkedId) return;
            checkedId = id;
            foreach (var rb in Walk().OfType<RadioButton>()) rb.Checked = rb.Id == id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }
        public void ClearCheck() => Check(-1);
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public partial class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; } public int CheckedId { get; } }
    }

    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public void SetGravity(GravityFlags gravity) { }
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
        public new partial class LayoutParams : MarginLayoutParams
        {
            readonly Dictionary<LayoutRules, int> rules = new();
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public void AddRule(LayoutRules verb) => rules[verb] = -1;
            public void AddRule(LayoutRules verb, int subject) => rules[verb] = subject;
        }
    }

    public partial class GridLayout : ViewGroup
    {
        public GridLayout(Context context) : base(context) { }
        public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected GridLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int ColumnCount { get; set; }
        public int RowCount { get; set; }
        public Orientation Orientation { get; set; }
        public static Spec InvokeSpec(int start) => new Spec(start, 1, 0);
        public static Spec InvokeSpec(int start, float weight) => new Spec(start, 1, weight);
        public static Spec InvokeSpec(int start, int size) => new Spec(start, size, 0);
        public static Spec InvokeSpec(int start, int size, float weight) => new Spec(start, size, weight);
        /// <summary>
        /// The alignment argument is dropped, so specs made with an alignment match those made
        /// without one, unlike Android.
        /// </summary>
        public static Spec InvokeSpec(int start, Alignment alignment) => new Spec(start, 1, 0);
        public static Spec InvokeSpec(int start, Alignment alignment, float weight) => new Spec(start, 1, weight);
        public static readonly Alignment Fill = new(), Center = new(), Start = new(), End = new();
        public partial class Alignment : Java.Lang.Object { }
        public partial class Spec : Java.Lang.Object
        {
            internal Spec(int start, int size, float weight) { Start = start; Size = size; Weight = weight; }
            internal int Start { get; } internal int Size { get; } internal float Weight { get; }
        }
        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams() : base(WrapContent, WrapContent) { }
            public LayoutParams(Spec rowSpec, Spec columnSpec) : base(WrapContent, WrapContent) { RowSpec = rowSpec; ColumnSpec = columnSpec; }
            public Spec RowSpec { get; set; }
            public Spec ColumnSpec { get; set; }
        }
    }

    public partial class Toast : Java.Lang.Object
    {
        Toast(Context context, string text, ToastLength duration) { Context = context; Text = text; Duration = duration; }
        public Context Context { get; }
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text, duration);
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => new Toast(context, text?.ToString(), duration);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context, context.GetString(resId), duration);
        public void SetText(string s) => Text = s;
        public void SetText(int resId) => Text = Context.GetString(resId);
        /// <summary>
        /// Gravity and offsets are ignored, and Cancel below does nothing, whereas Android
        /// repositions or dismisses the toast.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        public void Show() => DeviceHost.ShowToast(Text);
        public void Cancel() { }
    }

    public partial class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public string Title { get; set; }
    }
}
