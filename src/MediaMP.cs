using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System;

class MediaMP
{
    private Uri _uri;
    private double _vol;
    private static EventHandler _loopHandler;
    private MediaPlayer m = new MediaPlayer();

    /// <summary>
    /// The path is relative to the application's startup folder.
    /// </summary>
    public MediaMP(string uri, double vol)
    {
        _uri = new Uri("file:///" + System.Windows.Forms.Application.StartupPath + "/" + uri);
        _vol = vol;
    }
    public void PlayMP()
    {
        // Plain play takes off the looping handler that RoopPlayMP may have set.
        m.MediaEnded -= _loopHandler;
        // Volume and source are set again on every play, so the same player can be restarted.
        m.Volume = _vol;
        m.Open(_uri);
        m.Play();
        Console.WriteLine("Playしたよ！");
    }

    /// <summary>
    /// Sets the one MediaEnded handler, _loopHandler, so the track rewinds and replays whenever it
    /// ends.
    /// </summary>
    public void RoopPlayMP()
    {
        _loopHandler = (object sender, EventArgs ea) =>
        {
            MediaPlayer mp = (MediaPlayer)sender;
            mp.Position = TimeSpan.Zero;  // 一番最初にに戻す
            mp.Play();
        };
        m.MediaEnded -= _loopHandler;
        m.MediaEnded += _loopHandler;
        m.Volume = _vol;
        m.Open(_uri);
        m.Play();
        Console.WriteLine("RoopPlayしたよ！");

    }
    public void PauseMP()
    {
        m.Pause();
    }

    public void StopMP()
    {
        m.Stop();
        Console.WriteLine("Stopしたよ！");
    }
}
