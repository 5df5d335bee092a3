/*
 * Builds a real Race and runs one frame so LoadContent loads the level, then drives the Player
 * with GameTimes made up in the test. The level file is read for real, so column and row numbers
 * in the tests depend on its layout. Frames only updates and never draws, so a test must call
 * race.RunOneFrame before it reads pixels with ScreenAt.
 */
using System;
using DMA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Race
{
    /// <summary>
    /// Each test starts the game for one frame, then lets the player land and drives it frame by
    /// frame; keys can't be pressed here, so the states act in their place.
    /// </summary>
    public class RaceTests : IDisposable
    {
        /// <summary>
        /// A tile's size on screen, which the tests take as 48 px. Race.scale is 3.
        /// </summary>
        private const int Tile = 48;
        /// <summary>
        /// The top of the ground in pixels, 9 * 48 = 432, where a landed player's Bottom rests.
        /// </summary>
        private const int Ground = 9 * Tile;
        private Race race;
        private Player player;
        /// <summary>
        /// Accumulated game time, shared by every call to Frames, so that Jump keeps measuring from
        /// JumpTime across calls.
        /// </summary>
        private TimeSpan total;

        public RaceTests()
        {
            race = new Race();
            race.RunOneFrame();
            player = race.Player;
        }

        public void Dispose()
        {
            race.Dispose();
        }

        private float Bottom
        {
            get
            {
                // Takes the player to be one tile tall, measured down from Sprite.Position.Y.
                return player.Sprite.Position.Y + Tile;
            }
        }

        /// <summary>
        /// Runs frames of 1/60 s, the state, where one is given, acting each frame as its key would.
        /// </summary>
        private void Frames(int count, IState state = null)
        {
            for (int i = 0; i < count; i++)
            {
                total += TimeSpan.FromSeconds(1 / 60.0);
                // The state acts before Update, just as a pressed key's state would within the
                // same frame.
                state?.UpdatePosition(player);
                player.Update(new GameTime(total, TimeSpan.FromSeconds(1 / 60.0)));
            }
        }

        /// <summary>
        /// Lets the player land, then moves it along the ground to the middle of a column.
        /// </summary>
        private void StandAt(int column)
        {
            Frames(60);
            // For column 5 this sets X to 5 * 48 + 24 = 264. Zeroing Vel.X keeps the move from
            // carrying on into the next frame.
            player.Sprite.Position = new Vector2(column * Tile + Tile / 2, player.Sprite.Position.Y);
            player.Vel = new Vector2(0, player.Vel.Y);
            Frames(1);
        }

        /// <summary>
        /// The colour that the last frame drew at that place on the screen.
        /// </summary>
        private Color ScreenAt(int x, int y)
        {
            var pixels = new Color[DmaGame.Width * DmaGame.Height];
            race.GraphicsDevice.GetBackBufferData(pixels);
            // The back buffer is row-major, so the point (384, 384) is at index 384 * 768 + 384.
            return pixels[y * DmaGame.Width + x];
        }

        [Fact]
        public void StartShowsTheLevelAndThePlayerFallingOntoTheGround()
        {
            Assert.Equal(DmaGame.Width / 2, player.Sprite.Position.X);
            Assert.InRange(player.Sprite.Position.Y, DmaGame.Height / 2, DmaGame.Height / 2 + 1);

            Frames(60);

            Assert.Equal(Ground, Bottom);
            Assert.False(player.IsJumping);

            race.RunOneFrame();
            // This point lies one tile above the ground, inside the landed player. The next point
            // lies in the ground row, and the one after that is sky.
            Assert.NotEqual(Color.CornflowerBlue, ScreenAt(DmaGame.Width / 2, Ground - Tile));
            Assert.NotEqual(Color.CornflowerBlue, ScreenAt(DmaGame.Width / 2, Ground + Tile / 2));
            Assert.Equal(Color.CornflowerBlue, ScreenAt(DmaGame.Width / 2, Ground - 3 * Tile));

            var spawn = new Vector2(5 * Tile, 2 * Tile);
            var spawned = new Player(player.Map, player.TileSet, new Texture2D(race.GraphicsDevice, 64, 64), spawn, 10, 4, 2, 8);
            Assert.Equal(spawn, spawned.Sprite.Position);
            Assert.Equal(spawn, spawned.Position);
        }

        [Fact]
        public void ArrowStatesRunAndAnimateTheirRow()
        {
            StandAt(5);
            float x = player.Sprite.Position.X;
            WalkRight.GetInstance().UpdatePosition(player);
            // Starting from a standstill, one step of WalkRight adds exactly RunningSpeed.
            Assert.Equal(player.RunningSpeed, player.Vel.X);
            Frames(20, WalkRight.GetInstance());
            Assert.True(player.Sprite.Position.X > x + Tile);
            Assert.Equal(0, player.Sprite.Animation.Rectangle.Y);
            Assert.NotEqual(0, player.Sprite.Animation.Rectangle.X);

            x = player.Sprite.Position.X;
            Frames(60, WalkLeft.GetInstance());
            Assert.True(player.Sprite.Position.X < x - Tile);
            // Walking left animates row 1, so the frame rectangle moves down by one FrameHeight.
            Assert.Equal(player.Sprite.Animation.FrameHeight, player.Sprite.Animation.Rectangle.Y);
            Assert.Equal("WalkRight", WalkRight.GetInstance().GetState());
            Assert.Equal("WalkLeft", WalkLeft.GetInstance().GetState());

            player.Vel = new Vector2(-30, player.Vel.Y);
            Frames(1);
            // The test expects Update to pull an overspeed of -30 back to -10.
            Assert.Equal(-10, player.Vel.X);
        }

        [Fact]
        public void JumpLiftsForMaxAirTimeAndNotAgainInMidAir()
        {
            StandAt(5);
            int frames = 0;
            do
            {
                Frames(1, Jump.GetInstance());
                frames++;
            }
            while (player.Vel.Y == 0.5f - player.JumpStrength && frames < 60);
            Assert.True(player.IsJumping);
            Assert.InRange(frames - 1, player.MaxAirTime * 60 - 1, player.MaxAirTime * 60 + 1);

            for (float vel = player.Vel.Y; vel < 0; vel = player.Vel.Y)
            {
                Frames(1, Jump.GetInstance());
                // Once MaxAirTime has passed, Jump no longer lifts. Each frame then adds exactly
                // 0.5 while the player rises.
                Assert.Equal(vel + 0.5f, player.Vel.Y);
            }

            Frames(60);
            Assert.Equal(Ground, Bottom);
            Frames(1, Jump.GetInstance());
            // Landing must clear IsJumping, or this new jump would not start.
            Assert.Equal(0.5f - player.JumpStrength, player.Vel.Y);
        }

        [Fact]
        public void WallStopsTheRun()
        {
            StandAt(17);
            Frames(60, WalkRight.GetInstance());
            // X stops between 936 and 937, which is half a tile short of 960, the left edge of
            // column 20.
            Assert.InRange(player.Sprite.Position.X, 20 * Tile - Tile / 2, 20 * Tile - Tile / 2 + 1);
        }

        [Fact]
        public void LedgeStopsAJumpFromBelow()
        {
            StandAt(28);
            float highest = Bottom;
            for (int i = 0; i < 30; i++)
            {
                Frames(1, Jump.GetInstance());
                highest = Math.Min(highest, Bottom);
            }
            // The highest Bottom reached is 384, which puts the player's top at 336, the lower
            // edge of row 6.
            Assert.Equal(6 * Tile + 2 * Tile, highest);
            Frames(60);
            Assert.Equal(Ground, Bottom);
        }

        [Fact]
        public void GroundRisesThroughASlopeCell()
        {
            StandAt(10);
            int risen = 0;
            while (player.Sprite.Position.X < 13 * Tile)
            {
                Frames(1, WalkRight.GetInstance());
                // How far through column 12 the player is, from 0 to 1. At 0.5, Bottom must lie
                // between 408 and 416.
                float across = player.Sprite.Position.X / Tile - 12;
                if (across > 0 && across < 1)
                {
                    Assert.InRange(Bottom, Ground - across * Tile, Ground - across * Tile + 8);
                    risen++;
                }
            }
            // More than three samples inside the cell show that the ground rose gradually, not in
            // a single step.
            Assert.True(risen > 3);
        }

        [Fact]
        public void ViewFollowsThePlayerWithinTheLevel()
        {
            StandAt(7);
            Assert.False(player.Scrolling);
            // At column 7, X is 360, which is less than half the screen width of 384, so the clamp
            // keeps the scroll at 0.
            Assert.Equal(0, player.Map.View.Translation.X);

            Frames(20, WalkRight.GetInstance());
            Assert.True(player.Scrolling);
            Assert.Equal(DmaGame.Width / 2 - player.Sprite.Position.X, player.Map.View.Translation.X);

            player.Sprite.Position = new Vector2(38 * Tile, player.Sprite.Position.Y);
            Frames(1);
            // Taking the level to be 40 tiles wide gives 1920 px, and the scroll clamps at 1920 -
            // 768 = 1152.
            Assert.Equal(DmaGame.Width - 40 * Tile, player.Map.View.Translation.X);

            race.RunOneFrame();
            // A world x of 1824 minus the 1152 scroll lands at screen x 672.
            Assert.NotEqual(Color.CornflowerBlue, ScreenAt(38 * Tile - 40 * Tile + DmaGame.Width, Ground - Tile));
            Assert.NotEqual(Color.CornflowerBlue, ScreenAt(28 * Tile - 40 * Tile + DmaGame.Width, 5 * Tile + Tile / 2));
        }

        [Fact]
        public void AnimationAdvancesOneFrameAtATimeAndWraps()
        {
            var animation = new Animation(new Texture2D(race.GraphicsDevice, 64, 64), 4, 2, 4);
            animation.UpdateFrame(0.125f, 1);
            // The 64x64 sheet split 4 by 2 gives 16x32 frames, and row 1 starts at y 32.
            Assert.Equal(new Rectangle(0, 32, 16, 32), animation.Rectangle);
            animation.UpdateFrame(0.125f, 1);
            Assert.Equal(16, animation.Rectangle.X);
            animation.UpdateFrame(10f, 0);
            // Even a 10 s step moves the animation on by only one frame.
            Assert.Equal(new Rectangle(32, 0, 16, 32), animation.Rectangle);
            animation.UpdateFrame(0.25f, 0);
            animation.UpdateFrame(0.25f, 0);
            // Two steps of 0.25 s take X to 48 and then wrap it back to 0.
            Assert.Equal(0, animation.Rectangle.X);
        }

        [Fact]
        public void TilesAreNumberedFromOneRowByRow()
        {
            var tileSet = new TileSet(new Texture2D(race.GraphicsDevice, 64, 32), 4, 2);
            Assert.Equal(new Rectangle(0, 0, 16, 16), tileSet.Rectangle(1));
            Assert.Equal(new Rectangle(48, 0, 16, 16), tileSet.Rectangle(4));
            Assert.Equal(new Rectangle(0, 16, 16, 16), tileSet.Rectangle(5));
            // Tiles are numbered from 1, left to right and then row by row, so 5 begins the second
            // row and 0 has no rectangle.
            Assert.Throws<IndexOutOfRangeException>(() => tileSet.Rectangle(0));
        }
    }
}
