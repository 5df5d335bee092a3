/*
 * Cuts a tileset texture into an equal grid of source rectangles and looks one up by a 1-based
 * tile number counted row by row.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Race
{
    public class TileSet
    {
        private Rectangle[,] rectangles;
        private Texture2D texture;
        private int columns;
        private int rows;
        private int tileWidth;
        private int tileHeight;

        public TileSet(Texture2D texture, int columns, int rows)
        {
            this.texture = texture;
            this.columns = columns;
            this.rows = rows;
            // Integer division drops any pixels left over past the last whole tile.
            tileWidth = texture.Width / columns;
            tileHeight = texture.Height / rows;
            rectangles = new Rectangle[rows, columns];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    rectangles[i, j] = new Rectangle(j * tileWidth, i * tileHeight, tileWidth, tileHeight);
                }
            }
        }

        public Texture2D Texture
        {
            get
            {
                return texture;
            }
        }

        public int TileWidth
        {
            get
            {
                return tileWidth;
            }
        }

        public int TileHeight
        {
            get
            {
                return tileHeight;
            }
        }

        /// <summary>
        /// Number 1 is the top-left tile. With 8 columns, 10 maps to row 9 / 8 = 1 and column 9 % 8
        /// = 1. Zero gives column -1 and throws IndexOutOfRangeException.
        /// </summary>
        public Rectangle Rectangle(int position)
        {
            return rectangles[(position - 1) / columns, (position - 1) % columns];
        }
    }
}
