/*
 * Turns each acceleration deviation into at most one alert sound. The constructor reads three
 * levels from settings and maps each one through the grades table to a threshold. Analyse then
 * compares the mean absolute component of each sample against those thresholds, highest first.
 */
using System;
using Microsoft.Xna.Framework;
using QuakeDetector.Model;
using System.Collections.Generic;

namespace QuakeDetector.Providers
{
    public class QuakeDetectorLogic
    {
        #region Privates

        private SettingsProvider settingsProvider;
        private AlertsSoundsProvider soundsProvider;
        private float infoLevel;
        private float warningLevel;
        private float alarmLevel;
        /// <summary>
        /// Maps a level value from settings to a threshold on the averaged deviation.
        /// </summary>
        private Dictionary<float, float> grades;
        #endregion

        public QuakeDetectorLogic()
        {
            settingsProvider = new SettingsProvider();
            soundsProvider = new AlertsSoundsProvider();
            grades = new Dictionary<float,float>();
            grades.Add(4, 0.0003f);
            grades.Add(4.5f, 0.001f);
            grades.Add(5, 0.025f);
            grades.Add(5.5f, 0.05f);
            grades.Add(6, 0.1f);
            grades.Add(6.5f, 0.25f);
            grades.Add(7, 0.3f);
            grades.Add(7.5f, 0.5f);
            grades.Add(8, 0.75f);

            // A disabled level becomes float.MaxValue, which is not a key, so it stays
            // float.MaxValue and is never reached. A level with no exact key, such as 4.2, ends
            // the same way.
            infoLevel = settingsProvider.InfoLevelEnabled ? settingsProvider.InfoLevel : float.MaxValue;
            if (grades.ContainsKey(infoLevel))
            {
                infoLevel = grades[infoLevel];
            }
            else
            {
                infoLevel = float.MaxValue;
            }

            warningLevel = settingsProvider.WarningLevelEnabled ? settingsProvider.WarningLevel : float.MaxValue;
            if (grades.ContainsKey(warningLevel))
            {
                warningLevel = grades[warningLevel];
            }
            else
            {
                warningLevel = float.MaxValue;
            }

            alarmLevel = settingsProvider.AlarmLevelEnabled ? settingsProvider.AlarmLevel : float.MaxValue;
            if (grades.ContainsKey(alarmLevel))
            {
                alarmLevel = grades[alarmLevel];
            }
            else
            {
                alarmLevel = float.MaxValue;
            }
        }

        public void Analyse(Vector3 item)
        {
            // Mean of absolute components: (0.03, -0.06, 0) gives 0.03, which meets the 0.025
            // threshold for level 5 but stays under 0.05 for 5.5.
            float value = Math.Abs(item.X) + Math.Abs(item.Y) + Math.Abs(item.Z);
            value /= 3;

            // Checking from alarm downward means each sample triggers only the highest sound it
            // reaches.
            if (value >= alarmLevel)
            {
                soundsProvider.PlaySound(SoundType.Alarm);
            }
            else if (value >= warningLevel)
            {
                soundsProvider.PlaySound(SoundType.Warning);
            }
            else if (value >= infoLevel)
            {
                soundsProvider.PlaySound(SoundType.Info);
            }
        }
    }
}
