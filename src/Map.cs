using System.IO;
using DMA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Race
{
    public class Map
    {
        private TileSet tileSet;
        private Terrain terrain;
        private int[,] walkable;
        private float scrollX;

        /// <summary>
        /// Reads a level file of a line a row, each cell written as its tile number and its
        /// Walkable value, such as 1:1.
        /// </summary>
        public Map(TileSet tileSet, string path)
        {
            this.tileSet = tileSet;
            terrain = new Terrain();
            string[] lines = File.ReadAllLines(path);
            walkable = new int[lines.Length, lines[0].Split(' ').Length];
            for (int i = 0; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split(' ');
                int[] tiles = new int[cells.Length];
                for (int j = 0; j < cells.Length; j++)
                {
                    string[] values = cells[j].Split(':');
                    tiles[j] = int.Parse(values[0]);
                    walkable[i, j] = int.Parse(values[1]);
                }
                terrain.TileRowList.Add(new TileRow(tiles));
            }
        }

        /// <summary>
        /// 0 is open, 1 solid and 2 a slope, indexed row first.
        /// </summary>
        public int[,] Walkable
        {
            get
            {
                return walkable;
            }
        }

        /// <summary>
        /// The view's offset, for drawing the level and the player where the screen shows them.
        /// </summary>
        public Matrix View
        {
            get
            {
                return Matrix.CreateTranslation(-scrollX, 0f, 0f);
            }
        }

        /// <summary>
        /// Centres the view on the player, within the level's width.
        /// </summary>
        public void ScrollScreen(Player player)
        {
            float levelWidth = walkable.GetLength(1) * tileSet.TileWidth * Race.scale;
            float x = MathHelper.Clamp(player.Sprite.Position.X - DmaGame.Width / 2, 0, levelWidth - DmaGame.Width);
            player.Scrolling = x != scrollX;
            scrollX = x;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < terrain.TileRowList.Count; i++)
            {
                int[] tiles = terrain[i].Tiles;
                for (int j = 0; j < tiles.Length; j++)
                {
                    if (tiles[j] > 0)
                    {
                        var position = new Vector2(j * tileSet.TileWidth, i * tileSet.TileHeight) * Race.scale;
                        spriteBatch.Draw(tileSet.Texture, position, tileSet.Rectangle(tiles[j]), Color.White, 0f, Vector2.Zero, Race.scale, SpriteEffects.None, 0f);
                    }
                }
            }
        }
    }
}
