/*
 * Plays three alert sounds under a priority order of Alarm over Warning over Info. The constructor
 * loads each effect through the app's content manager and keeps one SoundEffectInstance per type.
 * Each alert is therefore heard at most once at a time, and a request for a sound that is already
 * playing does nothing. Raising a higher level stops the lower sounds, while a lower request is
 * ignored as long as a higher sound is not stopped.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using QuakeDetector.Model;

namespace QuakeDetector.Providers
{
    public class AlertsSoundsProvider
    {
        #region Privates

        private ContentManager contentManager;
        private SoundEffectInstance infoSound;
        private SoundEffectInstance warningSound;
        private SoundEffectInstance alarmSound;
        #endregion

        public AlertsSoundsProvider()
        {
            contentManager = (App.Current as App).Content;

            infoSound = contentManager.Load<SoundEffect>("sounds/info").CreateInstance();
            warningSound = contentManager.Load<SoundEffect>("sounds/warning").CreateInstance();
            alarmSound = contentManager.Load<SoundEffect>("sounds/alarm").CreateInstance();
        }

        public void PlaySound(SoundType type)
        {
            switch (type)
            {
                case SoundType.Info:
                    // Info plays only when both higher sounds are stopped; a paused higher sound
                    // also blocks it.
                    if (alarmSound.State == SoundState.Stopped &&
                        warningSound.State == SoundState.Stopped)
                    {
                        PlaySound(infoSound);
                    }
                    break;
                case SoundType.Warning:
                    // Info is stopped even when the warning itself is then blocked by an alarm
                    // that is not stopped.
                    StopSound(infoSound);

                    if (alarmSound.State == SoundState.Stopped)
                    {
                        PlaySound(warningSound);
                    }
                    break;
                case SoundType.Alarm:
                    StopSound(infoSound);
                    StopSound(warningSound);

                    PlaySound(alarmSound);
                    break;
            }
        }

        public void StopSound(SoundType type)
        {
            switch (type)
            {
                case SoundType.Info:
                    StopSound(infoSound);
                    break;
                case SoundType.Warning:
                    StopSound(warningSound);
                    break;
                case SoundType.Alarm:
                    StopSound(alarmSound);
                    break;
            }
        }


        /// <summary>
        /// Resumes a paused instance or starts a stopped one; a playing instance is left alone, so
        /// repeated calls for every sensor sample do not restart it.
        /// </summary>
        private void PlaySound(SoundEffectInstance sound)
        {
            if (sound != null)
            {
                switch (sound.State)
                {
                    case SoundState.Paused:
                        sound.Resume();
                        break;
                    case SoundState.Stopped:
                        sound.Play();
                        break;
                }
            }
        }

        /// <summary>
        /// Stops only paused or playing instances; a stopped one is left as it is.
        /// </summary>
        private void StopSound(SoundEffectInstance sound)
        {
            if (sound != null)
            {
                switch (sound.State)
                {
                    case SoundState.Paused:
                        sound.Stop();
                        break;
                    case SoundState.Playing:
                        sound.Stop();
                        break;
                }
            }
        }

    }
}
