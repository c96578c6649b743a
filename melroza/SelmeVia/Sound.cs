using System;
using System.IO;
using System.Media;

namespace SelmeVia
{
  // plays a .wav file unless MuteProc asks to keep it silent
  public class Sound
  {
    public static MuteHandler MuteProc;

    public static void Play(string aSound)
    {
      if (MuteProc != null && MuteProc(aSound))
        return;
      // a missing file would fail in the player's own thread (which ends the program under Mono)
      if (!File.Exists(aSound))
        return;
      try
      {
        using (SoundPlayer player = new SoundPlayer(aSound))
          player.Play();
      }
      catch
      { }
    }
  }
}
