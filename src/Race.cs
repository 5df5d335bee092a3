/*
 * Runs the game: LoadContent builds the sprite batch, tile set, map and player from the Content
 * folder, Update hands each frame to the player, and Draw paints the map and then the player
 * through the map's scroll translation. Update and Draw use the fields that LoadContent sets, so
 * they rely on it having run first.
 */
using System;
using System.IO;
using DMA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Race
{
    public class Race : DmaGame
    {
        /// <summary>
        /// Tiles and sprites are drawn three times their size on the sheets.
        /// </summary>
        public static int scale = 3;
        private SpriteBatch spriteBatch;
        private Map map;
        private Player player;

        public static void Main()
        {
            using (var race = new Race())
            {
                race.Run();
            }
        }

        public Player Player
        {
            get
            {
                return player;
            }
        }

        /// <summary>
        /// Loads the sheets and the level from the Content folder beside the program.
        /// </summary>
        protected override void LoadContent()
        {
            string content = Path.Combine(AppContext.BaseDirectory, "Content");
            spriteBatch = new SpriteBatch(GraphicsDevice);
            var tileSet = new TileSet(Texture2D.FromFile(GraphicsDevice, Path.Combine(content, "tiles.png")), 2, 1);
            map = new Map(tileSet, Path.Combine(content, "level.txt"));
            // The player starts at the centre of the screen; the startup test checks this
            // position.
            player = new Player(map, tileSet, Texture2D.FromFile(GraphicsDevice, Path.Combine(content, "player.png")), new Vector2(DmaGame.Width / 2, DmaGame.Height / 2), 10, 4, 2, 8);
        }

        protected override void Update(GameTime gameTime)
        {
            player.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            // PointClamp keeps the scaled pixel art sharp. map.View shifts the whole batch, so the
            // map and the player both scroll with it.
            spriteBatch.Begin(samplerState: SamplerState.PointClamp, transformMatrix: map.View);
            map.Draw(spriteBatch);
            // The player is drawn after the map so that it appears on top of the tiles.
            player.Draw(spriteBatch);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
