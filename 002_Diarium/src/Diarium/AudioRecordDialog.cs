/*
 * Records microphone audio into a cache file and lets the user pause, resume, stop, play back or
 * discard it. Save passes the file path to DatabaseHelper.AddAudio for the hosting entry. The
 * state lives in a few fields. recorder is non-null while a recording is running or paused,
 * recordingStarted is null until a recording begins, isStopped marks a finished recording, and
 * player is non-null during playback. UpdateButtonStates sets every button's enabled state from
 * these fields. A 40 ms timer drives UpdateRecordingDuration, which shows playback progress or
 * elapsed recording time and stops recording at the duration limit.
 */
using System.Timers;
using Android;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Button;
using Google.Android.Material.Dialog;
using Google.Android.Material.ProgressIndicator;
using MeltaRo;
using static Diarium.DiaryEntry;
using static Diarium.Helper;
using static MeltaRo.Localized;
using static MeltaRo.Tools;

namespace Diarium;

internal sealed class AudioRecordDialog : AndroidX.Fragment.App.DialogFragment
{
	/// <summary>
	/// A System.Timers timer raises Elapsed on a thread-pool thread every 40 ms until it is
	/// stopped. That is why UpdateRecordingDuration posts its work to the view.
	/// </summary>
	readonly System.Timers.Timer timer = new(interval: 40) { AutoReset = true };
	/// <summary>
	/// The limit is 216,000,000 divided by the bitrate and truncated. For a bitrate of 128,000 it
	/// is 1687 seconds.
	/// </summary>
	readonly long maxDurationSeconds = (int)(216_000_000d / AudioAttachmentBitrate);
	LinearProgressIndicator progressIndicator;
	TextView statusTxt;
	TextView durationTxt;
	MaterialButton stopBtn;
	MaterialButton playBtn;
	MaterialButton deleteBtn;
	MaterialButton recordBtn;
	Button dialogSaveBtn;
	bool isPaused;
	bool isStopped;
	MediaRecorder recorder;
	MediaPlayer player;
	DateTimeOffset? recordingStarted;
	string tempFilePath;
	DateTimeOffset recordingPaused;

	public override void OnCreate(Bundle savedInstanceState)
	{
		base.OnCreate(savedInstanceState);
		// Without the microphone permission, the dialog dismisses itself before it is built.
		if (!HasPermission(Manifest.Permission.RecordAudio))
		{
			DismissAllowingStateLoss();
		}
	}

	public override void OnStop()
	{
		base.OnStop();

		// Pause audio recording when backgrounding the app.
		if (!isStopped && timer.Enabled)
		{
			recordBtn.CallOnClick();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		timer.Dispose();
		recorder?.Release();
		player?.Release();

		// Discard the file if it was not added as an attachment.
		if (tempFilePath != null)
		{
			File.Delete(tempFilePath);
		}
	}

	public override Dialog OnCreateDialog(Bundle savedInstanceState)
	{
		View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.record_audio_dialog, null);

		// Assign views.
		progressIndicator = view.FindViewById<LinearProgressIndicator>(Resource.Id.progress_indicator);
		stopBtn = view.FindViewById<MaterialButton>(Resource.Id.stop_btn);
		recordBtn = view.FindViewById<MaterialButton>(Resource.Id.record_btn);
		playBtn = view.FindViewById<MaterialButton>(Resource.Id.play_btn);
		deleteBtn = view.FindViewById<MaterialButton>(Resource.Id.delete_btn);
		statusTxt = view.FindViewById<TextView>(Resource.Id.status_txt);
		durationTxt = view.FindViewById<TextView>(Resource.Id.duration_txt);

		// Attach event listeners.
		recordBtn.Click += RecordBtn_Click;
		deleteBtn.Click += DeleteBtn_Click;
		playBtn.Click += StartBtn_Click;
		stopBtn.Click += StopBtn_Click;
		timer.Elapsed += UpdateRecordingDuration;

		UpdateRecordingDuration();
		UpdateButtonStates();
		// Back presses and outside touches cannot close the dialog; only its buttons can.
		Cancelable = false;

		AndroidX.AppCompat.App.AlertDialog dialog = SetNegativeButton(new MaterialAlertDialogBuilder(Activity)
			.SetTitle(Resource.String.recording_an_audio)
			.SetView(view), Resource.String.cancel)
			.SetPositiveButton(Resource.String.save, (_, _) => DatabaseHelper.AddAudio((Activity as DetailsActivity).Entry, tempFilePath))
			.Create();

		// The save button is looked up once the dialog is shown, and it stays disabled until a
		// recording is stopped.
		dialog.ShowEvent += delegate
		{
			dialogSaveBtn = dialog.GetButton((int)DialogButtonType.Positive);
			dialogSaveBtn.Enabled = false;
		};

		return dialog;
	}

	private void UpdateButtonStates()
	{
		// The button shows the record icon when idle, paused or stopped, and the pause icon while
		// recording.
		recordBtn.SetIconResource(isStopped || !timer.Enabled ? Resource.Drawable.round_fiber_manual_record_24 : Resource.Drawable.round_pause_24);
		// The null check is needed because this also runs from OnCreateDialog, before the dialog
		// is shown.
		dialogSaveBtn?.Enabled = isStopped;
		recordBtn.Enabled = !isStopped;
		stopBtn.Enabled = recorder != null;
		playBtn.Enabled = isStopped;
		deleteBtn.Enabled = isStopped && player == null;
	}

