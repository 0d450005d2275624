using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using Microsoft.Xna.Framework.Content;
using System.Windows;

namespace QuakeDetector
{
    /// <summary>
    /// Component providing game asset loading and caching services.
    /// 
    /// I strongly encourage using a content pipeline that is capable of processing
    /// a wide range of filetypes to really take advantage of the development time
    /// savings afforded by XNA. To maintain simplicity and general applicability
    /// this implementation does not implement a real multi-platform content pipeline.
    /// </summary>
    static class ContentLoader
    {
        /// <summary>
        /// Loads and caches texture assets.
        /// </summary>
        /// <param name="path">Path to texture asset</param>
        /// <returns>Texture2D with indicated content</returns>
        static public Texture2D LoadTexture(string path)
        {
            // Relies on Application.Current being App; any other application type makes the cast
            // null and this line throws.
            ContentManager contentManager = (Application.Current as App).Content;
            // ContentManager caches by asset name, so repeated loads of one path return the same
            // Texture2D instead of reading it again.
            return contentManager.Load<Texture2D>(path);
        }
    }
}
