/*
 * Starts the game for one frame and checks the loaded default level. It checks border and inner
 * tiles, a collected cell, six enemy slots with slot 2 empty, and each enemy's id and distance
 * from its start. It also checks the player at the start point with three lives.
 */
using Microsoft.Xna.Framework;
using Xunit;

namespace EvsaVex.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstFrameStandsOnTheDefaultLevel()
        {
            using (Game1 game = Run.Start())
            {
                GameEngineClass engine = game.GameEngine;
                Assert.Equal(1, engine._Tiles[0, 0]._Type);
                Assert.Equal(1, engine._Tiles[19, 14]._Type);
                Assert.Equal(1, engine._Tiles[5, 5]._Type);
                Assert.Equal(0, engine._Tiles[3, 3]._Type);
                Assert.True(engine._Tiles[8, 11]._Collected);
                Assert.False(engine._Tiles[5, 5]._Collected);
                Assert.Equal(6, engine.EnemyPointer);
                Assert.Null(engine.Enemys[2]);
                // Slot 2 has no enemy, so its entry is a placeholder and the loop skips it.
                byte[] ids = { 1, 2, 0, 3, 4, 5 };
                for (int i = 0; i < 6; i++)
                {
                    if (i == 2)
                        continue;
                    Assert.Equal(ids[i], engine.Enemys[i]._Id);
                    // One frame's move at most from the start point.
                    Assert.InRange(Vector2.Distance(engine.Enemys[i]._Pos, engine.Level_Editor_Enemys_StartLoc[i]), 0.1f, 6f);
                }
                // The player starts on the level's start point, copied there by Reset.
                Assert.Equal(new Vector2(384, 480), engine.StartLoc);
                Assert.Equal(engine.StartLoc, engine.PlayerOne._Pos);
                Assert.Equal(3, engine.PlayerOne.Lives);
            }
        }
    }
}
