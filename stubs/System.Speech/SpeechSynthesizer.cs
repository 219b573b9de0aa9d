// Stand-in for System.Speech, which Mono does not have. MarinePlotter speaks its alarms through
// SpeechSynthesizer; this assembly holds only the members it calls and hands each text to the
// espeak-ng program (Debian package espeak-ng) when it is installed. Without espeak-ng nothing is
// spoken, and the events still come as they would.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace System.Speech.Synthesis
{
    public class SpeakStartedEventArgs : EventArgs
    {
    }

    public class SpeakCompletedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Texts are spoken one after another on a thread of their own, in the order given.
    /// </summary>
    public class SpeechSynthesizer
    {
        private readonly Queue<string> queue = new Queue<string>();
        private Thread speaker;
        private Process espeak;
        private bool espeakMissing;

        public event EventHandler<SpeakStartedEventArgs> SpeakStarted;
        public event EventHandler<SpeakCompletedEventArgs> SpeakCompleted;

        public void SpeakAsync(string textToSpeak)
        {
            lock (queue)
            {
                queue.Enqueue(textToSpeak);
                if (speaker == null)
                {
                    speaker = new Thread(Speak) { IsBackground = true, Name = "SpeechSynthesizer" };
                    speaker.Start();
                }
                Monitor.Pulse(queue);
            }
        }

        /// <summary>
        /// Drops the waiting texts and stops the one being spoken.
        /// </summary>
        public void SpeakAsyncCancelAll()
        {
            lock (queue)
            {
                queue.Clear();
                try
                {
                    if (espeak != null && !espeak.HasExited)
                    {
                        espeak.Kill();
                    }
                }
                catch (InvalidOperationException)
                {
                    // it ended in the meantime
                }
            }
        }

        private void Speak()
        {
            while (true)
            {
                string text;
                lock (queue)
                {
                    while (queue.Count == 0)
                    {
                        Monitor.Wait(queue);
                    }
                    text = queue.Dequeue();
                }
                SpeakStarted?.Invoke(this, new SpeakStartedEventArgs());
                RunEspeak(text);
                SpeakCompleted?.Invoke(this, new SpeakCompletedEventArgs());
            }
        }

        /// <summary>
        /// The text goes in on standard input, so no quoting is needed.
        /// </summary>
        private void RunEspeak(string text)
        {
            if (espeakMissing)
            {
                return;
            }
            var startInfo = new ProcessStartInfo("espeak-ng")
            {
                UseShellExecute = false,
                RedirectStandardInput = true
            };
            Process process;
            try
            {
                process = Process.Start(startInfo);
            }
            catch (Win32Exception)
            {
                espeakMissing = true;
                return;
            }
            try
            {
                process.StandardInput.WriteLine(text);
                process.StandardInput.Close();
            }
            catch (IOException)
            {
                // espeak-ng ended before it took the text
            }
            lock (queue)
            {
                espeak = process;
            }
            process.WaitForExit();
            lock (queue)
            {
                espeak = null;
            }
            process.Dispose();
        }
    }
}

namespace System.Speech.Synthesis.TtsEngine
{
    // MarinePlotter imports this namespace without using anything from it.
    internal static class NamespaceHolder
    {
    }
}

namespace System.Speech.Recognition
{
    // MarinePlotter imports this namespace without using anything from it.
    internal static class NamespaceHolder
    {
    }
}
