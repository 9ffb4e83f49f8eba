/*
 * Plays one audio clip at a time through an Android MediaPlayer. Load copies the incoming stream
 * to a numbered .wav file in the personal folder, points the player at that file, prepares it and
 * routes the player's Completion callback to PlaybackEnded. Play, Pause and Stop then act on the
 * prepared player, so Load has to run before them. Dispose releases the native player and deletes
 * the last cached file. The file counter is static, so every instance draws from the same sequence
 * of names.
 */
using Android.Media;
using System;
using System.IO;
using RaldaTra.Core;
using Android.OS;
using Android.Net;
using Xamarin.Forms;

namespace RaldaTra.Droid
{
    public class AudioPlayer : IAudioPlayer
    {
        /// <summary>
        /// Raised from the player's Completion callback, with the MediaPlayer as sender.
        /// </summary>
        public event EventHandler PlaybackEnded;

        public AudioPlayer()
        {
            // A single player is kept for the object's lifetime; each Load resets and reuses it.
            Player = new MediaPlayer();
        }

        #region Public

        public void Load(Stream audioStream)
        {
            // Reset puts the player back in the idle state, which is required before SetDataSource
            // can be called again.
            Player.Reset();

            // The previous clip's file is no longer read after Reset, so it is deleted here.
            if (!string.IsNullOrWhiteSpace(CachedFilePath))
            {
                File.Delete(CachedFilePath);
            }

            var cachedFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // The counter is shared by all instances and never reset, so names run
            // cached_sound_file_0.wav, cached_sound_file_1.wav and so on.
            var cachedFileName = $"cached_sound_file_{CachedFileNumber++}.wav";
            CachedFilePath = Path.Combine(cachedFolder, cachedFileName);
            using (var outputStream = File.Create(CachedFilePath))
            {
                // CopyTo reads from the stream's current position to its end.
                audioStream.CopyTo(outputStream);
                outputStream.Close();
            }

            try
            {
                // If the plain path overload throws for any reason, the file is set again through
                // a content-resolver Uri built from the encoded path.
                Player.SetDataSource(CachedFilePath);
            }
            catch
            {
                Player.SetDataSource(global::Android.App.Application.Context, global::Android.Net.Uri.Parse(global::Android.Net.Uri.Encode(CachedFilePath)));
            }

            // Prepare is synchronous and returns once the clip can be started.
            Player.Prepare();
            // Removing first keeps one subscription however often Load is called.
            Player.Completion -= OnPlaybackEnded;
            Player.Completion += OnPlaybackEnded;
        }

        public void Play()
        {
            if (Player == null)
            {
                return;
            }

            // A clip that is already playing is paused and rewound, so Play always starts from the
            // beginning.
            if (Player.IsPlaying)
            {
                Player.Pause();
                Player.SeekTo(0);
            }

            Player.Start();
        }

        public void Pause()
        {
            Player?.Pause();
        }

        public void Stop()
        {
            // Pausing and rewinding leaves the player prepared, so Play can start it again;
            // MediaPlayer.Stop would require another Prepare first.
            Player?.Pause();
            Player?.SeekTo(0);
        }

        #endregion //Public

        #region Private

        void Seek(double position)
        {
            if (Player != null)
            {
                // Seconds to milliseconds: 2.7 gives 2700 ms.
                Player.SeekTo((int)(position * 1000));
            }
        }

        void OnPlaybackEnded(object sender, EventArgs e)
        {
            // Listeners are notified first. On SDK levels below 23 the player is then stopped and
            // prepared again, which leaves it ready for the next Play.
            PlaybackEnded?.Invoke(sender, e);

            if ((int)global::Android.OS.Build.VERSION.SdkInt < 23) 
            {
                Player.SeekTo(0);
                Player.Stop();
                Player.Prepare();
            }
        }

        /// <summary>
        /// Tears down in order: playback is halted, the Completion handler is detached, the native
        /// player is released and the reference is cleared. After that, IsPlaying reports false.
        /// </summary>
        void DeletePlayer()
        {
            Stop();

            if (Player != null)
            {
                Player.Completion -= OnPlaybackEnded;
                Player.Release();
                Player.Dispose();
                Player = null;
            }

            if (!string.IsNullOrWhiteSpace(CachedFilePath))
            {
                try
                {
                    File.Delete(CachedFilePath);
                    CachedFilePath = string.Empty;
                }
                catch
                {
                    // If deletion fails, the path is kept and only a console message is written.
                    Console.WriteLine("**** FAILED TO DELETE CACHED SOUND FILE: " + CachedFilePath);
                }
            }
        }

        private MediaPlayer Player { get; set; }
        private bool IsDisposed { get; set; }
        /// <summary>
        /// Static, so the numbering continues across every AudioPlayer in the process.
        /// </summary>
        private static int CachedFileNumber { get; set; }
        /// <summary>
        /// Path of the file currently loaded; null before the first Load and empty after a
        /// successful delete in DeletePlayer.
        /// </summary>
        private string CachedFilePath { get; set; }

        #endregion

        #region IAudioPlayer methods
        public bool IsPlaying => Player != null && Player.IsPlaying;

        /// <summary>
        /// The value is kept in a field so the getter works even without a player. It is pushed to
        /// Player.Looping only when a player exists.
        /// </summary>
        public bool Loop
        {
            get { return loop; }
            set
            {
                loop = value;
                if (Player != null)
                {
                    Player.Looping = loop;
                }
            }
        }

        public double Volume
        {
            get { return volume; }
            set
            {
                // The same value is applied to both channels; MediaPlayer expects each channel in
                // the range 0.0 to 1.0.
                volume = value;
                Player?.SetVolume((float)value, (float)value);
            }
        }
        #endregion

        #region IDispoable implementation
        /// <summary>
        /// Called with disposing true from Dispose and false from the finalizer. Only the true path
        /// touches the managed player and cached file. Nothing happens if the object is already
        /// disposed or has no player.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed || Player == null)
            {
                return;
            }

            if (disposing)
            {
                DeletePlayer();
            }

            IsDisposed = true;
        }

        ~AudioPlayer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because the player has already been torn down.
            GC.SuppressFinalize(this);
        }
        #endregion

        bool loop;
        double volume;
    }
}
