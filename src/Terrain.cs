/*
 * Stores terrain as an ordered list of tile rows, read either as a whole or by zero-based index.
 */
using System.Collections.Generic;

namespace Race
{
    public class Terrain
    {
        private List<TileRow> tileRowList;

        public Terrain()
        {
            tileRowList = new List<TileRow>();
        }

        public List<TileRow> TileRowList
        {
            get
            {
                return tileRowList;
            }
        }

        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException from List.
        /// </summary>
        public TileRow this[int index]
        {
            get
            {
                return tileRowList[index];
            }
        }
    }
}
