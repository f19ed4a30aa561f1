// Stand-in for DirectX's AudioVideoPlayback.Audio: there is no sound device here, so a clip
// "plays" silently in real time for its real length and then raises Ending. Events come back on
// the SynchronizationContext of the thread that created the object, when it has one.
using System;
using System.Diagnostics;
using System.Threading;
using Mp3Lib;

namespace Microsoft.DirectX.AudioVideoPlayback
{
    public class Audio
    {
        readonly double duration;
        readonly SynchronizationContext context = SynchronizationContext.Current;
        readonly Stopwatch clock = new Stopwatch();
        double start;
        Timer timer;

        public event EventHandler Ending;
        public event EventHandler Stopping;
        public event EventHandler Pausing;

        public Audio(string fileName, bool autoRun)
        {
            // The length comes from parsing the file as MP3, so this stub handles only MP3 files,
            // while DirectX also plays formats such as WAV.
            duration = new Mp3File(fileName).Audio.Duration;
            if (autoRun)
            {
                Play();
            }
        }

        public bool Playing { get { return clock.IsRunning; } }
        public bool Paused { get; private set; }
        /// <summary>
        /// In this stub Volume is only stored and changes nothing, while DirectX applies it to
        /// playback.
        /// </summary>
        public int Volume { get; set; }
        public double Duration { get { return duration; } }

        /// <summary>Position in seconds.</summary>
        public double CurrentPosition
        {
            get { return Math.Min(duration, start + clock.Elapsed.TotalSeconds); }
            set
            {
                start = Math.Max(0, Math.Min(duration, value));
                clock.Reset();
                if (Paused || timer == null)
                {
                    return;
                }
                clock.Start();
                timer.Change(Remaining(), Timeout.Infinite);
            }
        }

        int Remaining()
        {
            return (int)Math.Max(0, (duration - CurrentPosition) * 1000);
        }

        public void Play()
        {
            if (Playing)
            {
                return;
            }
            Paused = false;
            clock.Start();
            Timer ending = null;
            ending = new Timer(state => End(ending), null, Timeout.Infinite, Timeout.Infinite);
            Halt();
            timer = ending;
            timer.Change(Remaining(), Timeout.Infinite);
        }

        public void Pause()
        {
            start = CurrentPosition;
            clock.Reset();
            Halt();
            Paused = true;
            Raise(Pausing);
        }

        public void Stop()
        {
            start = 0;
            clock.Reset();
            Halt();
            Paused = false;
            Raise(Stopping);
        }

        void Halt()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        void End(Timer from)
        {
            SendOrPostCallback end = state =>
            {
                // An ending from a timer that was stopped or replaced meanwhile is dropped.
                if (from != timer)
                {
                    return;
                }
                start = duration;
                clock.Reset();
                Halt();
                Raise(Ending);
            };
            if (context != null)
            {
                context.Post(end, null);
            }
            else
            {
                end(null);
            }
        }

        void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
