using Microsoft.Xna.Framework;

namespace Race
{
    public class Jump : IState
    {
        private static Jump instance = new Jump();

        public static Jump GetInstance()
        {
            return instance;
        }

        public string GetState()
        {
            return "Jump";
        }

        /// <summary>
        /// Starts a jump from the ground, noting its start in JumpTime, and keeps lifting while the
        /// jump is younger than MaxAirTime.
        /// </summary>
        public void UpdatePosition(Player player)
        {
            float time = (float)player.GameTime.TotalGameTime.TotalSeconds;
            if (!player.IsJumping)
            {
                player.IsJumping = true;
                player.JumpTime = time;
            }
            if (time - player.JumpTime < player.MaxAirTime)
            {
                player.Vel = new Vector2(player.Vel.X, -player.JumpStrength);
            }
        }
    }
}
