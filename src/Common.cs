using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SuperNFK
{
    /// <summary>
    /// State shared by every game object; Game1 fills it in LoadContent and refreshes the input
    /// and the frame time in each Update.
    /// </summary>
    public static class Common
    {
        public static SoundManager SoundManager;
        public static MouseState MouseState;
        public static KeyboardState KeyboardState;
        public static float ElapsedSeconds;

        public static GraphicsDevice GraphicsDevice;
        public static Texture2D GlowTexture, DummyTexture, BloodTexture;

        public static Keys LeftKey = Keys.A, RightKey = Keys.D;
        public static bool Prac;

        public static PlayerObject PlayerObject;
        public static EnemyObject EnemyObject;

        // Grid points of the arena's bricks; a cell is 32 px wide and 16 px high.
        public static List<Point> Bricks;

        // Blood marks in a ring: BloodIndex is the slot the next mark goes to.
        public static BloodObject[] BloodList;
        public static int BloodIndex;
    }
}
