// Stand-in for Android.Media's MediaPlayer and MediaRecorder (Mono.Android). Nothing is played or heard:
// the player keeps its data source, knows no duration (0) and completes right after Start; the recorder
// writes its output file when stopped, a small valid file of the chosen format (an MPEG-4 or 3GPP file with
// a movie header of the recorded time and no tracks; the AMR magic for AMR). Both keep the states of the
// real classes and throw IllegalStateException for calls out of order.
using System;
using System.IO;
using System.Text;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Media
{
    public enum AudioSource { Default = 0, Mic = 1, VoiceUplink = 2, VoiceDownlink = 3, VoiceCall = 4, Camcorder = 5, VoiceRecognition = 6, VoiceCommunication = 7, Unprocessed = 9 }

    public enum OutputFormat { Default = 0, ThreeGpp = 1, Mpeg4 = 2, AmrNb = 3, AmrWb = 4, AacAdts = 6, Webm = 9, Ogg = 11 }

    public enum AudioEncoder { Default = 0, AmrNb = 1, AmrWb = 2, Aac = 3, HeAac = 4, AacEld = 5, Vorbis = 6, Opus = 7 }

    [Register("android/media/MediaPlayer", DoNotGenerateAcw = true)]
    public partial class MediaPlayer : Java.Lang.Object
    {
        enum State { Idle, Initialized, Prepared, Started, Paused, Stopped, Completed, End }
        State state = State.Idle;

        public MediaPlayer() { }

        public static MediaPlayer Create(Context context, Android.Net.Uri uri)
        {
            var player = new MediaPlayer();
            try { player.SetDataSource(context, uri); player.Prepare(); return player; }
            catch (Java.IO.IOException) { return null; }
        }

        /// <summary>Where the media comes from: a path or web address.</summary>
        public string DataSource { get; private set; }

        public event EventHandler Completion;
        public event EventHandler Prepared;

        public void SetDataSource(string path)
        {
            Need(State.Idle);
            if (!path.Contains("://") && !File.Exists(path)) throw new Java.IO.FileNotFoundException(path + ": open failed: ENOENT (No such file or directory)");
            DataSource = path;
            state = State.Initialized;
        }

        public void SetDataSource(Context context, Android.Net.Uri uri) => SetDataSource(Android.Content.ContentResolver.FilePath(uri) ?? uri.ToString());

        public void Prepare() { Need(State.Initialized, State.Stopped); state = State.Prepared; }

        public void PrepareAsync()
        {
            Prepare();
            new Handler(Looper.MainLooper).Post(() => Prepared?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>Plays nothing; with no duration known, playback completes at once (on the main thread).</summary>
        public void Start()
        {
            Need(State.Prepared, State.Started, State.Paused, State.Completed);
            state = State.Started;
            // Start posts completion to the main thread at once, so Completion fires after the
            // current message; on Android it fires only once the media has played to its end.
            new Handler(Looper.MainLooper).Post(() =>
            {
                if (state != State.Started) return;
                state = State.Completed;
                Completion?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Pause() { Need(State.Started, State.Paused, State.Completed); state = State.Paused; }
        public void Stop() { Need(State.Prepared, State.Started, State.Paused, State.Stopped, State.Completed); state = State.Stopped; }
        /// <summary>
        /// SeekTo only checks the state and moves no position.
        /// </summary>
        public void SeekTo(int msec) => Need(State.Prepared, State.Started, State.Paused, State.Completed);
        public void Reset() { if (state != State.End) { state = State.Idle; DataSource = null; } }
        public void Release() => state = State.End;

        public bool IsPlaying => state == State.Started;
        public bool Looping { get; set; }
        /// <summary>
        /// Duration is always 0 here once prepared, where Android's MediaPlayer gives the media's
        /// length in milliseconds, or -1 when it is not known.
        /// </summary>
        public int Duration { get { Need(State.Prepared, State.Started, State.Paused, State.Stopped, State.Completed); return 0; } }
        /// <summary>
        /// The position stays 0 in every state but End, where Android's advances while playing.
        /// </summary>
        public int CurrentPosition { get { if (state == State.End) throw new Java.Lang.IllegalStateException(); return 0; } }

        void Need(params State[] states)
        {
            if (Array.IndexOf(states, state) < 0) throw new Java.Lang.IllegalStateException();
        }
    }

    [Register("android/media/MediaRecorder", DoNotGenerateAcw = true)]
    public partial class MediaRecorder : Java.Lang.Object
    {
        enum State { Initial, SourceSet, FormatSet, Prepared, Recording, Paused, Released }
        State state = State.Initial;
        OutputFormat format;
        string outputFile;
        DateTimeOffset startedAt, pausedAt;
        TimeSpan paused;

        public MediaRecorder() { }
        public MediaRecorder(Context context) { }

        public int AudioSamplingRate { get; private set; } = 8000;
        public int AudioEncodingBitRate { get; private set; }
        public int AudioChannels { get; private set; } = 1;
        public AudioEncoder AudioEncoder { get; private set; }

        public void SetAudioSource(AudioSource audioSource) { Need(State.Initial, State.SourceSet); state = State.SourceSet; }
        public void SetOutputFormat(OutputFormat outputFormat) { Need(State.SourceSet); format = outputFormat; state = State.FormatSet; }
        public void SetAudioEncoder(AudioEncoder audioEncoder) { Need(State.FormatSet); AudioEncoder = audioEncoder; }
        public void SetAudioSamplingRate(int samplingRate) => AudioSamplingRate = samplingRate;
        public void SetAudioEncodingBitRate(int bitRate) => AudioEncodingBitRate = bitRate;
        public void SetAudioChannels(int numChannels) => AudioChannels = numChannels;
        public void SetOutputFile(string path) { Need(State.FormatSet); outputFile = path; }
        public void SetOutputFile(Java.IO.File file) => SetOutputFile(file.AbsolutePath);

        public void Prepare()
        {
            Need(State.FormatSet);
            if (outputFile == null) throw new Java.Lang.IllegalStateException("No output file specified");
            File.WriteAllBytes(outputFile, Array.Empty<byte>());
            state = State.Prepared;
        }

        public void Start() { Need(State.Prepared); startedAt = DateTimeOffset.UtcNow; paused = TimeSpan.Zero; state = State.Recording; }
        public void Pause() { Need(State.Recording, State.Paused); if (state == State.Recording) pausedAt = DateTimeOffset.UtcNow; state = State.Paused; }
        public void Resume() { Need(State.Recording, State.Paused); if (state == State.Paused) paused += DateTimeOffset.UtcNow - pausedAt; state = State.Recording; }

        /// <summary>Ends the recording and writes the output file for the time recorded (pauses left out).</summary>
        public void Stop()
        {
            // Android's MediaRecorder throws a RuntimeException from stop() when no audio or video
            // data was received; this stub never does, and writes its file even for a recording of
            // no length.
            Need(State.Recording, State.Paused);
            if (state == State.Paused) paused += DateTimeOffset.UtcNow - pausedAt;
            var recorded = DateTimeOffset.UtcNow - startedAt - paused;
            // Unlike a real recording, the file holds no audio: MPEG-4, 3GPP and Default (without
            // an AMR encoder) get only the file type and movie header, AMR only its magic line,
            // and AAC ADTS, WebM or Ogg an empty file.
            File.WriteAllBytes(outputFile, Placeholder(format, AudioEncoder, (uint)Math.Max(0, recorded.TotalMilliseconds)));
            state = State.Initial;
        }

        public void Reset() { if (state != State.Released) state = State.Initial; }
        public void Release() => state = State.Released;

        void Need(params State[] states)
        {
            if (Array.IndexOf(states, state) < 0) throw new Java.Lang.IllegalStateException();
        }

        /// <summary>A small valid file of the format: for MPEG-4/3GPP a file type box and a movie box holding only its header.</summary>
        static byte[] Placeholder(OutputFormat format, AudioEncoder encoder, uint durationMs)
        {
            if (format == OutputFormat.AmrNb || (format == OutputFormat.Default && encoder == AudioEncoder.AmrNb)) return Encoding.ASCII.GetBytes("#!AMR\n");
            if (format == OutputFormat.AmrWb || (format == OutputFormat.Default && encoder == AudioEncoder.AmrWb)) return Encoding.ASCII.GetBytes("#!AMR-WB\n");
            if (format is not (OutputFormat.Mpeg4 or OutputFormat.ThreeGpp or OutputFormat.Default)) return Array.Empty<byte>();
            var brand = format == OutputFormat.ThreeGpp ? "3gp4" : "M4A ";
            using var ms = new MemoryStream();
            using var w = new BinaryWriter(ms);
            void U32(uint v) { w.Write((byte)(v >> 24)); w.Write((byte)(v >> 16)); w.Write((byte)(v >> 8)); w.Write((byte)v); }
            void Tag(string t) => w.Write(Encoding.ASCII.GetBytes(t));
            // ftyp: major brand, minor version, compatible brands
            U32(24); Tag("ftyp"); Tag(brand); U32(0); Tag(brand); Tag("isom");
            // moov holding mvhd (version 0): times, timescale 1000, duration, rate 1.0, volume 1.0, identity matrix, next track id
            U32(8 + 108); Tag("moov");
            U32(108); Tag("mvhd"); U32(0); U32(0); U32(0); U32(1000); U32(durationMs); U32(0x00010000);
            w.Write((byte)1); w.Write((byte)0); w.Write(new byte[10]);
            foreach (var m in new uint[] { 0x00010000, 0, 0, 0, 0x00010000, 0, 0, 0, 0x40000000 }) U32(m);
            w.Write(new byte[24]); U32(1);
            w.Flush();
            return ms.ToArray();
        }
    }
}
