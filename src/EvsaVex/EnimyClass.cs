/*
 * Moves one enemy each frame, bounces it off solid tiles, steers it according to its id, and
 * resolves contact with the player. Update first counts down any freeze. It then tests for a
 * player hit, which either consumes the shield or costs a life and resets every enemy and the
 * player. Next it counts the tiles the enemy already overlaps, and the tiles that a
 * horizontal-only step and a vertical-only step would overlap. Any probe that adds contacts makes
 * the id-specific branch flip or replace the velocity. Position changes only while the enemy is
 * not frozen, scaled by the player's speed flags. Draw mirrors the sprite by horizontal direction
 * and tints it blue while frozen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using BelreRo;

namespace EvsaVex
{
    public class EnimyClass
    {
        /// <summary>
        /// Top-left corner in level pixels. The hit box is offset from it, and Draw adds DrawOffset
        /// to it.
        /// </summary>
        public Vector2 _Pos;
        /// <summary>
        /// Velocity in pixels per Update call. The constructor and Reset give it length 4 in a
        /// random direction, and the steering branches later replace it with fixed values.
        /// </summary>
        Vector2 _Vel;
        GameEngineClass Parent;
        /// <summary>
        /// Hit box relative to _Pos, chosen per id in the constructor.
        /// </summary>
        Rectangle _ColArea;
        public AnimatedTexture2D Sprite;
        public byte _Id;
        /// <summary>
        /// Milliseconds since the last re-aim; only ids 3 and 5 read it. Reset sets it back to
        /// zero.
        /// </summary>
        float timer;
        /// <summary>
        /// Milliseconds left in a freeze. It starts at 0, so the first Update enables movement.
        /// </summary>
        float TimeToMove;
        bool canmove = true;
        /// <summary>
        /// Shared by every enemy, so each construction or Reset draws the next value from one
        /// sequence.
        /// </summary>
        static Random Rd = new Random();
        public EnimyClass(GameEngineClass theparent, int id, ContentManager Content)
        {
            Parent = theparent;
            // The angle is uniform over [0, 2π). Rotating (0, 4) by it keeps the speed at 4; for
            // example, an angle of π/2 gives (-4, 0).
            float angle = (float)Rd.NextDouble() * 2 * MathHelper.Pi;
            _Vel = Vector2.Transform(new Vector2(0, 4), Matrix.CreateRotationZ(angle));
            _Id = (byte)id;
            // The texture path is imgs\enemys\en followed by the id. The second argument is 2 for
            // ids 2 and 3, 4 for ids 4 and 5, and 3 for any other id.
            if (id == 3 || id == 2)
            {
                Sprite = new AnimatedTexture2D(Content.Load<Texture2D>("imgs\\enemys\\en" + id), 2, 200);
            }
            else if (id == 5)
            {
                Sprite = new AnimatedTexture2D(Content.Load<Texture2D>("imgs\\enemys\\en" + id), 4, 200);
            }
            else if (id == 4)
            {
                Sprite = new AnimatedTexture2D(Content.Load<Texture2D>("imgs\\enemys\\en" + id), 4, 200);
            }
            else
            {
                Sprite = new AnimatedTexture2D(Content.Load<Texture2D>("imgs\\enemys\\en" + id), 3, 200);
            }
            timer = 0f;
            // This default box sits at offset (0, 0) with the sprite's frame width and height. Ids
            // outside 1 to 5 keep it, while ids 1 to 5 replace the whole rectangle below.
            _ColArea.Width = Sprite.FrameWidth;
            _ColArea.Height = Sprite.Height;
            if (id == 1)
            {
                _ColArea = new Rectangle(4, 4, 23, 23);
            }
            else if (id == 2)
            {
                _ColArea = new Rectangle(4, 4, 25, 41);
            }
            else if (id == 3)
            {
                // For example, id 3's box starts 2 pixels right of and 12 pixels below _Pos and
                // spans 46 by 38 pixels.
                _ColArea = new Rectangle(2, 12, 46, 38);
            }
            else if (id == 4)
            {
                _ColArea = new Rectangle(18, 18, 26, 44);
            }
            else if (id == 5)
            {
                _ColArea = new Rectangle(15, 12, 33, 37);
            }
        }
        /// <summary>
        /// Does the same two assignments as a shield hit in Update. The enemy stops moving and
        /// ignores the player for 5000 ms, and Draw tints it blue.
        /// </summary>
        public void Frezze()
        {
            canmove = false;
            TimeToMove = 5000;
        }
        /// <summary>
        /// Puts the enemy at pos with a fresh random direction and a zeroed re-aim timer. A freeze
        /// already in progress keeps running. pos is passed by ref but only read.
        /// </summary>
        public void Reset(ref Vector2 pos)
        {
            timer = 0;
            _Pos = pos;
            float angle = (float)Rd.NextDouble() * 2 * MathHelper.Pi;
            _Vel = Vector2.Transform(new Vector2(0, 4), Matrix.CreateRotationZ(angle));
        }
        /// <summary>
        /// Movement is counted in pixels per call and is not scaled by elapsed time; only the
        /// freeze and re-aim timers use elapsed milliseconds.
        /// </summary>
        public void Update(ref GameTime time)
        {
            // The countdown and the re-enable happen on separate calls. A freeze with 10 ms left
            // and a 16 ms frame reaches -6 on this call and allows movement only on the next one.
            if (TimeToMove > 0)
            {
                TimeToMove = TimeToMove - (float)time.ElapsedGameTime.TotalMilliseconds;
            }
            else
            {
                canmove = true;
            }
            int Block_Start_Side, Block_Start_Top, Block_End_Side, Block_End_Top;

            int Current_Coll = 0;
            Block_Start_Side = Convert.ToInt32((_Pos.X) / Parent._TileWidth) - 1;
            Block_Start_Top = Convert.ToInt32((_Pos.Y) / Parent._TileHeight) - 1;

            Block_End_Side = Block_Start_Side + 3;
            Block_End_Top = Block_Start_Top + 3;
            if (Block_End_Side > Parent._Max_Tile_Hoz)
            {
                Block_End_Side = Parent._Max_Tile_Hoz - 1;
            }
            if (Block_Start_Side < 0)
            {
                Block_Start_Side = 0;
            }
            if (Block_End_Top > Parent._Max_Tile_Ver)
            {
                Block_End_Top = Parent._Max_Tile_Ver - 1;
            }
            if (Block_Start_Top < 0)
            {
                Block_Start_Top = 0;
            }
            int SideColl = 0, TopColl = 0;
            // Contact is tested only while the enemy moves, so a frozen enemy cannot hurt the
            // player.
            if (canmove)
            {
                Rectangle Bounds = new Rectangle(_ColArea.X + Convert.ToInt32(_Pos.X),
                                               _ColArea.Y + Convert.ToInt32(_Pos.Y),
                                               _ColArea.Width,
                                               _ColArea.Height);
                // The player's box is Col_Rectangle_Ennemy shifted by the player's _Pos, the same
                // scheme this enemy uses with _ColArea.
                if (Bounds.Intersects(new Rectangle((int)Parent.PlayerOne._Pos.X + Parent.PlayerOne.Col_Rectangle_Ennemy.Left, (int)Parent.PlayerOne._Pos.Y + Parent.PlayerOne.Col_Rectangle_Ennemy.Top, Parent.PlayerOne.Col_Rectangle_Ennemy.Width, Parent.PlayerOne.Col_Rectangle_Ennemy.Height)))
                {
                    // A shield absorbs the hit: the shield and LengthOfBonus are cleared, and only
                    // this enemy is frozen.
                    if (Parent.PlayerOne.HaveShield)
                    {
                        Parent.PlayerOne.HaveShield = false;
                        Parent.PlayerOne.LengthOfBonus = 0;
                        canmove = false;
                        TimeToMove = 5000;
                    }
                    else
                    {
                        // Contact while ImuuneTimer is above zero has no effect. Otherwise every
                        // enemy returns to its editor start location, a flash is queued at each
                        // location, and the player loses a life.
                        if (Parent.PlayerOne.ImuuneTimer <= 0f)
                        {
                            for (int i = 0; i < Parent.EnemyPointer; i++)
                            {
                                if (Parent.Enemys[i] != null)
                                {
                                    Parent.Enemys[i].Reset(ref Parent.Level_Editor_Enemys_StartLoc[i]);
                                }
                            }
                            // The last argument grows by 50 per slot, giving 0, 50 and 100 for the
                            // first three enemies.
                            for (int i = 0; i < Parent.EnemyPointer; i++)
                            {
                                if (Parent.Enemys[i] != null)
                                {
                                    Parent.BubbleAnimation.Add(new GameEngineClass.BubbleAniamtionStrut(Parent.Parent.Content.Load<Texture2D>("imgs\\gui\\flashani"), Parent.Level_Editor_Enemys_StartLoc[i] + Parent.DrawOffset, i * 50));
                                }
                            }
                            Parent.PlayerOne.ImuuneTimer = 1000f;
                            // Lives is read before Reset and written back one lower, so the player
                            // ends with one fewer life whatever Reset assigns. Starting from 0,
                            // the byte cast gives 255.
                            byte templives = Parent.PlayerOne.Lives;
                            Parent.PlayerOne.Reset();
                            Parent.PlayerOne.Lives = (byte)(templives - 1);
                            // Set again after Reset so the 1000 ms immunity holds regardless of
                            // what Reset does to it.
                            Parent.PlayerOne.ImuuneTimer = 1000f;
                            // The UFO is also sent back to (-300, 50), moving right at 5.
                            Parent.Ufo_Pos = new Vector2(-300, 50);
                            Parent.Ufo_Vel = new Vector2(5, 0);
                        }
                    }
                }
            }
            // Current_Coll counts tiles the enemy already overlaps. The side and top probes below are
            // compared against it, so only new contacts cause a bounce, which keeps the enemy from
            // flipping back and forth inside a block.
            for (int i = 0; i < Parent._Max_Tile_Hoz; i++)
            {
                for (int i2 = 0; i2 < Parent._Max_Tile_Ver; i2++)
                {
                    // A tile blocks only when its type is nonzero and it has not been collected.
                    if (Parent._Tiles[i, i2]._Type != 0 && !Parent._Tiles[i, i2]._Collected)
                    {
                        Rectangle Bounds = new Rectangle(_ColArea.X + Convert.ToInt32(_Pos.X),
                                              _ColArea.Y + Convert.ToInt32(_Pos.Y),
                                              _ColArea.Width,
                                              _ColArea.Height);

                        // Tiles and the hit box share level-pixel space, since neither adds
                        // DrawOffset. With 32-pixel tiles, column 3, row 2 covers x 96 to 127 and
                        // y 64 to 95.
                        Rectangle TBounds = new Rectangle(i * Parent._TileWidth,
                                                          i2 * Parent._TileHeight,
                                                          Parent._TileWidth,
                                                          Parent._TileHeight);

                        if (Bounds.Intersects(TBounds))
                        {
                            Current_Coll++;
                        }
                    }
                    else if (Parent._Tiles[i, i2]._Type > 0)
                    {
                        Parent._Tiles[i, i2]._Collected = true;
                    }
                }
            }
            if (Parent.PlayerOne.SpeedUpEnemys)
            {
                // The probes use the boosted velocity that the move step will apply, and the
                // division after them restores it.
                _Vel = _Vel * 1.5f;
            }
            // Each tile is probed twice, once with the box moved by _Vel.X alone and once by
            // _Vel.Y alone, so a bounce can flip one axis and keep the other. For example, an
            // enemy touching 1 tile whose downward step would reach 2 tiles gets TopColl 2 >
            // Current_Coll 1, which flips Y.
            for (int i = 0; i < Parent._Max_Tile_Hoz; i++)
            {
                for (int i2 = 0; i2 < Parent._Max_Tile_Ver; i2++)
                {

                    if (Parent._Tiles[i, i2]._Type != 0 && !Parent._Tiles[i, i2]._Collected)
                    {
                        Rectangle Bounds = new Rectangle(_ColArea.X + Convert.ToInt32(_Pos.X + _Vel.X),
                                       _ColArea.Y + Convert.ToInt32(_Pos.Y),
                                       _ColArea.Width,
                                       _ColArea.Height);
                        Rectangle TBounds = new Rectangle(i * Parent._TileWidth,
                                                     i2 * Parent._TileHeight,
                                                     Parent._TileWidth,
                                                     Parent._TileHeight);
                        if (Bounds.Intersects(TBounds))
                        {
                            SideColl++;
                        }

                        Bounds = new Rectangle(_ColArea.X + Convert.ToInt32(_Pos.X),
                                       _ColArea.Y + Convert.ToInt32(_Pos.Y + _Vel.Y),
                                       _ColArea.Width,
                                       _ColArea.Height);

                        TBounds = new Rectangle(i * Parent._TileWidth,
                                             i2 * Parent._TileHeight,
                                             Parent._TileWidth,
                                             Parent._TileHeight);
                        if (Bounds.Intersects(TBounds))
                        {
                            TopColl++;
                        }
                    }
                }
            }
            if (Parent.PlayerOne.SpeedUpEnemys)
            {
                _Vel = _Vel / 1.5f;
            }
            // Steering runs even while the enemy is frozen; only the move step below is gated. Id
            // 1 simply reflects each axis whose probe gains a contact.
            if (_Id == 1)
            {
                if (SideColl > Current_Coll)
                {
                    _Vel.X *= -1;
                }
                if (TopColl > Current_Coll)
                {
                    _Vel.Y *= -1;
                }
            }
            else if (_Id == 2)
            {
                if (SideColl > Current_Coll)
                {
                    _Vel.X *= -1;
                }
                // On vertical contact, id 2 alternates. While rising, it switches to falling at 3
                // and drifts 2 toward the player's side; otherwise it jumps straight up at -5.
                // Landing on a floor gives (0, -5), and then hitting a ceiling with the player to
                // the right gives (2, 3).
                if (TopColl > Current_Coll)
                {
                    if (Parent.PlayerOne._Pos.X < _Pos.X)
                    {
                        if (_Vel.Y < 0)
                        {
                            _Vel.Y = 3;
                            _Vel.X = -2;
                        }
                        else
                        {
                            _Vel.Y = -5;
                            _Vel.X = 0;
                        }
                    }
                    else
                    {
                        if (_Vel.Y < 0)
                        {
                            _Vel.Y = 3;
                            _Vel.X = 2;
                        }
                        else
                        {
                            _Vel.Y = -5;
                            _Vel.X = 0;
                        }
                    }
                }
            }
            else if (_Id == 4)
            {
                // Id 4 turns on horizontal contact instead of vertical. Moving left, it turns
                // right at 3 with a Y of -2 or 2 toward the player's height. Moving right or
                // standing still, it goes left at 5 with a Y of 0.
                if (SideColl > Current_Coll)
                {
                    if (Parent.PlayerOne._Pos.Y < _Pos.Y)
                    {
                        if (_Vel.X < 0)
                        {
                            _Vel.Y = -2;
                            _Vel.X = 3;
                        }
                        else
                        {
                            _Vel.Y = 0;
                            _Vel.X = -5;
                        }
                    }
                    else
                    {
                        if (_Vel.X < 0)
                        {
                            _Vel.Y = 2;
                            _Vel.X = 3;
                        }
                        else
                        {
                            _Vel.Y = 0;
                            _Vel.X = -5;
                        }
                    }
                }
                if (TopColl > Current_Coll)
                {
                    _Vel.Y *= -1;
                }
            }
            else if (_Id == 3)
            {
                if (SideColl > Current_Coll)
                {
                    _Vel.X *= -1;
                }
                if (TopColl > Current_Coll)
                {
                    _Vel.Y *= -1;
                }
                // Id 3 bounces like id 1. Once more than 1500 ms have built up, it aims from its
                // _Pos toward the player's _Pos at speed 5. The timer restarts at 0, so any
                // overshoot is dropped.
                timer += (float)time.ElapsedGameTime.TotalMilliseconds;
                if (timer > 1500)
                {
                    timer = 0;
                    Vector2 toset = new Vector2((Parent.PlayerOne._Pos.X) - (_Pos.X), (Parent.PlayerOne._Pos.Y) - (_Pos.Y));
                    toset = Vector2.Normalize(toset);
                    toset *= 5;
                    _Vel = toset;
                }
            }
            else if (_Id == 5)
            {
                // Id 5 re-aims at speed 2 each time more than 200 ms have built up. The aim is set
                // before the bounce checks, so a contact on the same frame still reflects the new
                // direction.
                timer += (float)time.ElapsedGameTime.TotalMilliseconds;
                if (timer > 200)
                {
                    timer = 0;
                    Vector2 toset = new Vector2((Parent.PlayerOne._Pos.X) - (_Pos.X), (Parent.PlayerOne._Pos.Y) - (_Pos.Y));
                    toset = Vector2.Normalize(toset);
                    toset *= 2;
                    _Vel = toset;
                }
                if (SideColl > Current_Coll)
                {
                    _Vel.X *= -1;
                }
                if (TopColl > Current_Coll)
                {
                    _Vel.Y *= -1;
                }
            }
            // Ids outside 1 to 5 skip every steering branch, so tiles never deflect them. Speed-up
            // wins when both flags are set: a velocity of (0, 4) moves 6 pixels when sped up, 2
            // when slowed, and 4 otherwise.
            if (canmove)
            {
                if (Parent.PlayerOne.SpeedUpEnemys)
                {
                    _Pos += _Vel * 1.5f;
                }
                else if (Parent.PlayerOne.SlowDownEnemys)
                {
                    _Pos += _Vel / 2;
                }
                else
                {
                    _Pos += _Vel;
                }
            }
            if (Parent.PlayerOne.HaveSrankEnemys && !Parent.PlayerOne.ShringEnemys)
            {
                // Runs once: the engine clears the flag after every enemy has moved. The shift
                // moves by half the sprite size, corrected by 0.7 of the velocity.
                _Pos -= new Vector2(Sprite.Width / 2f, Sprite.Height / 2f) - _Vel * 0.7f;
            }
        }

        /// <summary>
        /// Facing follows _Vel.X: a positive value mirrors the sprite, and zero or negative draws
        /// it unmirrored. A frozen enemy stops animating and is tinted blue. Both cases add
        /// DrawOffset, as the flash positions queued in Update do.
        /// </summary>
        public void Draw(ref SpriteBatch sb, GameTime time)
        {
            if (canmove)
            {
                Sprite.animate = true;
                if (_Vel.X > 0)
                {
                    Sprite.Draw(time, sb, _Pos + Parent.DrawOffset, Color.White, 1, Vector2.Zero, 0, SpriteEffects.FlipHorizontally);
                }
                else
                {
                    Sprite.Draw(time, sb, _Pos + Parent.DrawOffset, Color.White, 1, Vector2.Zero, 0, SpriteEffects.None);
                }
            }
            else
            {
                Sprite.animate = false;
                if (_Vel.X > 0)
                {
                    Sprite.Draw(time, sb, _Pos + Parent.DrawOffset, Color.Blue, 1, Vector2.Zero, 0, SpriteEffects.FlipHorizontally);
                }
                else
                {
                    Sprite.Draw(time, sb, _Pos + Parent.DrawOffset, Color.Blue, 1, Vector2.Zero, 0, SpriteEffects.None);
                }
            }
        }
    }
}
