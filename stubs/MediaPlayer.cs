// Stand-in for WPF's MediaPlayer (the sound device), which Mono does not have. It plays nothing
// and never ends a track; it only keeps the volume and position that MediaMP sets, so no sound
// files are needed.
namespace System.Windows.Media
{
    class MediaPlayer
    {
        public double Volume { get; set; }
        public TimeSpan Position { get; set; }
        public event EventHandler MediaEnded { add { } remove { } }

        public void Open(Uri source)
        {
            Position = TimeSpan.Zero;
        }

        public void Play() { }

        public void Pause() { }

        public void Stop()
        {
            Position = TimeSpan.Zero;
        }
    }
}
