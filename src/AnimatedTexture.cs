using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SuperNFK
{
    /// <summary>
    /// An animation from a sheet of equally wide frames laid side by side.
    /// </summary>
    public class AnimatedTexture
    {
        Texture2D texture;
        int frameCount, frame;
        float timePerFrame, totalElapsed;
        bool paused, flip, looped;

        Vector2 origin;
        float rotation, scale, depth;

        /// <summary>
        /// The frame's rectangle where it was last drawn.
        /// </summary>
        public Rectangle Bounds { get; private set; }

        public int Width
        {
            get { return texture.Width / frameCount; }
        }

        public int Height
        {
            get { return texture.Height; }
        }

        public AnimatedTexture(Vector2 origin, float rotation, float scale, float depth)
        {
            this.origin = origin;
            this.rotation = rotation;
            // A scale of 0 draws the frame at its own size.
            this.scale = scale > 0 ? scale : 1f;
            this.depth = depth;
        }

        public void Load(Texture2D texture, int frameCount, int framesPerSec, bool flipped, bool looped)
        {
            this.texture = texture;
            this.frameCount = frameCount;
            timePerFrame = 1f / framesPerSec;
            flip = flipped;
            this.looped = looped;
            frame = 0;
            totalElapsed = 0;
        }

        /// <summary>
        /// Runs the animation, mirrored when <paramref name="flip"/> is true.
        /// </summary>
        public void Play(bool flip)
        {
            this.flip = flip;
            paused = false;
        }

        public void Pause()
        {
            paused = true;
        }

        /// <summary>
        /// Pauses on the first frame.
        /// </summary>
        public void Stop()
        {
            Pause();
            frame = 0;
            totalElapsed = 0;
        }

        public void UpdateFrame(float elapsed)
        {
            if (paused)
                return;

            totalElapsed += elapsed;
            while (totalElapsed > timePerFrame)
            {
                totalElapsed -= timePerFrame;
                frame = looped ? (frame + 1) % frameCount : Math.Min(frame + 1, frameCount - 1);
            }
        }

        public void DrawFrame(SpriteBatch batch, Vector2 position, Color color)
        {
            Bounds = new Rectangle((int)position.X, (int)position.Y, (int)(Width * scale), (int)(Height * scale));
            batch.Draw(texture, Bounds, new Rectangle(frame * Width, 0, Width, Height), color, rotation, origin,
                flip ? SpriteEffects.FlipHorizontally : SpriteEffects.None, depth);
        }
    }
}
