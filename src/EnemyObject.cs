using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SuperNFK
{
    /// <summary>
    /// The opponent: walks to and fro along the floor and fires at the player about once a second.
    /// </summary>
    public class EnemyObject
    {
        private const float fireInterval = 1f; //sec
        Texture2D texture;
        float floorY, fireElapsed;

        // A field, so that PlayerObject.Shoot can push it.
        public Vector2 Position;
        public Vector2 Velocity = new Vector2(1, 0);

        public Ability Properties = new Ability(false);

        /// <param name="initPosition">Where its feet stand.</param>
        public EnemyObject(Texture2D texture, Vector2 initPosition)
        {
            this.texture = texture;
            floorY = initPosition.Y - texture.Height;
            Position = new Vector2(initPosition.X, floorY);
        }

        public Rectangle Bounds
        {
            get { return new Rectangle((int)Position.X, (int)Position.Y, texture.Width, texture.Height); }
        }

        public Vector2 CenterPosition
        {
            get { return new Vector2(Position.X + texture.Width / 2f, Position.Y + texture.Height / 2f); }
        }

        public void Update()
        {
            Properties.Update(Common.ElapsedSeconds);

            // A push may lift it; it always stands on the floor again.
            Position.Y = floorY;
            Position.X += Velocity.X;

            // At a wall it turns away from the brick it touches, at the window's edge back inside.
            float speed = Math.Abs(Velocity.X);
            foreach (Point p in Common.Bricks)
            {
                if (Bounds.Intersects(new Rectangle(p.X * 32, p.Y * 16, 32, 16)))
                    Velocity.X = CenterPosition.X < p.X * 32 + 16 ? -speed : speed;
            }
            if (Position.X < 0)
                Velocity.X = speed;
            else if (Position.X + texture.Width > Common.GraphicsDevice.Viewport.Width)
                Velocity.X = -speed;

            fireElapsed += Common.ElapsedSeconds;
            if (fireElapsed >= fireInterval)
            {
                fireElapsed = 0;
                Common.PlayerObject.SpawnBullet(CenterPosition, Helper.AngleFromVector(CenterPosition, Common.PlayerObject.CenterPosition), false);
            }
        }

        public void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, Position, Properties.GetPlayerColor());
        }
    }
}
