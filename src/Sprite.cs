/*
 * Holds a sprite sheet, its frame animation and a centre position, and draws the current frame
 * scaled about that centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Race
{
    public class Sprite
    {
        private Texture2D imageSprite;
        private Animation animation;
        private Vector2 position;
        private Vector2 origin;
        private float maxSpeed;

        public Sprite(Texture2D imageSprite, Vector2 position, float maxSpeed, int columns, int rows, int framesPerSecond)
        {
            this.imageSprite = imageSprite;
            animation = new Animation(imageSprite, columns, rows, framesPerSecond);
            this.position = position;
            // Origin is half the frame size, using integer division, so Position marks the frame's
            // centre; for example, a 33 by 20 frame gives origin (16, 10).
            origin = new Vector2(animation.Rectangle.Width / 2, animation.Rectangle.Height / 2);
            this.maxSpeed = maxSpeed;
        }

        public Animation Animation
        {
            get
            {
                return animation;
            }
        }

        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        public Vector2 Origin
        {
            get
            {
                return origin;
            }
        }

        public float MaxSpeed
        {
            get
            {
                return maxSpeed;
            }
        }

        /// <summary>
        /// Draws only the animation's current rectangle; the frame moves on only when UpdateFrame
        /// runs, and this class never calls it.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Drawn at Race.scale around the centred origin.
            spriteBatch.Draw(imageSprite, position, animation.Rectangle, Color.White, 0f, origin, Race.scale, SpriteEffects.None, 0f);
        }
    }
}
