/*
 * Saves and loads levels through LevelData, using a random folder under the temp path as the
 * storage root. Dispose deletes that folder. Each test checks what loading restores, or leaves
 * alone, on the game's board.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace EvsaVex.Tests
{
    public class LevelTests : IDisposable
    {
        Game1 game = Run.Start();
        /// <summary>
        /// A new random folder for each test instance keeps saved files from leaking between tests.
        /// </summary>
        string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            game.Dispose();
            Directory.Delete(root, true);
        }

        [Fact]
        public void SavedLayoutComesBackWhole()
        {
            GameEngineClass engine = game.GameEngine;
            engine._Tiles[3, 4]._Type = 2;
            // A cloned copy of the tiles keeps the expected layout while the live grid is wiped.
            GameEngineClass.TileStrut[,] tiles = (GameEngineClass.TileStrut[,])engine._Tiles.Clone();
            engine.Level_Data.SaveLevel("Mine.xml", new StorageDevice(root));
            // The test expects the file inside a Levels container under the root.
            string saved = Path.Combine(root, "Levels", "Mine.xml");
            Assert.True(File.Exists(saved));

            engine._Tiles = new GameEngineClass.TileStrut[engine._Max_Tile_Hoz, engine._Max_Tile_Ver];
            engine.Enemys = new EnimyClass[byte.MaxValue];
            // A non-null value in slot 2 checks that loading writes empty slots back to null.
            engine.Enemys[2] = engine.Enemys[0];
            engine.Level_Editor_Enemys_StartLoc = new Vector2[byte.MaxValue];
            engine.EnemyPointer = 0;
            engine.StartLoc = Vector2.Zero;
            engine.Level_Data.LoadLevel(saved, null);

            Assert.Equal(tiles, engine._Tiles);
            // The reload restores six slots, enemy 5's id and start point, and the player's start.
            Assert.Equal(6, engine.EnemyPointer);
            Assert.Null(engine.Enemys[2]);
            Assert.Equal(5, engine.Enemys[5]._Id);
            Assert.Equal(new Vector2(360, 240), engine.Level_Editor_Enemys_StartLoc[5]);
            Assert.Equal(new Vector2(384, 480), engine.StartLoc);
        }

        [Fact]
        public void LoadTurnsId0Into3AndSwallowsMissingOrBadFiles()
        {
            GameEngineClass engine = game.GameEngine;
            engine.Level_Data.SaveLevel("Mine.xml", new StorageDevice(root));
            Datuma level = engine.Level_Data.Level;
            // The level's Datuma object is serialised with its first enemy id set to 0.
            level.Enemys[0] = 0;
            string zero = Path.Combine(root, "Zero.xml");
            using (Stream stream = File.Create(zero))
                new XmlSerializer(typeof(Datuma)).Serialize(stream, level);
            // This is a truncated document, so deserialising it fails partway.
            File.WriteAllText(Path.Combine(root, "Bad.xml"), "<Datuma><IdTiles>");

            engine._Tiles[1, 1]._Type = 7;
            engine.Level_Data.LoadLevel(Path.Combine(root, "Missing.xml"), null);
            engine.Level_Data.LoadLevel(Path.Combine(root, "Bad.xml"), null);
            // A missing file or a bad file leaves the board as it was: the marker tile keeps 7 and
            // enemy 0 keeps id 1.
            Assert.Equal(7, engine._Tiles[1, 1]._Type);
            Assert.Equal(1, engine.Enemys[0]._Id);

            engine.Level_Data.LoadLevel(zero, null);
            // Id 0 is loaded as 3, and the whole tile grid is replaced, which clears the marker.
            Assert.Equal(3, engine.Enemys[0]._Id);
            Assert.Equal(0, engine._Tiles[1, 1]._Type);
        }
    }
}
