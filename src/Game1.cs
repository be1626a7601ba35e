/*
 * Builds the arena and runs it frame by frame. LoadContent fills the shared Common state (bricks,
 * a 100-slot blood ring and both fighters) and makes the Quad item. Update stores the frame time
 * and one snapshot of keyboard and mouse in Common, then moves the player, his power-up clock, the
 * enemy and the item, in that order. Draw paints from back to front.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SuperNFK
{
    /// <summary>
    /// Builds the arena and runs the player, the enemy and the Quad item in it.
    /// </summary>
    public class Game1 : Game
    {
        private const int hudHeight = 50; //px
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Texture2D brickTexture;
        ItemObject item;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // The crosshair is drawn instead of the cursor.
            IsMouseVisible = false;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            Common.GraphicsDevice = GraphicsDevice;
            Common.DummyTexture = new Texture2D(GraphicsDevice, 1, 1);
            Common.DummyTexture.SetData(new[] { Color.White });
            Common.GlowTexture = Content.Load<Texture2D>("glow");
            Common.BloodTexture = Content.Load<Texture2D>("blood");
            Common.SoundManager = new SoundManager(Content);
            brickTexture = Content.Load<Texture2D>("brick");

            // A floor row of bricks above the HUD panel, and a wall two bricks high near each side.
            int floor = (GraphicsDevice.Viewport.Height - hudHeight) / 16 - 1;
            // With a 480 px high window, floor = (480 - 50) / 16 - 1 = 25, the row at y = 400; an
            // 800 px wide window gives 25 columns, with walls at columns 2 and 22 on rows 23 and
            // 24.
            int columns = GraphicsDevice.Viewport.Width / 32;
            Common.Bricks = new List<Point>();
            for (int x = 0; x < columns; x++)
                Common.Bricks.Add(new Point(x, floor));
            for (int y = floor - 2; y < floor; y++)
            {
                Common.Bricks.Add(new Point(2, y));
                Common.Bricks.Add(new Point(columns - 3, y));
            }

            Common.BloodList = new BloodObject[100];
            Common.BloodIndex = 0;

            Common.PlayerObject = new PlayerObject(this, new Vector2(4 * 32, floor * 16));
            Common.EnemyObject = new EnemyObject(Content.Load<Texture2D>("enemy"), new Vector2((columns - 7) * 32, floor * 16));
            Texture2D quad = Content.Load<Texture2D>("quad");
            // columns / 2 is integer division, so 25 columns put the item at column 12, x = 384;
            // subtracting its height stands it on the floor row.
            item = new ItemObject(quad, ItemObject.ItemType.Quad, new Vector2(columns / 2 * 32, floor * 16 - quad.Height));
        }

        protected override void Update(GameTime gameTime)
        {
            // Set before any object updates, since they all read the time and input from Common
            // rather than from gameTime.
            Common.ElapsedSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            Common.KeyboardState = Keyboard.GetState();
            Common.MouseState = Mouse.GetState();

            Common.PlayerObject.Update();
            // EnemyObject.Update advances the enemy's power-up clock itself; the player's is
            // advanced here.
            Common.PlayerObject.Properties.Update(Common.ElapsedSeconds);
            Common.EnemyObject.Update();
            // Runs last, so the pick-up test sees both fighters' positions for this frame.
            item.Update();

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            spriteBatch.Begin();
            // SpriteBatch's default sorting keeps call order, so the player is drawn over
            // everything else.
            foreach (Point p in Common.Bricks)
                spriteBatch.Draw(brickTexture, new Vector2(p.X * 32, p.Y * 16), Color.White);
            foreach (BloodObject blood in Common.BloodList)
            {
                if (blood != null)
                    blood.Draw(spriteBatch);
            }
            item.Draw(spriteBatch);
            Common.EnemyObject.Draw(spriteBatch);
            Common.PlayerObject.Draw(spriteBatch);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
