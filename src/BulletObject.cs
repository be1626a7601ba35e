using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SuperNFK
{
    /// <summary>
    /// A shot in flight; once it explodes it stays where it is until the explosion has played.
    /// </summary>
    public class BulletObject
    {
        private const float explodeTime = 0.3f; //sec
        Texture2D texture;
        float explodeElapsed;

        public Vector2 Position, Velocity;
        public float Angle;
        public bool SpawnedByPlayer, IsExploding, ExplodingComplete;

        public BulletObject(Texture2D texture)
        {
            this.texture = texture;
        }

        public Rectangle Bounds
        {
            get { return new Rectangle((int)Position.X, (int)Position.Y, texture.Width, texture.Height); }
        }

        public Vector2 CenterPosition
        {
            get { return new Vector2(Position.X + texture.Width / 2f, Position.Y + texture.Height / 2f); }
        }

        public void Move()
        {
            if (!IsExploding)
                Position += Velocity;
        }

        public void Explode()
        {
            IsExploding = true;
        }

        /// <summary>
        /// Draws the bullet turned by Angle; while exploding, its own texture grows and fades out
        /// over explodeTime, after which ExplodingComplete is set.
        /// </summary>
        public void Draw(float elapsed, SpriteBatch batch)
        {
            float scale = 1f, fade = 1f;
            if (IsExploding)
            {
                explodeElapsed += elapsed;
                ExplodingComplete = explodeElapsed >= explodeTime;
                fade = 1f - explodeElapsed / explodeTime;
                scale += 3f * explodeElapsed / explodeTime;
            }

            batch.Draw(texture, CenterPosition, null, Color.White * fade, Angle, new Vector2(texture.Width / 2f, texture.Height / 2f), scale, SpriteEffects.None, 0f);
        }
    }
}
