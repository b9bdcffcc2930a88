/*
 * Wraps a RichTextView's input connection: the class extends BaseInputConnection bound to the
 * view, yet forwards nearly every editing call to a second IInputConnection passed in by the
 * caller and returns its result unchanged. Only SendKeyEvent and CloseConnection run the base
 * class's own code, and GetExtractedText always answers null. Calls that Android added in later
 * API levels first check the running version and return false or null on older systems. Both
 * fields are set once in the constructor and read by all forwarding methods.
 */
using System;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;

namespace Diarium
{
	internal sealed class SamsungInputConnection : BaseInputConnection
	{
		private RichTextView _view;
		/// <summary>
		/// Target of every forwarded call; a false or null it returns reaches the input method
		/// unchanged.
		/// </summary>
		private IInputConnection _inputConnection;

		/// <summary>
		/// The true argument is BaseInputConnection's fullEditor flag, so the base class treats the
		/// view as a full text editor for the calls it still handles itself.
		/// </summary>
		public SamsungInputConnection(RichTextView view, IInputConnection inputConnection) : base(view, true)
		{
			_view = view;
			_inputConnection = inputConnection;
		}

		/// <summary>
		/// Points the base class at the view's own editable buffer, so key events it handles edit
		/// the same text the view shows.
		/// </summary>
		public override IEditable Editable => _view.EditableText;

		public override bool BeginBatchEdit()
		{
			return _inputConnection.BeginBatchEdit();
		}

		public override bool EndBatchEdit()
		{
			return _inputConnection.EndBatchEdit();
		}

		public override bool ClearMetaKeyStates(MetaKeyStates states)
		{
			return _inputConnection.ClearMetaKeyStates(states);
		}

		public override bool SendKeyEvent(KeyEvent e)
		{
			// Key events go through BaseInputConnection's own handling, not the wrapped
			// connection.
			return base.SendKeyEvent(e);
		}

		public override bool CommitCompletion(CompletionInfo text)
		{
			return _inputConnection.CommitCompletion(text);
		}

		public override bool CommitCorrection(CorrectionInfo correctionInfo)
		{
			return _inputConnection.CommitCorrection(correctionInfo);
		}

		public override bool PerformEditorAction(ImeAction actionCode)
		{
			return _inputConnection.PerformEditorAction(actionCode);
		}

		public override bool PerformContextMenuAction(int id)
		{
			return _inputConnection.PerformContextMenuAction(id);
		}

		public override ExtractedText GetExtractedText(ExtractedTextRequest request, GetTextFlags flags)
		{
			// Null tells the input method that no extracted text is available through this
			// connection.
			return null;
		}

		public override bool PerformPrivateCommand(string action, Bundle data)
		{
			return _inputConnection.PerformPrivateCommand(action, data);
		}

		public override bool SetComposingText(Java.Lang.ICharSequence text, int newCursorPosition)
		{
			return _inputConnection.SetComposingText(text, newCursorPosition);
		}

		public override bool CommitText(Java.Lang.ICharSequence text, int newCursorPosition)
		{
			return _inputConnection.CommitText(text, newCursorPosition);
		}

		public override bool CommitContent(InputContentInfo inputContentInfo, InputContentFlags flags, Bundle opts)
		{
			// CommitContent exists only from API 25; below that, false reports the content as not
			// accepted.
			if (!OperatingSystem.IsAndroidVersionAtLeast(25))
			{
				return false;
			}
			return _inputConnection.CommitContent(inputContentInfo, flags, opts);
		}

		public override bool DeleteSurroundingText(int beforeLength, int afterLength)
		{
			return _inputConnection.DeleteSurroundingText(beforeLength, afterLength);
		}

		public override bool RequestCursorUpdates(int cursorUpdateMode)
		{
			return _inputConnection.RequestCursorUpdates(cursorUpdateMode);
		}

		public override bool ReportFullscreenMode(bool enabled)
		{
			return _inputConnection.ReportFullscreenMode(enabled);
		}

		public override bool SetSelection(int start, int end)
		{
			return _inputConnection.SetSelection(start, end);
		}

		public override bool FinishComposingText()
		{
			return _inputConnection.FinishComposingText();
		}

		public override bool SetComposingRegion(int start, int end)
		{
			return _inputConnection.SetComposingRegion(start, end);
		}

		public override bool DeleteSurroundingTextInCodePoints(int beforeLength, int afterLength)
		{
			return _inputConnection.DeleteSurroundingTextInCodePoints(beforeLength, afterLength);
		}

		public override CapitalizationMode GetCursorCapsMode(CapitalizationMode reqModes)
		{
			return _inputConnection.GetCursorCapsMode(reqModes);
		}

		public override Java.Lang.ICharSequence GetSelectedTextFormatted(GetTextFlags flags)
		{
			return _inputConnection.GetSelectedTextFormatted(flags);
		}

		public override Java.Lang.ICharSequence GetTextAfterCursorFormatted(int length, GetTextFlags flags)
		{
			return _inputConnection.GetTextAfterCursorFormatted(length, flags);
		}

		public override Java.Lang.ICharSequence GetTextBeforeCursorFormatted(int length, GetTextFlags flags)
		{
			return _inputConnection.GetTextBeforeCursorFormatted(length, flags);
		}

		public override bool ReplaceText(int start, int end, Java.Lang.ICharSequence text, int newCursorPosition, TextAttribute textAttribute)
		{
			// ReplaceText exists only from API 34; on older systems the replacement is refused
			// with false.
			if (!OperatingSystem.IsAndroidVersionAtLeast(34))
			{
				return false;
			}
			return _inputConnection.ReplaceText(start, end, text, newCursorPosition, textAttribute);
		}

		public override void CloseConnection()
		{
			// Only the base class's cleanup runs; the wrapped connection is not closed here.
			base.CloseConnection();
		}

		public override SurroundingText GetSurroundingText(int beforeLength, int afterLength, int flags)
		{
			// GetSurroundingText exists only from API 31; null on older systems means no text is
			// offered.
			if (!OperatingSystem.IsAndroidVersionAtLeast(31))
			{
				return null;
			}
			return _inputConnection.GetSurroundingText(beforeLength, afterLength, flags);
		}

		public override TextSnapshot TakeSnapshot()
		{
			// TakeSnapshot exists only from API 33; older systems get null instead of a snapshot.
			if (!OperatingSystem.IsAndroidVersionAtLeast(33))
			{
				return null;
			}
			return _inputConnection.TakeSnapshot();
		}
	}
}
