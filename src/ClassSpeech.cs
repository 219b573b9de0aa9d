/*
 * Speaks text aloud through one shared synthesizer, but only while CanSpeak allows it and the
 * plotter form reports itself as host. Initialize attaches start and completion handlers whose
 * bodies are empty.
 */
using System;
using System.Speech.Synthesis;
using System.Windows.Forms;

namespace MarinePlotter
{
    public static class ClassSpeech
    {
        public static SpeechSynthesizer tts = new SpeechSynthesizer();

        private static bool bCanSpeak = true;

        public static void Initialize()
        {
            tts.SpeakStarted += new EventHandler<SpeakStartedEventArgs>(TTS_SpeakStarted);
            tts.SpeakCompleted += new EventHandler<SpeakCompletedEventArgs>(TTS_SpeakCompleted);
        }

        public static void TTS_SpeakStarted(object sender, SpeakStartedEventArgs e)
        {
        }

        public static void TTS_SpeakCompleted(object sender, SpeakCompletedEventArgs e)
        {
        }

        public static void CanSpeak(bool value)
        {
            bCanSpeak = value;
        }

        public static void Speak(string text)
        {
            if (bCanSpeak && ClassForms.formMarinePlotter.ThisIsHost())
            {
                // SpeakAsync returns at once and queues the text behind anything still being
                // spoken.
                tts.SpeakAsync(text);
            }
        }
    }
}
