/*
 * Checks enemy movement, block bounces, aiming, player contact, freezing, facing, the player's
 * speed flags and the animation modes. Each test gets a freshly started game whose board is
 * cleared down to one block. The Enemy helper builds an enemy at a point with a chosen velocity,
 * and Move runs one Update and returns how far it went.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BelreRo;
using Xunit;

namespace EvsaVex.Tests
{
    public class EnemyTests : IDisposable
    {
        Game1 game = Run.Start();
        GameEngineClass engine;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from its own game and
        /// this stripped board.
        /// </summary>
        public EnemyTests()
        {
            engine = game.GameEngine;
            // An empty board with one block at tile (5, 5), x 200..240, y 200..240, and the
            // player up and to the left, out of reach.
            engine._Tiles = new GameEngineClass.TileStrut[engine._Max_Tile_Hoz, engine._Max_Tile_Ver];
            engine._Tiles[5, 5]._Type = 1;
            engine.PlayerOne._Pos = new Vector2(60, 60);
        }

        public void Dispose()
        {
            game.Dispose();
        }

        EnimyClass Enemy(int id, float x, float y, float vx, float vy)
        {
            EnimyClass enemy = new EnimyClass(engine, id, game.Content);
            Vector2 pos = new Vector2(x, y);
            // Reset comes first, and the velocity is then forced through the private _Vel field,
            // so each case starts with a known heading.
            enemy.Reset(ref pos);
            Run.SetVel(enemy, new Vector2(vx, vy));
            return enemy;
        }

        static Vector2 Move(EnimyClass enemy, double elapsedMs = 16)
        {
            Vector2 before = enemy._Pos;
            // Total time is 0 and elapsed time defaults to 16 ms, one normal frame.
            GameTime time = Run.Time(0, elapsedMs);
            enemy.Update(ref time);
            return enemy._Pos - before;
        }

        [Fact]
        public void BouncesOnlyOnNewContactsWithUncollectedBlocks()
        {
            // Id 1's box (4, 4, 23, 23) right at the block's left side.
            Assert.Equal(new Vector2(-4, 0), Move(Enemy(1, 173, 205, 4, 0)));
            Assert.Equal(new Vector2(0, -4), Move(Enemy(1, 205, 173, 0, 4)));
            // Already inside the block: no new contact, no flip.
            Assert.Equal(new Vector2(4, 0), Move(Enemy(1, 190, 205, 4, 0)));
            // A collected tile no longer turns the enemy back, so the same approach keeps moving
            // +4.
            engine._Tiles[5, 5]._Collected = true;
            Assert.Equal(new Vector2(4, 0), Move(Enemy(1, 173, 205, 4, 0)));
        }

        [Fact]
        public void HoppersTurnTowardThePlayer()
        {
            // Id 2 (box 4, 4, 25, 41) landing on the block jumps up; hitting it from below drops
            // and drifts toward the player on the left.
            Assert.Equal(new Vector2(0, -5), Move(Enemy(2, 205, 155, 0, 3)));
            // The box top is 236 + 4 = 240, the block's bottom. It falls at 3 and moves 2 toward
            // the player at (60, 60).
            Assert.Equal(new Vector2(-2, 3), Move(Enemy(2, 205, 236, 0, -5)));
            // Id 4 (box 18, 18, 26, 44) the same on the other axis, drifting up to the player.
            Assert.Equal(new Vector2(-5, 0), Move(Enemy(4, 156, 190, 4, 0)));
            Assert.Equal(new Vector2(3, -2), Move(Enemy(4, 222, 190, -4, 0)));
        }

        [Fact]
        public void AimersReAimAtThePlayer()
        {
            EnimyClass three = Enemy(3, 400, 300, 0, 4);
            // A move is per update, not per millisecond: even 1000 ms elapsed moves only the set
            // 4.
            Assert.Equal(new Vector2(0, 4), Move(three, 1000));
            // At 1501 ms the test expects speed 5 along the line from (400, 304) to the player.
            Vector2 aim = Move(three, 501);
            Assert.Equal(5f, aim.Length(), 3);
            Assert.Equal(Vector2.Normalize(engine.PlayerOne._Pos - new Vector2(400, 304)).X, aim.X / 5, 3);
            EnimyClass five = Enemy(5, 400, 300, 0, 4);
            Assert.Equal(new Vector2(0, 4), Move(five, 150));
            // Id 5 re-aims after 201 ms at speed 2, up and to the left toward the player.
            Vector2 home = Move(five, 51);
            Assert.Equal(2f, home.Length(), 3);
            Assert.True(home.X < 0 && home.Y < 0);
        }

        [Fact]
        public void TouchingThePlayerCostsALifeOrTheShield()
        {
            PlayerClass player = engine.PlayerOne;
            player._Pos = engine.StartLoc;
            // Slot 5 comes from the default level, so this test runs against the loaded board.
            EnimyClass five = engine.Enemys[5];
            Vector2 onPlayer = player._Pos - new Vector2(10, 10);

            player.HaveShield = true;
            player.LengthOfBonus = 3000;
            five._Pos = onPlayer;
            Move(five);
            Assert.False(player.HaveShield);
            Assert.Equal(0, player.LengthOfBonus);
            Assert.Equal(3, player.Lives);
            // After the shield absorbs the hit, the enemy stands still through the next 4900 ms.
            Assert.Equal(Vector2.Zero, Move(five, 4900));

            five._Pos = onPlayer;
            Move(five, 200);
            Move(five);
            Assert.Equal(2, player.Lives);
            // A lost life sets 1000 ms of immunity and sends the player and the enemies back to
            // their start points. Enemy 5 only needs to be within 5, allowing one frame's move
            // from its start.
            Assert.Equal(1000f, player.ImuuneTimer);
            Assert.Equal(engine.StartLoc, player._Pos);
            Assert.Equal(engine.Level_Editor_Enemys_StartLoc[0], engine.Enemys[0]._Pos);
            Assert.Equal(engine.Level_Editor_Enemys_StartLoc[4], engine.Enemys[4]._Pos);
            Assert.True(Vector2.Distance(engine.Level_Editor_Enemys_StartLoc[5], five._Pos) < 5);
            // Five flashes are queued with these delays, and the object at Ufo_Pos starts off
            // screen to the left, moving right.
            Assert.Equal(new[] { 0f, 50f, 150f, 200f, 250f }, engine.BubbleAnimation.ConvertAll(b => b.Delay));
            Assert.Equal(new Vector2(-300, 50), engine.Ufo_Pos);
            Assert.Equal(new Vector2(5, 0), engine.Ufo_Vel);

            // Immune: another touch does nothing.
            five._Pos = onPlayer;
            Move(five);
            Assert.Equal(2, player.Lives);
            // The enemy is moved away so that it does not touch the player while the steps below
            // run.
            five._Pos = engine.Level_Editor_Enemys_StartLoc[5];

            // The flashes play out and leave; the immunity runs out through the player's update.
            Run.Step(engine, 11, 100);
            Assert.Empty(engine.BubbleAnimation);
            Assert.True(player.ImuuneTimer <= 0);
            player._Pos = engine.StartLoc;
            five._Pos = onPlayer;
            Move(five);
            Assert.Equal(1, player.Lives);
        }

        [Fact]
        public void FrozenEnemyStandsStillDrawnBlueAndNotAnimated()
        {
            EnimyClass enemy = Enemy(1, 100, 100, 4, 0);
            // A white two-frame strip makes any tint show directly in the drawn pixel.
            enemy.Sprite = new AnimatedTexture2D(Run.Strip(game, Color.White, Color.White), 2, 10);
            enemy.Frezze();
            // Frozen, the enemy stays put through 4000 ms and then 1000 ms more, and the next 16
            // ms move is the normal 4 again.
            Assert.Equal(Vector2.Zero, Move(enemy, 4000));
            Assert.Equal(Vector2.Zero, Move(enemy, 1000));
            Color[] drawn = Run.Render(game, sb => enemy.Draw(ref sb, Run.Time(0, 10)));
            // White tinted blue reads back as pure blue at pixel (100, 100), where the texel
            // lands.
            Assert.Equal(Color.Blue, drawn[100 * 200 + 100]);
            Assert.False(enemy.Sprite.animate);
            Assert.Equal(new Vector2(4, 0), Move(enemy));
        }

        [Fact]
        public void DrawnFacingItsDirection()
        {
            // Left half red, right half green: moving right flips it.
            Texture2D halves = Run.Strip(game, Color.Red, Color.Lime);
            EnimyClass right = Enemy(1, 100, 100, 4, 0);
            right.Sprite = new AnimatedTexture2D(halves, 1, 200);
            // The enemy moves right and pixel (100, 100) shows lime, the texture's right half, so
            // the sprite is drawn flipped.
            Assert.Equal(Color.Lime, Run.Render(game, sb => right.Draw(ref sb, Run.Time(0, 10)))[100 * 200 + 100]);
            EnimyClass left = Enemy(1, 100, 100, -4, 0);
            left.Sprite = new AnimatedTexture2D(halves, 1, 200);
            Assert.Equal(Color.Red, Run.Render(game, sb => left.Draw(ref sb, Run.Time(0, 10)))[100 * 200 + 100]);
        }

        [Fact]
        public void PlayerFlagsChangeHowFarEnemiesMove()
        {
            PlayerClass player = engine.PlayerOne;
            player.SpeedUpEnemys = true;
            // SpeedUp makes 4 into 6. With both flags set, 6 is kept, and SlowDown alone gives 2.
            Assert.Equal(new Vector2(6, 0), Move(Enemy(1, 400, 300, 4, 0)));
            player.SlowDownEnemys = true;
            Assert.Equal(new Vector2(6, 0), Move(Enemy(1, 400, 300, 4, 0)));
            player.SpeedUpEnemys = false;
            Assert.Equal(new Vector2(2, 0), Move(Enemy(1, 400, 300, 4, 0)));
            player.SlowDownEnemys = false;

            // The shrink-end shift reaches every enemy on the board in the same frame, once.
            engine.EnemyPointer = 2;
            engine.Enemys[0] = Enemy(1, 400, 300, 4, 0);
            engine.Enemys[1] = Enemy(1, 400, 400, 4, 0);
            Vector2 shift = new Vector2(engine.Enemys[0].Sprite.Width / 2f, engine.Enemys[0].Sprite.Height / 2f);
            player.HaveSrankEnemys = true;
            Run.Step(engine, 1, 16);
            // Both enemies end on the same x after one engine step, so each received the
            // shrink-end shift.
            Assert.Equal(404 - shift.X + 2.8f, engine.Enemys[0]._Pos.X, 3);
            Assert.Equal(404 - shift.X + 2.8f, engine.Enemys[1]._Pos.X, 3);
            Assert.Equal(400 - shift.Y, engine.Enemys[1]._Pos.Y, 3);
            Assert.False(player.HaveSrankEnemys);
            // The flag is now false, so the next move is the plain 4 and the shift does not
            // repeat.
            Assert.Equal(new Vector2(4, 0), Move(engine.Enemys[1]));
        }

        [Theory]
        [InlineData(ModifyerEffects.Repeat, "GBRG")]
        [InlineData(ModifyerEffects.Reverse, "GBGRG")]
        [InlineData(ModifyerEffects.None, "GBBB")]
        public void AnimationPlaysInItsMode(ModifyerEffects effect, string frames)
        {
            // The strip is red, lime and blue with 100 ms frames. Each Draw passes 100 ms, so the
            // frame advances before drawing and the first sample is lime.
            AnimatedTexture2D sprite = new AnimatedTexture2D(Run.Strip(game, Color.Red, Color.Lime, Color.Blue), 3, 100);
            sprite.Effect = effect;
            string seen = "";
            foreach (char _ in frames)
            {
                // The one-pixel-high frame drawn at (10, 10) lands in the single texel read at row
                // 10, column 10.
                Color c = Run.Render(game, sb => sprite.Draw(Run.Time(0, 100), sb, new Vector2(10, 10), Color.White, 1, Vector2.Zero, 0, SpriteEffects.None))[10 * 200 + 10];
                // In Reverse, frames go 1, 2, then step flips at 3 to 1, 0, then flips again at -1
                // to 1, which gives GBGRG.
                seen += c == Color.Red ? "R" : c == Color.Lime ? "G" : c == Color.Blue ? "B" : "?";
            }
            Assert.Equal(frames, seen);
        }
    }
}