	private void StopBtn_Click(object sender, System.EventArgs e)
	{
		progressIndicator.Indeterminate = false;
		statusTxt.Text = L(Resource.String.recording_stopped);
		isPaused = false;
		isStopped = true;
		try
		{
			// Stop can throw if almost nothing was recorded. Either way, the recorder is then
			// released and nulled, which disables the stop button.
			recorder?.Stop();
		}
		catch (Java.Lang.RuntimeException)
		{
			// Delete empty file on accidental short recording.
			DeleteBtn_Click(null, null);
		}
		timer.Stop();
		recorder?.Release();
		recorder = null;
		UpdateButtonStates();
	}

	private void DeleteBtn_Click(object sender, System.EventArgs e)
	{
		// Returns the dialog to its idle state. The file stays on disk until the next recording or
		// OnDestroy deletes it.
		isStopped = false;
		statusTxt.Text = "";
		recordingStarted = null;
		UpdateRecordingDuration();
		UpdateButtonStates();
	}

	private void RecordBtn_Click(object sender, System.EventArgs e)
	{
		// A null start time means nothing has been recorded yet, either at first or after a
		// delete.
		if (recordingStarted == null)
		{
			// Prepare new recording.
			progressIndicator.Indeterminate = true;
			statusTxt.Text = L(Resource.String.recording);
			recorder = OperatingSystem.IsAndroidVersionAtLeast(31)
				? new MediaRecorder(Context)
				: new MediaRecorder();
			recorder.SetAudioSource(AudioSource.Mic);
			recorder.SetOutputFormat(OutputFormat.Mpeg4);
			// Samsung devices below API 30 get AMR-WB. Every other device uses AAC.
			recorder.SetAudioEncoder(OperatingSystem.IsAndroidVersionAtLeast(30) || Android.OS.Build.Manufacturer != "samsung"
				? AudioEncoder.Aac
				: AudioEncoder.AmrWb);
			recorder.SetAudioSamplingRate(44_100);
			recorder.SetAudioEncodingBitRate(AudioAttachmentBitrate);
			recorder.SetAudioChannels(2);
			// Every recording reuses the same path, so the previous file is removed first.
			if (tempFilePath != null)
			{
				File.Delete(tempFilePath);
			}

			tempFilePath = Path.Combine(Context.CacheDir.AbsolutePath, AudioRecordingFileName);
			recorder.SetOutputFile(tempFilePath);
			try
			{
				recorder.Prepare();
				recorder.Start();
			}
			catch (Java.Lang.RuntimeException exc)
			{
				exc.Message.ShowToast(); // Show caused exception (typically "stop failed") because these are not caught by AppData.
				DismissAllowingStateLoss();
			}
			recordingStarted = DateTimeOffset.UtcNow;
		}
		else
		{
			// Resume/Pause recording.
			isPaused = !isPaused;
			progressIndicator.Indeterminate = !isPaused;
			statusTxt.Text = L(isPaused ? Resource.String.recording_paused : Resource.String.recording);
			if (isPaused)
			{
				recorder.Pause();
				recordingPaused = DateTimeOffset.UtcNow;
			}
			else
			{
				recorder.Resume();
				// The start time is moved forward by the length of the pause, so elapsed time
				// leaves out pauses. Paused 5 seconds after 10 seconds of recording, the clock
				// resumes at 10 seconds, not 15.
				recordingStarted += DateTimeOffset.UtcNow - recordingPaused;
			}
		}

		// The timer runs only while recording or playing.
		if (isPaused)
		{
			timer.Stop();
		}
		else
		{
			timer.Start();
		}
		UpdateButtonStates();
	}

	private void StartBtn_Click(object sender, System.EventArgs e)
	{
		// Whether a player exists decides between playing and stopping. Completion calls this same
		// handler, so the end of playback runs the stop branch.
		if (player == null)
		{
			// Play the audio back.
			playBtn.SetIconResource(Resource.Drawable.round_stop_24);
			deleteBtn.Enabled = stopBtn.Enabled = false;
			player = new MediaPlayer();
			player.SetDataSource(tempFilePath);
			player.Prepare();
			player.Completion += StartBtn_Click;
			player.Start();
			// Max and the later SetProgressCompat values are both the player's millisecond
			// positions.
			progressIndicator.Max = player.Duration;
			timer.Start();
		}
		else
		{
			// Stop playback.
			timer.Stop();
			progressIndicator.Progress = 0;
			deleteBtn.Enabled = true;
			playBtn.SetIconResource(Resource.Drawable.round_play_arrow_24);
			player.Release();
			player = null;
		}
		UpdateButtonStates();
	}

	private void UpdateRecordingDuration(object sender = null, ElapsedEventArgs e = null)
	{
		// Timer callbacks come from a background thread, so the view updates are posted to the UI
		// thread.
		progressIndicator.Post(() =>
		{
			if (player != null)
			{
				try
				{
					// An IllegalStateException while reading the position is ignored, and the
					// progress bar keeps its last value.
					progressIndicator.SetProgressCompat(player.CurrentPosition, true);
				}
				catch (Java.Lang.IllegalStateException)
				{
				}
			}
			else if (recordingStarted is DateTimeOffset start)
			{
				TimeSpan duration = DateTimeOffset.UtcNow - start;
				durationTxt.Text = duration.PrintRecordingDuration();

				// Reaching the limit stops recording through the same path as the stop button.
				if (maxDurationSeconds < duration.TotalSeconds)
				{
					// Stop recording if file size limit has been reached.
					StopBtn_Click(null, null);
					"Recording stopped: maximum file size has been reached".ShowToast();
				}
			}
			else
			{
				durationTxt.Text = TimeSpan.Zero.PrintRecordingDuration();
			}
		});
	}
}
