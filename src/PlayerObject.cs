/*
 * Runs the locally controlled player: it reads the keyboard and mouse, moves the sprite against
 * the brick grid, fires from a fixed pool of bullets and settles hits on the enemy or the player.
 * Draw must run before Update on each frame, because Draw recomputes CenterPosition and Angle from
 * the mouse, and Update fires from those values. Hits go through Shoot, which drops blood into the
 * shared Common.BloodList ring, removes one point of health, plays a pain or death sound and
 * pushes the party that was hit. Collision targets and sounds are reached through the static
 * Common state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SuperNFK
{
    public class PlayerObject
    {
        /// <summary>
        /// Minimum gap between shots, in the units of Common.ElapsedSeconds. Draw also uses it as
        /// the grey level of the HUD panel.
        /// </summary>
        private const float weaponReloadSpeed = 0.2f;
        AnimatedTexture playerTexture;
        Texture2D weapon, crosshair, bulletTexture, itemIcons;
        bool playerFlip = false, weaponFlip = false;
        Game game;
        /// <summary>
        /// A pool of maxBulletObjects slots in which null marks a free slot. A bullet's slot is
        /// cleared once its explosion completes or it leaves the screen.
        /// </summary>
        BulletObject[] bulletObjects;

        public int CursorRadius = 150; //px
        public Vector2 Position, CenterPosition = new Vector2();
        public float Angle;

        public Ability Properties = new Ability(false);

        /// <summary>
        /// bulletSpeed scales the unit direction vector that SpawnBullet gives each bullet as its
        /// velocity.
        /// </summary>
        int bulletSpeed = 8, maxBulletObjects = 10; //px

        public int CroachSpeed = 2;
        public int Attacks, Hits;

        int maxAmmo = 30;
        int _ammo;
        public bool IsReloading;
        /// <summary>
        /// Grows every Update and is reset only when a shot is attempted, so after a pause the next
        /// click fires at once.
        /// </summary>
        float shootElapsed;

        public Rectangle Bounds
        {
            get { return playerTexture.Bounds; }
        }

        public int Ammo
        {
            get { return _ammo; }
        }

        /// <summary>
        /// Only the upper bound is clamped: with 25 rounds, TakeAmmo(10) leaves 30, not 35. A
        /// negative value is applied as it is.
        /// </summary>
        public void TakeAmmo(int value)
        {
            _ammo += value;
            if (_ammo > maxAmmo)
                _ammo = maxAmmo;
        }

        public PlayerObject(Game game, Vector2 initPosition)
        {
            this.game = game;
            playerTexture = new AnimatedTexture(Vector2.Zero, 0, 0, 0);
            playerTexture.Load(game.Content.Load<Texture2D>("cr"), 11, 16, false, true);
            playerTexture.Pause();

            Attacks = Hits = 0;


            // The caller's position is raised by the sprite height, so initPosition marks where
            // the sprite's bottom edge sits.
            initPosition.Y -= playerTexture.Height;
            Position = initPosition;
            crosshair = game.Content.Load<Texture2D>("crosshair");
            weapon = game.Content.Load<Texture2D>("bfg");
            bulletTexture = game.Content.Load<Texture2D>("bfg_bullet");
            itemIcons = game.Content.Load<Texture2D>("Icons2");
            bulletObjects = new BulletObject[maxBulletObjects];

            // The player moves CroachSpeed (2) px for each Update in which a direction key is
            // held.
            Properties.Speed = CroachSpeed;

            TakeAmmo(20);
        }

        /// <summary>
        /// The Quad sound plays before the pool is checked. If all slots are taken, no bullet is
        /// created and the fire sound is skipped, but Attacks still counts the attempt.
        /// </summary>
        public void SpawnBullet(Vector2 initPos, float angle, bool spawnedByPlayer = true)
        {
            if (Properties.HasAbility(ItemObject.ItemType.Quad))
                Common.SoundManager.Play("DAMAGE3");

            // Takes the first free slot, so a bullet that is cleared early frees its slot for the
            // next shot.
            for (int i = 0; i < bulletObjects.Length; i++)
            {
                if (bulletObjects[i] == null)
                {
                    bulletObjects[i] = new BulletObject(bulletTexture);
                    bulletObjects[i].Position = initPos;
                    bulletObjects[i].Velocity = -Helper.VectorFromAngle(angle) * bulletSpeed;
                    bulletObjects[i].Angle = angle;
                    bulletObjects[i].SpawnedByPlayer = spawnedByPlayer;
                    Common.SoundManager.Play("bfg_fire");
                    break;
                }
            }

            Attacks++;
        }

        public void Draw(SpriteBatch batch)
        {
            // Offset from the sprite's middle by +4 px in X and -1 px in Y. Update reads this
            // value, so it has to be set here first.
            CenterPosition = new Vector2(Position.X + (playerTexture.Width / 2f) + 4, Position.Y + (playerTexture.Height / 2f) - 1);

            weaponFlip = false;
            // The facing follows the side of the viewport the mouse is on. playerTexture.Play is
            // called only when the facing changes, and the weapon is flipped only when playerFlip
            // was already true on entry.
            if (Common.MouseState.X < game.GraphicsDevice.Viewport.Width / 2)
            {
                if (playerFlip)
                    weaponFlip = true;
                else
                {
                    playerFlip = true;
                    playerTexture.Play(playerFlip);
                }
            }
            else
            {
                if (playerFlip)
                {
                    playerFlip = false;
                    playerTexture.Play(playerFlip);
                }
            }

            /* Отрисовка запущеных снарядов */
            for (int i = 0; i < bulletObjects.Length; i++)
            {
                if (bulletObjects[i] != null)
                    bulletObjects[i].Draw(Common.ElapsedSeconds, batch);
            }

            Color playerComponentColor = Properties.GetPlayerColor();
            // The glow is drawn before the sprite so that it sits behind it. It shows only for a
            // non-white ability colour while an ability is enabled.
            if (playerComponentColor != Color.White && Properties.IsAbilityEnabled)
                batch.Draw(Common.GlowTexture, CenterPosition, null, playerComponentColor, 0f, new Vector2(Common.GlowTexture.Width / 2 - 1, Common.GlowTexture.Height / 2), 2.5f, SpriteEffects.None, 0f);

            playerTexture.DrawFrame(batch, Position, playerComponentColor);
            // Angle is the aim direction from CenterPosition toward the mouse. SpawnBullet and the
            // crosshair clamp below both use it.
            Angle = Helper.AngleFromVector(CenterPosition, new Vector2(Common.MouseState.X, Common.MouseState.Y));

            batch.Draw(weapon, new Rectangle((int)CenterPosition.X, (int)CenterPosition.Y, weapon.Width, weapon.Height), null, Color.White, Angle, new Vector2(weapon.Width / 2, weapon.Height / 2), weaponFlip ? SpriteEffects.FlipVertically : SpriteEffects.None, 0f);

            Vector2 crosshairPos = new Vector2(Common.MouseState.X, Common.MouseState.Y);
            // This compares squared distances, so no square root is needed. If the mouse is
            // farther than CursorRadius (150 px) from CenterPosition, the crosshair is drawn on
            // that circle along Angle rather than at the cursor.
            if (Math.Pow(Common.MouseState.X - CenterPosition.X, 2) + Math.Pow(Common.MouseState.Y - CenterPosition.Y, 2) - Math.Pow(CursorRadius, 2) > 0)
            {
                crosshairPos = new Vector2((float)Math.Cos(Angle) * CursorRadius + CenterPosition.X, (float)Math.Sin(Angle) * CursorRadius + CenterPosition.Y);
            }
            batch.Draw(crosshair, crosshairPos, Color.White);

            int rectWidth = 200;
            // A 200×50 translucent panel in the bottom-left corner that holds the item icon and
            // the ammo strip.
            batch.Draw(Common.DummyTexture, new Rectangle(0, Common.GraphicsDevice.Viewport.Height - 50, rectWidth, 50), new Color(weaponReloadSpeed, weaponReloadSpeed, weaponReloadSpeed, 0.3f));

            batch.Draw(Common.GlowTexture, new Vector2(10 + itemIcons.Height / 2 - 3, Common.GraphicsDevice.Viewport.Height - itemIcons.Height - 10 + itemIcons.Height / 2), null, Color.Yellow, 0f, new Vector2(Common.GlowTexture.Width / 2 - 1, Common.GlowTexture.Height / 2), 2.5f, SpriteEffects.None, 0f);

            batch.Draw(itemIcons, new Vector2(10, Common.GraphicsDevice.Viewport.Height - itemIcons.Height - 10), new Rectangle(256, 0, itemIcons.Height, itemIcons.Height), Color.White);

            
            
            int maxRowBullets = 10;
            Color bulletColor = new Color(0f, 1f, 0f, 0.5f);
            bulletColor.A = 25;
            // Draws one bullet icon for each of the maxAmmo slots, with 10 to a row. Slot 13 goes
            // to row 1, column 3, at x = 3 × bulletTexture.Width. Slots below Ammo keep the
            // translucent green colour. From the first empty slot on, the colour stays dark, so
            // with Ammo 13 the first 13 icons are green.
            for(int i = 0; i < maxAmmo;i++)
            {
                if (i >= Ammo)
                    bulletColor = new Color(0f, 0f, 0f, 0.4f);
                int row = i / maxRowBullets;
                int col = (i) - maxRowBullets * row;

                int x = col * bulletTexture.Width;
                batch.Draw(bulletTexture, new Vector2(53 + x, Common.GraphicsDevice.Viewport.Height - 38 + ((row * bulletTexture.Width) + 5)), null, bulletColor, 4.71f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
            }
        }

        public void Update()
        {
            // Left takes precedence over Right. With neither key held, the walk animation stops.
            if (Common.KeyboardState.IsKeyDown(Common.LeftKey))
            {
                this.MoveLeft(Properties.Speed);
            }
            else if (Common.KeyboardState.IsKeyDown(Common.RightKey))
            {
                this.MoveRight(Properties.Speed);
            }
            else
                playerTexture.Stop();

            // A shot needs the reload gap to have passed, the left button to be held and the
            // cursor to be inside the window. An empty click also resets the timer, so "noammo"
            // repeats at most once per gap.
            shootElapsed += Common.ElapsedSeconds;
            if (shootElapsed >= weaponReloadSpeed && Common.MouseState.LeftButton == ButtonState.Pressed && Helper.IsMouseInsideWindow())
            {
                shootElapsed = 0;
                IsReloading = false;

                if (Ammo > 0)
                {
                    SpawnBullet(new Vector2(CenterPosition.X - 5, CenterPosition.Y - 4), Angle, true);
                    // In practice mode (Common.Prac) shots do not use up ammo.
                    if (!Common.Prac)
                        _ammo--;
                }
                else
                {
                    Common.SoundManager.Play("noammo");
                }
            }

            // Moves each live bullet and resolves at most one outcome per bullet per frame: a hit
            // on the enemy, a hit on the player, or removal off screen.
            for (int i = 0; i < bulletObjects.Length; i++)
            {
                if (bulletObjects[i] != null)
                {
                    // A finished explosion frees its slot before the bullet is moved.
                    if (bulletObjects[i].ExplodingComplete)
                    {
                        bulletObjects[i] = null;
                        continue;
                    }

                    bulletObjects[i].Move();
                    // Only player-fired bullets can hurt the enemy. The IsExploding check makes an
                    // exploding bullet that still overlaps deal its damage once, not on every
                    // frame.
                    if (bulletObjects[i].SpawnedByPlayer && Helper.CheckCollisionByCircle(bulletObjects[i].Bounds, Common.EnemyObject.Bounds))
                    {
                        if (!bulletObjects[i].IsExploding)
                        {
                            bulletObjects[i].Explode();
                            Shoot(bulletObjects[i].CenterPosition, bulletObjects[i].Velocity, true);
                            // If the exploding bullet also overlaps this player's bounds, the
                            // player takes a hit too, pushed by the reversed bullet velocity.
                            if (bulletObjects[i].Bounds.Intersects(this.Bounds))
                                Shoot(bulletObjects[i].CenterPosition, -bulletObjects[i].Velocity);
                        }
                    }
                    else if (!bulletObjects[i].SpawnedByPlayer && Helper.CheckCollisionByCircle(bulletObjects[i].Bounds, Common.PlayerObject.Bounds))
                    {
                        // Bullets with SpawnedByPlayer false hurt Common.PlayerObject and use the
                        // same one-hit guard.
                        if (!bulletObjects[i].IsExploding)
                        {
                            bulletObjects[i].Explode();
                            Shoot(bulletObjects[i].CenterPosition, bulletObjects[i].Velocity);
                        }
                    }
                    else if (bulletObjects[i].Position.X < -100 ||
                        bulletObjects[i].Position.X > game.GraphicsDevice.Viewport.Width + 100 ||
                        bulletObjects[i].Position.Y < -100 ||
                        bulletObjects[i].Position.Y > game.GraphicsDevice.Viewport.Height + 100)
                    {
                        // Bullets more than 100 px outside the viewport on any side are dropped
                        // without exploding.
                        bulletObjects[i] = null;
                    }
                }
            }

            // Contact damage applies only while both enemy coordinates are above 5. It repeats on
            // every Update in which the sprites overlap, and the push uses the enemy's velocity.
            if (Common.EnemyObject.Position.X > 5 && Common.EnemyObject.Position.Y > 5)
                if (Helper.CheckCollisionByCircle(playerTexture.Bounds, Common.EnemyObject.Bounds))
                {
                    Shoot(Common.EnemyObject.CenterPosition, Common.EnemyObject.Velocity);
                }

            // Advances the walk animation after movement has chosen to play or stop it.
            playerTexture.UpdateFrame(Common.ElapsedSeconds);
        }

        public void MoveLeft(float value)
        {
            // The cursor shifts by the same step as the player, which keeps the aim offset steady
            // while walking.
            Mouse.SetPosition((int)(Common.MouseState.X - value), Common.MouseState.Y);
            Position.X -= value;

            foreach (Point p in Common.Bricks)
            {
                // Bricks are in grid cells 32 px wide and 16 px high. A left step that ends inside
                // a brick whose top edge lies within the player's height stops the player at the
                // brick's right edge, X + 32.
                if (Position.X > p.X * 32 && Position.X < p.X * 32 + 32 &&
                    p.Y * 16 > Position.Y && p.Y * 16 < Position.Y + playerTexture.Height)
                {
                    Position.X = p.X * 32 + 32;
                }
            }

            // Walking left always faces left, even when MoveLeft is called by Shoot as a push.
            playerFlip = true;
            playerTexture.Play(playerFlip);
        }

        public void MoveRight(float value)
        {
            Mouse.SetPosition((int)(Common.MouseState.X + value), Common.MouseState.Y);
            Position.X += value;

            foreach (Point p in Common.Bricks)
            {
                // Mirrors MoveLeft. A step that ends within 32 px left of a brick's left edge
                // snaps the player one cell to its left. For a brick at p.X = 5 (x 160 to 192), X
                // = 140 is moved to 128.
                if (Position.X > p.X * 32 - 32 && Position.X < p.X * 32 &&
                    p.Y * 16 > Position.Y && p.Y * 16 < Position.Y + playerTexture.Height)
                {
                    Position.X = p.X * 32 - 32;
                }
            }

            playerFlip = false;
            playerTexture.Play(playerFlip);
        }

        public void Shoot(Vector2 pos, Vector2 velocity, bool attackToEnemy = false)
        {
            // Writes into a ring buffer. With a length of 50, writing slot 49 raises the index to
            // 50, which wraps to 0.
            Common.BloodList[Common.BloodIndex] = new BloodObject(Common.BloodTexture, pos, 0);
            if (Common.BloodIndex < Common.BloodList.Length)
                Common.BloodIndex++;
            if (Common.BloodIndex == Common.BloodList.Length)
                Common.BloodIndex = 0;

            /* Звук боли. */
            if (attackToEnemy)
            {
                Common.EnemyObject.Properties.RemoveHealth(1);

                // Health is compared as a percentage of MaxHealth. With MaxHealth 200 and Health
                // 40, 40 / 2 = 20, which is at most 25, so pain25 plays. The random number is
                // appended to pick a death sound.
                if (Common.EnemyObject.Properties.Health <= 0)
                {
                    int rndValue = Helper.RANDOM.Next(1, 3);

                    Common.SoundManager.Play(@"xaero\death" + rndValue);
                }
                else if (Common.EnemyObject.Properties.Health / (Common.EnemyObject.Properties.MaxHealth / 100) <= 25)
                {
                    Common.SoundManager.Play(@"xaero\pain25_1");
                }
                else if (Common.EnemyObject.Properties.Health / (Common.EnemyObject.Properties.MaxHealth / 100) <= 50)
                {
                    Common.SoundManager.Play(@"xaero\pain50_1");
                }
                else if (Common.EnemyObject.Properties.Health / (Common.EnemyObject.Properties.MaxHealth / 100) <= 75)
                {
                    Common.SoundManager.Play(@"xaero\pain75_1");
                }
                else if (Common.EnemyObject.Properties.Health / (Common.EnemyObject.Properties.MaxHealth / 100) <= 100)
                {
                    Common.SoundManager.Play(@"xaero\pain100_1");
                }
                
                /* Отдаление игрока во время отдаления от снаряда. */
                Vector2 newPos = pushObject(Common.PlayerObject.CenterPosition, velocity) / 20;

                // The push is the pushObject result over 20. With player centre X = 300 and
                // velocity X = -8 that is -292 / 20 = -14.6 px. It grows by half when the player
                // sprite touches the enemy.
                if (Helper.CheckCollisionByCircle(playerTexture.Bounds, Common.EnemyObject.Bounds))
                    newPos *= 1.5f;

                Common.EnemyObject.Position += newPos;
                Hits++;
                return;
            }
            // From here the player is the one hit. The Quad sound depends on the enemy's ability,
            // not on this player's.
            Common.PlayerObject.Properties.RemoveHealth(1);

            if (Common.EnemyObject.Properties.HasAbility(ItemObject.ItemType.Quad))
                Common.SoundManager.Play("DAMAGE3");

            if (Common.PlayerObject.Properties.Health <= 0)
            {
                int rndValue = Helper.RANDOM.Next(1, 3);

                Common.SoundManager.Play(@"sarge\death" + rndValue);
            }
            else if (Common.PlayerObject.Properties.Health / (Common.PlayerObject.Properties.MaxHealth / 100) <= 25)
            {
                Common.SoundManager.Play(@"sarge\pain25_1");
            }
            else if (Common.PlayerObject.Properties.Health / (Common.PlayerObject.Properties.MaxHealth / 100) <= 50)
            {
                Common.SoundManager.Play(@"sarge\pain50_1");
            }
            else if (Common.PlayerObject.Properties.Health / (Common.PlayerObject.Properties.MaxHealth / 100) <= 75)
            {
                Common.SoundManager.Play(@"sarge\pain75_1");
            }
            else if (Common.PlayerObject.Properties.Health / (Common.PlayerObject.Properties.MaxHealth / 100) <= 100)
            {
                Common.SoundManager.Play(@"sarge\pain100_1");
            }
            /* Отдаление игрока во время отдаления от снаряда. */
            float pushStep = pushObject(Common.EnemyObject.CenterPosition, velocity).X / 100;
            // Only X is used, over 100. -292 / 100 gives MoveLeft(2.92), so bricks still block the
            // push. A zero step goes to MoveLeft(0), which only turns the sprite left.
            if (pushStep > 0)
                MoveRight(pushStep);
            else
                MoveLeft(-pushStep);
        }

        /// <summary>
        /// For each axis the result is the gap between the absolute values of the two inputs,
        /// signed like the second input. With position.X = 300 and velocity.X = -8, this gives
        /// -(300 - 8) = -292.
        /// </summary>
        Vector2 pushObject(Vector2 position, Vector2 velocity)
        {
            // A zero velocity component gives a sign of 0, so nothing is pushed along that axis.
            int rateX = Math.Sign(velocity.X);
            int rateY = Math.Sign(velocity.Y);

            float posX = (Math.Abs(Math.Abs(position.X) - Math.Abs(velocity.X))) * rateX;
            float posY = (Math.Abs(Math.Abs(position.Y) - Math.Abs(velocity.Y))) * rateY;

            return new Vector2(posX, posY);
        }
    }
}
