/*
 * Holds one power-up on the floor until a fighter touches it. Game1 calls Update after both
 * fighters have moved. The first touch hands the type to that fighter's Ability and sets isTaken,
 * which ends both the checks and the drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SuperNFK
{
    /// <summary>
    /// A power-up lying on the floor: the player or the enemy, whichever touches it first, gets it,
    /// and the item is gone.
    /// </summary>
    public class ItemObject
    {
        public enum ItemType { Quad }

        Texture2D texture;
        Vector2 position;
        ItemType type;
        bool isTaken;

        public ItemObject(Texture2D texture, ItemType type, Vector2 position)
        {
            this.texture = texture;
            this.type = type;
            this.position = position;
        }

        public void Update()
        {
            if (isTaken)
                return;

            Rectangle bounds = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
            Ability taker = null;
            // The player is tested first, so when both fighters touch the item in the same frame
            // he gets it.
            if (Helper.CheckCollisionByCircle(bounds, Common.PlayerObject.Bounds))
                taker = Common.PlayerObject.Properties;
            else if (Helper.CheckCollisionByCircle(bounds, Common.EnemyObject.Bounds))
                taker = Common.EnemyObject.Properties;

            if (taker != null)
            {
                // GiveAbility starts the ten-second clock from zero.
                taker.GiveAbility(type);
                Common.SoundManager.Play("quaddamage");
                isTaken = true;
            }
        }

        public void Draw(SpriteBatch batch)
        {
            if (!isTaken)
                batch.Draw(texture, position, Color.White);
        }
    }
}
