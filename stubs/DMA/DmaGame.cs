// Stand-in for the DMA game framework, which no package registry serves: a MonoGame Game whose
// window is Width by Height, with KeyPressed reading MonoGame's keyboard. Only the members that
// Race calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace DMA
{
    public class DmaGame : Game
    {
        private static int width = 768;
        private static int height = 480;
        private GraphicsDeviceManager graphics;

        public DmaGame()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = width;
            graphics.PreferredBackBufferHeight = height;
        }

        public static int Width
        {
            get
            {
                return width;
            }
        }

        public static int Height
        {
            get
            {
                return height;
            }
        }

        public static bool KeyPressed(Keys key)
        {
            return Keyboard.GetState().IsKeyDown(key);
        }
    }
}
