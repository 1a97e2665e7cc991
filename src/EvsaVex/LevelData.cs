/*
 * Loads and saves level layouts as XML-serialized Datuma snapshots. LoadLevel reads a file under
 * the content root directory. It copies the flattened tile arrays back into the engine grid in the
 * same column-by-column order Datuma writes, then rebuilds each enemy slot. SaveLevel opens a
 * "Levels" storage container on the given device, snapshots the engine into a new Datuma, and
 * serializes it to the named file. Both methods catch and discard every exception, so callers get
 * no failure signal.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace EvsaVex
{
    public class LevelData
    {
        public float PercentCompleate;
        public Datuma Level;
        public GameEngineClass Parent;
        public String Default_File_Loc = "";
        /// <summary>
        /// BlackLevelLoc is only stored in Default_File_Loc.
        /// </summary>
        public LevelData(GameEngineClass TheParent, String BlackLevelLoc)
        {
            Parent = TheParent;
            Default_File_Loc = BlackLevelLoc;
        }
        public void LoadLevel(String file, StorageDevice device)
        {
            StorageContainer container = null;

            try
            {
                // A null name skips loading and leaves the engine unchanged.
                if (file != null)
                {
                    // Convert the filename to a full path, and open the file
                    string completePath = Path.Combine(Parent.Parent.Content.RootDirectory, file);
                    using (Stream stream = File.OpenRead(completePath))
                    {
                        // Read the data from the file
                        XmlSerializer serializer = new XmlSerializer(typeof(Datuma));
                        Level = new Datuma();
                        Level = (Datuma)serializer.Deserialize(stream);
                        int Point = 0;
                        // The loop bounds come from the engine, so the file's arrays must hold at
                        // least _Max_Tile_Hoz * _Max_Tile_Ver entries.
                        for (int i = 0; i < Parent._Max_Tile_Hoz; i++)
                        {
                            for (int i2 = 0; i2 < Parent._Max_Tile_Ver; i2++)
                            {
                                Parent._Tiles[i, i2]._Collected = Level.CollectedTiles[Point];
                                Parent._Tiles[i, i2]._Type = Level.IdTiles[Point];
                                Point++;
                            }
                        }
                        Parent.EnemyPointer = Level.NumberOfEnemys;
                        for (int i = 0; i < Parent.EnemyPointer; i++)
                        {
                            // (-1, -1) is the marker Datuma writes for an empty slot; such slots
                            // become null. A stored id of 0 is loaded as id 3.
                            if (Level.EnemyStartLoc[i] != new Vector2(-1, -1))
                            {
                                if (Level.Enemys[i] == 0)
                                    Level.Enemys[i] = 3;
                                Parent.Enemys[i] = new EnimyClass(Parent, Level.Enemys[i], Parent.Parent.Content);
                                Parent.Level_Editor_Enemys_StartLoc[i] = Level.EnemyStartLoc[i];
                            }
                            else
                            {
                                Parent.Enemys[i] = null;
                            }
                        }
                        Parent.StartLoc = Level.StartLoc;
                    }
                }
            }
            catch { }
            finally
            {
                try { container.Dispose(); }
                catch { }
            }
        }
        public void SaveLevel(String file, StorageDevice device)
        {
            StorageContainer container = null;

            try
            {
                // Open a storage container
                IAsyncResult result = device.BeginOpenContainer("Levels", null, null);

                // Wait for the WaitHandle to become signaled
                result.AsyncWaitHandle.WaitOne();

                container = device.EndOpenContainer(result);

                // FileMode.Create replaces any existing file with the same name.
                Stream stream = container.OpenFile(file, FileMode.Create);
                try
                {
                    Level = new Datuma(Parent);

                    XmlSerializer serializer = new XmlSerializer(typeof(Datuma));

                    serializer.Serialize(stream, Level);
                }
                finally
                {
                    // Closed in finally so the stream is released even when serialization throws.
                    stream.Close();
                }
            }
            catch { }
            finally
            {
                try { container.Dispose(); }
                catch { }
            }
        }
    }
}
