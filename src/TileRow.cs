namespace Race
{
    public class TileRow
    {
        private int[] tiles;

        public TileRow(int[] tiles)
        {
            this.tiles = tiles;
        }

        /// <summary>
        /// Tile numbers from left to right; 0 is no tile.
        /// </summary>
        public int[] Tiles
        {
            get
            {
                return tiles;
            }
        }
    }
}
