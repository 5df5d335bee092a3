/*
 * Slices a sprite sheet into an equal grid of source rectangles and steps through one row's
 * columns over time. Callers choose the row on each UpdateFrame call and read Rectangle for the
 * frame to draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Race
{
    public class Animation
    {
        private Rectangle[,] rectangles;
        private int columns;
        private int rows;
        private int currentColumn;
        private int currentRow;
        private int frameWidth;
        private int frameHeight;
        private float frameLength;
        private float totalElapsedTime;

        public Animation(Texture2D imageSprite, int columns, int rows, int framesPerSecond)
        {
            this.columns = columns;
            this.rows = rows;
            currentColumn = 0;
            currentRow = 0;
            // Integer division drops leftover pixels, so a 100-pixel-wide sheet with 3 columns
            // gives 33-pixel frames.
            frameWidth = imageSprite.Width / columns;
            frameHeight = imageSprite.Height / rows;
            frameLength = 1f / framesPerSecond;
            totalElapsedTime = 0f;
            // Indexed [row, column], the same order Rectangle reads it in.
            rectangles = new Rectangle[rows, columns];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    rectangles[i, j] = new Rectangle(j * frameWidth, i * frameHeight, frameWidth, frameHeight);
                }
            }
        }

        public Rectangle Rectangle
        {
            get
            {
                return rectangles[currentRow, currentColumn];
            }
        }

        public int FrameWidth
        {
            get
            {
                return frameWidth;
            }
        }

        public int FrameHeight
        {
            get
            {
                return frameHeight;
            }
        }

        public float FramesPerSecond
        {
            set
            {
                frameLength = 1f / value;
            }
        }

        /// <summary>
        /// Advances at most one column per call, however much time has built up, and wraps to
        /// column 0 after the last column while keeping the remainder. At 10 frames per second
        /// frameLength is 0.1, so an accumulated 0.25 moves one column and leaves 0.05.
        /// </summary>
        public void UpdateFrame(float elapsedTime, int currentRow)
        {
            this.currentRow = currentRow;
            totalElapsedTime += elapsedTime;
            if (totalElapsedTime >= frameLength)
            {
                currentColumn++;
                currentColumn %= columns;
                totalElapsedTime %= frameLength;
            }
        }
    }
}
