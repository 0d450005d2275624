// Stand-in for XNA's Microsoft.Xna.Framework.Graphics. Nothing is rasterised: the device keeps the last
// frame (its clear colour and each sprite drawn) for the host to show.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics {
    public interface IGraphicsDeviceService {
        GraphicsDevice GraphicsDevice { get; }
    }

    public class GraphicsDevice {
        public Color ClearColor { get; private set; }

        /// <summary>
        /// Each sprite of the frame: its texture, the Vector2 or Rectangle it was drawn at, its colour.
        /// </summary>
        public List<(Texture2D Texture, object Target, Color Color)> Sprites { get; } = new List<(Texture2D, object, Color)>();

        /// <summary>
        /// Hands the screen to XNA (true) or back to Silverlight; the stand-in has one screen for both.
        /// </summary>
        public void SetSharingMode(bool enabled) {
        }

        public void Clear(Color color) {
            this.ClearColor = color;
            this.Sprites.Clear();
        }
    }

    public class Texture2D {
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height) {
            this.Width = width;
            this.Height = height;
        }

        public string Name { get; set; }

        public int Width { get; }

        public int Height { get; }

        public override string ToString() {
            return this.Name + " " + this.Width + "x" + this.Height;
        }
    }

    public class SpriteBatch : IDisposable {
        private readonly GraphicsDevice device;

        public SpriteBatch(GraphicsDevice graphicsDevice) {
            this.device = graphicsDevice;
        }

        public void Begin() {
        }

        public void Draw(Texture2D texture, Vector2 position, Color color) {
            this.device.Sprites.Add((texture, position, color));
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color) {
            this.device.Sprites.Add((texture, destinationRectangle, color));
        }

        public void End() {
        }

        public void Dispose() {
        }
    }
}
