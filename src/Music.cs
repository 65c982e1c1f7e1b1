/*
 * Plays mp3 files from the music folder on a background thread. Play aborts any live playback
 * thread before starting a new one with the requested name, and Stop aborts it; the abort
 * exception is swallowed inside the loop. The loop plays the requested song, then keeps choosing
 * random files from the list gathered at construction.
 */
using System;
using System.Collections;
using System.Threading;
using System.IO;   

namespace Arkanoid
{
    public class Music
    {
        Thread PlayThread;
        public ArrayList musicnames = new ArrayList();
        MP3Streaming streamer = new MP3Streaming();
      
        public Music()
        {
            musicnames.AddRange(Directory.GetFiles(Globals.MusicBasePath, "*.mp3"));          
        }

        public void Play(String name)
        {
            if (PlayThread != null && PlayThread.IsAlive)
                PlayThread.Abort();

            PlayThread = new Thread(new ParameterizedThreadStart(PlayingMethod));
            PlayThread.IsBackground = true;
            PlayThread.Priority = ThreadPriority.Highest;
            PlayThread.Start(name);            
        }

        private void PlayingMethod(object data)
        {
            String songname = (String)data;

            try
            {
                while (true)
                {
                    if (musicnames.Count == 0)
                        return;

                    // An empty name picks a random listed file; any other name is expanded into a
                    // full path so it can match the GetFiles entries.
                    if (songname.Equals(""))
                    {
                        Random random = new Random();
                        songname = musicnames[random.Next(0,musicnames.Count)].ToString();
                    }
                    else
                    {
                        songname = Globals.MusicBasePath + songname + ".mp3";
                    }                    

                    // An unknown requested name ends playback without playing anything.
                    if (!musicnames.Contains(songname))
                        break;

                    streamer.filename = songname;
                    streamer.start();

                    // Clearing the name makes the next pass pick a random track.
                    songname = "";
                }
            }
            catch (ThreadAbortException){ }
        }

        public void Stop()
        {
            if (PlayThread != null && PlayThread.IsAlive)
                PlayThread.Abort();
        }

    }
}
