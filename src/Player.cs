/*
 * Moves the player sprite once per update. Arrow keys choose a walking state that changes
 * velocity, and Z runs the jump state for that call only; gravity and clamping follow. Collision
 * checks the horizontal axis first, probing the tile grid at the proposed X, then the vertical
 * axis at the resulting X, and snaps the sprite to tile edges. calculateBounds fills the probe
 * fields these checks read, so it must run before each axis test. Tile indices saved at the end of
 * one call feed the snapping in the next call.
 */
using System;
using DMA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Race
{
    public class Player
    {
        /// <summary>
        /// Added to vertical velocity on every update before clamping; it is static, so all players
        /// share it.
        /// </summary>
        private static float gravity = 0.5f;
        private Map map;
        private TileSet tileSet;
        private Sprite sprite;
        private IState state;
        private GameTime gameTime;
        private Vector2 position;
        private bool scrolling;
        private Vector2 vel;
        private float maxRunningSpeed;
        private float maxVerticalSpeed;
        private float runningSpeed;
        private float jumpStrength;
        private bool isJumping;
        private bool jumpReleased;
        private float jumpTime, maxAirTime;

        /// <summary>
        /// Tile column and row of the sprite centre, taken before velocity is applied; the wall,
        /// ceiling and floor snaps read them.
        /// </summary>
        private int xTile;
        private int yTile;

        private int xBottomTile;
        private int yBottomTile;

        /// <summary>
        /// How far across its tile the probed X lies, as a fraction from 0 up to but not including
        /// 1.
        /// </summary>
        private float xPosBottomTile;
        private float yPosBottomTile;

        private int downY;
        private int upY;
        private int centerY;
        private int leftX;
        private int rightX;
        private int centerX;

        /// <summary>
        /// Map.Walkable values at the probe points, refilled by each calculateBounds call.
        /// </summary>
        private int upLeft;
        private int upRight;
        private int upCenter;

        private int downLeft;
        private int downRight;
        private int downCenter;

        private int centerLeft;
        private int centerRight;

        private int bottomBottom;
        private int bottomRight;
        private int bottomLeft;

        public Player(Map map, TileSet tileSet, Texture2D imagePlayer, Vector2 Position, float maxSpeed, int columns, int rows, int framesPerSecond)
        {
            this.map = map;
            this.tileSet = tileSet;
            this.position = Position;
            sprite = new Sprite(imagePlayer, Position, maxSpeed, columns, rows, framesPerSecond);
            state = WalkRight.GetInstance();
            scrolling = false;

            vel = Vector2.Zero;

            runningSpeed = .5f;
            jumpStrength = 10f;
            isJumping = false;
            jumpReleased = false;
            jumpTime = 0;
            maxAirTime = .3f;
            maxVerticalSpeed = 10;
            maxRunningSpeed = 10;

            xTile = (int)Math.Floor(sprite.Position.X / (tileSet.TileWidth * Race.scale));
            yTile = (int)Math.Floor(sprite.Position.Y / (tileSet.TileHeight * Race.scale));
        }

        public Sprite Sprite
        {
            get
            {
                return sprite;
            }
        }

        public GameTime GameTime
        {
            get
            {
                return gameTime;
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

        public TileSet TileSet
        {
            get
            {
                return tileSet;
            }
        }

        public bool Scrolling
        {
            get
            {
                return scrolling;
            }
            set
            {
                scrolling = value;
            }
        }

        public Map Map
        {
            get
            {
                return map;
            }
        }

        public Vector2 Vel
        {
            get
            {
                return vel;
            }
            set
            {
                vel = value;
            }
        }

        public float RunningSpeed
        {
            get
            {
                return runningSpeed;
            }
        }

        public float JumpStrength
        {
            get
            {
                return jumpStrength;
            }
        }

        public bool IsJumping
        {
            get
            {
                return isJumping;
            }
            set
            {
                isJumping = value;
            }
        }

        public bool JumpReleased
        {
            get
            {
                return jumpReleased;
            }
            set
            {
                jumpReleased = value;
            }
        }

        public float JumpTime
        {
            get
            {
                return jumpTime;
            }
            set
            {
                jumpTime = value;
            }
        }

        public float MaxAirTime
        {
            get
            {
                return maxAirTime;
            }
        }

        public void UpdatePosition(GameTime gameTime)
        {
            this.gameTime = gameTime;

            // Left wins when both arrows are held. The walking state is swapped only when it faces
            // the other way, and then that state updates velocity.
            if (DmaGame.KeyPressed(Keys.Left))
            {
                if (state.GetState() == "WalkRight")
                {
                    ChangeState(WalkLeft.GetInstance());
                }

                state.UpdatePosition(this);
            }
            else if (DmaGame.KeyPressed(Keys.Right))
            {
                if (state.GetState() == "WalkLeft")
                {
                    ChangeState(WalkRight.GetInstance());
                }

                state.UpdatePosition(this);
            }
            else
            {
                // With no arrow held, horizontal speed decays by 10% per update, so 8 becomes 7.2
                // and then 6.48.
                vel.X *= .9f;
            }

            if (DmaGame.KeyPressed(Keys.Z))
            {
                // The walking state is restored once the jump state has run, so the player is
                // never left in the jump state.
                var tempState = state;
                ChangeState(Jump.GetInstance());
                state.UpdatePosition(this);

                state = tempState;
            }

            vel += new Vector2(0, gravity);

            //velocity clamping
            vel = new Vector2(MathHelper.Clamp(vel.X, -maxRunningSpeed, maxRunningSpeed),
                MathHelper.Clamp(vel.Y, -maxVerticalSpeed, maxVerticalSpeed));

            // Probes the horizontal move with Y unchanged, so horizontal and vertical blocking are
            // tested separately.
            calculateBounds(sprite.Position.X + vel.X, sprite.Position.Y);

            if (vel.X < 0)
            {
                // A 1 at any left probe puts the centre half a scaled frame width right of tile
                // xTile's left edge and stops horizontal motion. With 16-pixel tiles, 32-pixel
                // frames and scale 2, xTile 3 gives X = 96 + 32 = 128.
                if ((downLeft == 1) || (upLeft == 1) || (centerLeft == 1))
                {
                    sprite.Position = new Vector2(xTile * (tileSet.TileWidth * Race.scale) + sprite.Animation.FrameWidth * Race.scale / 2, sprite.Position.Y);
                    vel.X = 0;
                }
            }
            if (vel.X > 0)
            {
                if ((downRight == 1) || (upRight == 1) || (centerRight == 1))
                {
                    // Mirrors the left case against tile xTile's right edge; with the same sizes,
                    // X = 4 * 32 - 32 = 96.
                    sprite.Position = new Vector2((xTile+1) * (tileSet.TileWidth * Race.scale) - sprite.Animation.FrameWidth * Race.scale / 2, sprite.Position.Y);
                    vel.X = 0;
                }
            }

            calculateBounds(sprite.Position.X, sprite.Position.Y + vel.Y);

            if (vel.Y < 0)
            {
                if ((upLeft == 1) || (upRight == 1) || (upCenter == 1))
                {
                    vel.Y = 0;
                    // Places the centre half a scaled frame height above the bottom edge of tile
                    // yTile.
                    sprite.Position = new Vector2(sprite.Position.X, (yTile+1) * (tileSet.TileHeight * Race.scale) - sprite.Animation.FrameHeight * Race.scale / 2);
                }
            }

            if (vel.Y > 0)
            {
                // A 2 at the bottom or lower-centre probe is checked before the other floor cases.
                // It sets Y from xPosBottomTile, so Y falls by one scaled tile height as the
                // fraction goes from 0 to 1. For example, yTile 5, a 32-pixel scaled tile and a
                // fraction of 0.25 give (6 - 0.25) * 32 = 184.
                if ((bottomBottom == 2) || (downCenter == 2))
                {
                    sprite.Position = new Vector2(sprite.Position.X, (yTile+1 - xPosBottomTile)*(tileSet.TileHeight*Race.scale));
                    vel.Y = 1;
                    isJumping = false;
                }
                else if ((downLeft == 1) || (downRight == 1) || (downCenter == 1))
                {
                    // Places the centre half a scaled frame height below the top edge of tile
                    // yTile, less one pixel.
                    sprite.Position = new Vector2(sprite.Position.X, yTile * (tileSet.TileHeight * Race.scale) + sprite.Animation.FrameHeight * Race.scale / 2 - 1);
                    vel.Y = 1;
                    isJumping = false;
                }
                else
                {
                    // isJumping changes only while vel.Y is positive; rising or resting at 0
                    // leaves it as it was.
                    isJumping = true;
                }
            }

            // The indices come from the snapped position before vel is added, so the next call
            // snaps relative to where this move started.
            xTile = (int)Math.Floor(sprite.Position.X / (tileSet.TileWidth * Race.scale));
            yTile = (int)Math.Floor(sprite.Position.Y / (tileSet.TileHeight * Race.scale));
            sprite.Position += vel;

            map.ScrollScreen(this);
        }

        /// <summary>
        /// Treats (x, y) as the sprite centre, turns the probe points above, below, beside and at
        /// the centre into tile rows and columns, and reads Map.Walkable[row, column] at each one.
        /// </summary>
        private void calculateBounds(float x, float y)
        {
            xBottomTile = (int)Math.Floor(x / (tileSet.TileWidth * Race.scale));
            // The bottom probe sits a quarter of the scaled frame height below the centre;
            // FrameHeight / 4 is integer division done before scaling.
            yBottomTile = (int)Math.Floor((y + sprite.Animation.FrameHeight / 4 * Race.scale) / (tileSet.TileHeight * Race.scale));

            xPosBottomTile = x / (tileSet.TileWidth*Race.scale) - xBottomTile;
            yPosBottomTile = (float)Math.Floor((y / (tileSet.TileHeight*Race.scale) - yBottomTile) * (tileSet.TileHeight*Race.scale));

            // The -1 on the bottom and right edges keeps an edge that lies exactly on a tile
            // boundary in the inner tile. With 16-pixel tiles, 32-pixel frames and scale 2 at x =
            // 100: leftX = floor(68 / 32) = 2, rightX = floor(131 / 32) = 4 and centerX = 3.
            downY = (int)Math.Floor((y + sprite.Animation.FrameHeight / 2 * Race.scale - 1)/ (tileSet.TileHeight * Race.scale));
            upY = (int)Math.Floor((y - sprite.Animation.FrameHeight / 2 * Race.scale)/ (tileSet.TileHeight * Race.scale));
            leftX = (int)Math.Floor((x - sprite.Animation.FrameWidth / 2 * Race.scale)/ (tileSet.TileWidth * Race.scale));
            rightX = (int)Math.Floor((x + sprite.Animation.FrameWidth / 2 * Race.scale - 1) / (tileSet.TileWidth * Race.scale));
            centerX = (int)Math.Floor(x / (tileSet.TileWidth*Race.scale));
            centerY = (int)Math.Floor(y / (tileSet.TileHeight*Race.scale));

            upLeft = map.Walkable[upY, leftX];
            upRight = map.Walkable[upY, rightX];
            upCenter = map.Walkable[upY, centerX];
            downLeft = map.Walkable[downY, leftX];
            downRight = map.Walkable[downY, rightX];
            downCenter = map.Walkable[downY, centerX];
            centerLeft = map.Walkable[centerY, leftX];
            centerRight = map.Walkable[centerY, rightX];

            bottomBottom = map.Walkable[yBottomTile, xBottomTile];
            bottomLeft = map.Walkable[yBottomTile, leftX];
            bottomRight = map.Walkable[yBottomTile, rightX];

            // Prints the fraction on every probe, which is twice per UpdatePosition call.
            Console.WriteLine(xPosBottomTile);
        }

        public void ChangeState(IState state)
        {
            this.state = state;
        }

        public void Update(GameTime gameTime)
        {
            UpdatePosition(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch);
        }
    }
}
