/*
 * Holds a grid line colour and an Enabled flag. Draw returns at once when Enabled is false, and
 * neither Update nor Draw does any further work.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuakeDetector.Controls
{
    class GraphGrid
    {
        #region Publics
        public Color LinesColor { get; set; }
        public bool Enabled { get; set; }
        #endregion

        #region Privates

        #endregion

        public void Update(GameTimer timer)
        {
            
        }

        public void Draw(SpriteBatch sb)
        {
            if (!this.Enabled)
                return;


        }
    }
}
