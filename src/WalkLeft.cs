using Microsoft.Xna.Framework;

namespace Race
{
    public class WalkLeft : IState
    {
        private static WalkLeft instance = new WalkLeft();

        public static WalkLeft GetInstance()
        {
            return instance;
        }

        public string GetState()
        {
            return "WalkLeft";
        }

        /// <summary>
        /// Speeds the player up to the left by RunningSpeed and animates row 1 of the sheet.
        /// </summary>
        public void UpdatePosition(Player player)
        {
            player.Vel = new Vector2(player.Vel.X - player.RunningSpeed, player.Vel.Y);
            player.Sprite.Animation.UpdateFrame((float)player.GameTime.ElapsedGameTime.TotalSeconds, 1);
        }
    }
}
