// Stand-in for XNA's Microsoft.Xna.Framework on the phone: the value types, the game timer that the host
// runs a frame at a time, and the graphics device shared with Silverlight.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework {
    public record struct Vector2(float X, float Y);

    public record struct Vector3(float X, float Y, float Z);

    public record struct Rectangle(int X, int Y, int Width, int Height);

    public record struct Color(byte R, byte G, byte B, byte A) {
        public static Color Black => new Color(0, 0, 0, 255);
        public static Color White => new Color(255, 255, 255, 255);
        public static Color Red => new Color(255, 0, 0, 255);
        public static Color Green => new Color(0, 128, 0, 255);
        public static Color Blue => new Color(0, 0, 255, 255);
    }

    public static class FrameworkDispatcher {
        /// <summary>
        /// Pumps XNA's audio; the stand-in's sounds keep their own time, so there is nothing to pump.
        /// </summary>
        public static void Update() {
        }
    }

    public class GameTimerEventArgs : EventArgs {
    }

    public class GameTimer {
        private static readonly List<GameTimer> started = new List<GameTimer>();

        public TimeSpan UpdateInterval { get; set; }

        public event EventHandler<EventArgs> FrameAction;

        public event EventHandler<GameTimerEventArgs> Update;

        public event EventHandler<GameTimerEventArgs> Draw;

        public void Start() {
            started.Remove(this);
            started.Add(this);
        }

        public void Stop() {
            started.Remove(this);
        }

        /// <summary>
        /// The host's side: one frame of every started timer.
        /// </summary>
        public static void RunFrame() {
            foreach (GameTimer timer in started.ToArray()) {
                timer.FrameAction?.Invoke(timer, EventArgs.Empty);
                timer.Update?.Invoke(timer, new GameTimerEventArgs());
                timer.Draw?.Invoke(timer, new GameTimerEventArgs());
            }
        }
    }

    public class SharedGraphicsDeviceManager : IGraphicsDeviceService {
        public SharedGraphicsDeviceManager() {
            Current = this;
        }

        public static SharedGraphicsDeviceManager Current { get; private set; }

        public GraphicsDevice GraphicsDevice { get; } = new GraphicsDevice();
    }
}
