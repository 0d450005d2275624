/*
 * Typed wrapper over IsolatedStorageSettings.ApplicationSettings. Every property read goes
 * straight to that store through GetValueOrDefault, which also stores the default on first access.
 * Every setter stores through SetValue and then raises PropertyChanged, except FirstRun's setter.
 * Nothing is cached, so separate instances on different pages see each other's writes. Trial state
 * comes from the marketplace license on each read: the three alert-enabled flags report false
 * during a trial, and NeedToBuy combines trial state with the stored first-run date.
 */
using System;
using System.IO.IsolatedStorage;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using QuakeDetector.Model;
using Microsoft.Phone.Marketplace;

namespace QuakeDetector.Providers {
    public class SettingsProvider {
        /// <summary>
        /// Length of the trial in days, compared in NeedToBuy against the time elapsed since
        /// FirstRunDate.
        /// </summary>
        public static int TrialDays = 3;

        /// <summary>
        /// Raised by every setter except FirstRun's; subscribers receive the property's name.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Four fixed multipliers. The array itself is returned rather than a copy, so callers can
        /// change its entries.
        /// </summary>
        public int[] SensitivityDisplayMultiplier {
            get {
                return this._sensitivityDisplayMultiplier;
            }
        }

        public int Sensitivity {
            get {
                return GetValueOrDefault<int>("Sensitivity", 1);
            }
            set {
                SetValue<int>("Sensitivity", value);
                OnPropertyChanged(new PropertyChangedEventArgs("Sensitivity"));
            }
        }

        public float InfoLevel {
            get {
                return GetValueOrDefault<float>("InfoLevel", 5.0f);
            }
            set {
                SetValue<float>("InfoLevel", value);
                OnPropertyChanged(new PropertyChangedEventArgs("InfoLevel"));
            }
        }

        public bool InfoLevelEnabled {
            get {
                // The stored flag is kept as is, but during a trial the getter reports false
                // whatever is stored. A value set during the trial shows up once the license is
                // full.
                return GetValueOrDefault<bool>("InfoLevelEnabled", false) && !IsTrial;
            }
            set {
                SetValue<bool>("InfoLevelEnabled", value);
                OnPropertyChanged(new PropertyChangedEventArgs("InfoLevelEnabled"));
            }
        }

        public float WarningLevel {
            get {
                return GetValueOrDefault<float>("WarningLevel", 6.0f);
            }
            set {
                SetValue<float>("WarningLevel", value);
                OnPropertyChanged(new PropertyChangedEventArgs("WarningLevel"));
            }
        }

        public bool WarningLevelEnabled {
            get {
                return GetValueOrDefault<bool>("WarningLevelEnabled", false) && !IsTrial;
            }
            set {
                SetValue<bool>("WarningLevelEnabled", value);
                OnPropertyChanged(new PropertyChangedEventArgs("WarningLevelEnabled"));
            }
        }

        public float AlarmLevel {
            get {
                return GetValueOrDefault<float>("AlarmLevel", 7.0f);
            }
            set {
                SetValue<float>("AlarmLevel", value);
                OnPropertyChanged(new PropertyChangedEventArgs("AlarmLevel"));
            }
        }

        public bool AlarmLevelEnabled {
            get {
                return GetValueOrDefault<bool>("AlarmLevelEnabled", false) && !IsTrial;
            }
            set {
                SetValue<bool>("AlarmLevelEnabled", value);
                OnPropertyChanged(new PropertyChangedEventArgs("AlarmLevelEnabled"));
            }
        }

        public ChartMode ChartMode {
            get {
                // Only the stored integer for Points reads back as Points; any other value,
                // including out-of-range ones, reads as Filled.
                int chartMode = GetValueOrDefault<int>("ChartMode", (int)ChartMode.Points);
                return chartMode == (int)ChartMode.Points ? ChartMode.Points : ChartMode.Filled;
            }
            set {
                SetValue<int>("ChartMode", (int)value);
                OnPropertyChanged(new PropertyChangedEventArgs("ChartMode"));
            }
        }

        public Color BackgroundColor {
            get {
                // Color here is the XNA Color struct, stored directly in application settings.
                return GetValueOrDefault<Color>("BackgroundColor", Color.Black);
            }
            set {
                SetValue<Color>("BackgroundColor", value);
                OnPropertyChanged(new PropertyChangedEventArgs("BackgroundColor"));
            }
        }

        public Color GridLinesColor {
            get {
                return GetValueOrDefault<Color>("GridLinesColor", Color.White);
            }
            set {
                SetValue<Color>("GridLinesColor", value);
                OnPropertyChanged(new PropertyChangedEventArgs("GridLinesColor"));
            }
        }

        public bool PreventScreenAutoLock {
            get {
                return GetValueOrDefault<bool>("PreventScreenAutoLock", false);
            }
            set {
                SetValue<bool>("PreventScreenAutoLock", value);
                OnPropertyChanged(new PropertyChangedEventArgs("PreventScreenAutoLock"));
            }
        }

        public bool FirstRun {
            get {
                // Reading this property has side effects. The first read stores today as
                // FirstRunDate and writes false, so only that one read ever returns true.
                bool firstRun = GetValueOrDefault<bool>("FirstRun", true);
                if (firstRun) {
                    this.FirstRunDate = DateTime.Now;
                    this.FirstRun = false;
                }
                return firstRun;
            }
            internal set {
                SetValue<bool>("FirstRun", value);
            }
        }

        public DateTime FirstRunDate {
            get {
                // Stored as a yyyy-MM-dd string, so the time of day is dropped. If nothing is
                // stored yet, the first read saves today's date.
                return DateTime.Parse(GetValueOrDefault<string>("FirstRunDate", DateTime.Now.ToString("yyyy-MM-dd")));
            }
            set {
                SetValue<string>("FirstRunDate", value.ToString("yyyy-MM-dd"));
                OnPropertyChanged(new PropertyChangedEventArgs("FirstRunDate"));
            }
        }

        public bool IsTrial {
            get {
                // A new LicenseInformation is queried on every read, and the result is not cached.
                LicenseInformation licInfo = new LicenseInformation();
                return licInfo.IsTrial();
            }
        }

        public bool NeedToBuy {
            get {
                // Because the stored date has no time part, days count from midnight. With
                // TrialDays at 3, this turns true just after midnight three days after the
                // first-run day, and only for trial licenses.
                return IsTrial && (DateTime.Now.Subtract(FirstRunDate).TotalDays > SettingsProvider.TrialDays);
            }
        }

        protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args) {
            if (PropertyChanged != null) {
                PropertyChanged(this, args);
            }
        }

        private int[] _sensitivityDisplayMultiplier = new int[] {
            50,
			100,
			500,
			1000
		};

        private static void SetValue<T>(string key, T value) {
            if (IsolatedStorageSettings.ApplicationSettings.Contains(key)) {
                IsolatedStorageSettings.ApplicationSettings[key] = value;
            }
            else {
                IsolatedStorageSettings.ApplicationSettings.Add(key, value);
            }
        }

        private static T GetValueOrDefault<T>(string key, T defaultValue) {
            if (IsolatedStorageSettings.ApplicationSettings.Contains(key)) {
                // The stored object is cast to T, so each key must always be read with the type it
                // was written with.
                return (T)IsolatedStorageSettings.ApplicationSettings[key];
            }
            else {
                // A missing key is created with the default, so later reads return that stored
                // value even if a different default is passed later.
                IsolatedStorageSettings.ApplicationSettings.Add(key, defaultValue);
                return defaultValue;
            }
        }
    }
}
