// Stand-in for XNA's ContentManager and audio: assets are read from the app's output folder (textures as
// PNG, sounds as WAV) and the phone's speaker is the console, where each sound that plays is printed.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content {
    public class ContentManager {
        private readonly IServiceProvider serviceProvider;
        private readonly string rootDirectory;
        private readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory) {
            this.serviceProvider = serviceProvider;
            this.rootDirectory = rootDirectory;
        }

        /// <summary>
        /// Loads an asset once and caches it by name; a missing asset throws.
        /// </summary>
        public T Load<T>(string assetName) {
            if (!this.loaded.TryGetValue(assetName, out object asset)) {
                string path = Path.Combine(AppContext.BaseDirectory, this.rootDirectory, assetName);
                if (typeof(T) == typeof(Texture2D)) {
                    var graphics = (IGraphicsDeviceService)this.serviceProvider.GetService(typeof(IGraphicsDeviceService));
                    byte[] png = File.ReadAllBytes(path + ".png");
                    asset = new Texture2D(graphics.GraphicsDevice, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)),
                        BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))) { Name = assetName };
                }
                else {
                    asset = new SoundEffect(assetName, File.ReadAllBytes(path + ".wav"));
                }
                this.loaded.Add(assetName, asset);
            }
            return (T)asset;
        }
    }
}

namespace Microsoft.Xna.Framework.Audio {
    public enum SoundState {
        Playing,
        Paused,
        Stopped
    }

    public class SoundEffect {
        /// <summary>
        /// The length comes from the WAV header: the data chunk's size over the fmt chunk's byte rate.
        /// </summary>
        internal SoundEffect(string name, byte[] wav) {
            this.Name = name;
            int byteRate = 0;
            for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4)) {
                string chunk = Encoding.ASCII.GetString(wav, at, 4);
                if (chunk == "fmt ") {
                    byteRate = BitConverter.ToInt32(wav, at + 16);
                }
                else if (chunk == "data") {
                    this.Duration = TimeSpan.FromSeconds((double)BitConverter.ToInt32(wav, at + 4) / byteRate);
                }
            }
        }

        public string Name { get; }

        public TimeSpan Duration { get; }

        public SoundEffectInstance CreateInstance() {
            return new SoundEffectInstance(this);
        }
    }

    public class SoundEffectInstance {
        private readonly SoundEffect effect;
        private DateTime endsAt;

        internal SoundEffectInstance(SoundEffect effect) {
            this.effect = effect;
        }

        /// <summary>
        /// Playing from Play until Stop or until the sound's length has passed.
        /// </summary>
        public SoundState State {
            get { return DateTime.UtcNow < this.endsAt ? SoundState.Playing : SoundState.Stopped; }
        }

        public void Play() {
            this.endsAt = DateTime.UtcNow + this.effect.Duration;
            Console.WriteLine("speaker: " + this.effect.Name + " plays");
        }

        /// <summary>
        /// Nothing pauses a sound here, so Resume plays it.
        /// </summary>
        public void Resume() {
            this.Play();
        }

        public void Stop() {
            this.endsAt = DateTime.MinValue;
        }
    }
}
