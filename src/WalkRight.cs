using Microsoft.Xna.Framework;

namespace Race
{
    public class WalkRight : IState
    {
        private static WalkRight instance = new WalkRight();

        public static WalkRight GetInstance()
        {
            return instance;
        }

        public string GetState()
        {
            return "WalkRight";
        }

        /// <summary>
        /// Speeds the player up to the right by RunningSpeed and animates row 0 of the sheet.
        /// </summary>
        public void UpdatePosition(Player player)
        {
            player.Vel = new Vector2(player.Vel.X + player.RunningSpeed, player.Vel.Y);
            player.Sprite.Animation.UpdateFrame((float)player.GameTime.ElapsedGameTime.TotalSeconds, 0);
        }
    }
}
