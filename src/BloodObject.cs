using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SuperNFK
{
    /// <summary>
    /// A blood mark where a shot landed; Game1 draws every mark of Common.BloodList.
    /// </summary>
    public class BloodObject
    {
        Texture2D texture;
        Vector2 position;

        // The kind of mark, as the caller gives it (PlayerObject.Shoot passes 0).
        public int Type;

        public BloodObject(Texture2D texture, Vector2 position, int type)
        {
            this.texture = texture;
            this.position = position;
            Type = type;
        }

        public void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null, Color.DarkRed, 0f, new Vector2(texture.Width / 2f, texture.Height / 2f), 1f, SpriteEffects.None, 0f);
        }
    }
}
