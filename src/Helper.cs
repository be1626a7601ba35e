using System;
using Microsoft.Xna.Framework;

namespace SuperNFK
{
    public static class Helper
    {
        public static readonly Random RANDOM = new Random();

        /// <summary>
        /// The angle of the line from <paramref name="from"/> to <paramref name="to"/>, in radians.
        /// </summary>
        public static float AngleFromVector(Vector2 from, Vector2 to)
        {
            return (float)Math.Atan2(to.Y - from.Y, to.X - from.X);
        }

        /// <summary>
        /// The unit vector pointing opposite to <paramref name="angle"/>; bullets fly along its
        /// negation.
        /// </summary>
        public static Vector2 VectorFromAngle(float angle)
        {
            return new Vector2(-(float)Math.Cos(angle), -(float)Math.Sin(angle));
        }

        public static bool IsMouseInsideWindow()
        {
            return Common.GraphicsDevice.Viewport.Bounds.Contains(Common.MouseState.X, Common.MouseState.Y);
        }

        /// <summary>
        /// Treats each rectangle as a circle round its centre, with a radius of a quarter of its
        /// width plus height, and tells whether the two circles overlap.
        /// </summary>
        public static bool CheckCollisionByCircle(Rectangle a, Rectangle b)
        {
            float radii = (a.Width + a.Height + b.Width + b.Height) / 4f;
            return Vector2.Distance(a.Center.ToVector2(), b.Center.ToVector2()) < radii;
        }
    }
}
