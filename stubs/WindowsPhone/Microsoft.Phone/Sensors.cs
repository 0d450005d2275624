// Stand-in for Microsoft.Devices.Sensors' accelerometer: the host hands each reading to every started one.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Microsoft.Devices.Sensors {
    public class Accelerometer {
        private static readonly List<Accelerometer> started = new List<Accelerometer>();

        public event EventHandler<SensorReadingEventArgs<AccelerometerReading>> CurrentValueChanged;

        public void Start() {
            started.Remove(this);
            started.Add(this);
        }

        public void Stop() {
            started.Remove(this);
        }

        /// <summary>
        /// The host's side: one reading, in g, to each started accelerometer.
        /// </summary>
        public static void Feed(Vector3 acceleration) {
            var e = new SensorReadingEventArgs<AccelerometerReading> { SensorReading = new AccelerometerReading { Acceleration = acceleration } };
            foreach (Accelerometer accelerometer in started.ToArray()) {
                accelerometer.CurrentValueChanged?.Invoke(accelerometer, e);
            }
        }
    }

    public class AccelerometerReading {
        public Vector3 Acceleration { get; set; }
    }

    public class SensorReadingEventArgs<T> : EventArgs {
        public T SensorReading { get; set; }
    }
}
