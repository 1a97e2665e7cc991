/*
 * Captures the engine's current level as a plain struct that can be XML-serialized. Tile collected
 * flags and tile types are flattened into two parallel arrays. Each enemy slot below EnemyPointer
 * records its start location and id. An empty slot is stored with start location (-1, -1), which
 * is the marker LevelData.LoadLevel checks to leave that slot null.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace EvsaVex
{
    public struct Datuma
    {
        public Boolean[] CollectedTiles;
        public Byte[] IdTiles;
        public Vector2 StartLoc;
        public Vector2[] EnemyStartLoc;
        public Byte[] Enemys;
        public Byte NumberOfEnemys;
        public Datuma(GameEngineClass parent)
        {
            CollectedTiles = new Boolean[parent._Max_Tile_Hoz * parent._Max_Tile_Ver];
            IdTiles = new Byte[parent._Max_Tile_Hoz * parent._Max_Tile_Ver];
            // Point equals i * _Max_Tile_Ver + i2, so the order is column by column. With 20 rows,
            // the tile at column 1, row 2 lands at index 22.
            int Point = 0;
            for (int i = 0; i < parent._Max_Tile_Hoz; i++)
            {
                for (int i2 = 0; i2 < parent._Max_Tile_Ver; i2++)
                {
                    CollectedTiles[Point] = parent._Tiles[i, i2]._Collected;
                    IdTiles[Point] = parent._Tiles[i, i2]._Type;
                    Point++;
                }
            }
            EnemyStartLoc = new Vector2[parent.EnemyPointer];
            Enemys = new Byte[parent.EnemyPointer];
            for (int i = 0; i < parent.EnemyPointer; i++)
            {
                if (parent.Enemys[i] != null)
                {
                    EnemyStartLoc[i] = parent.Level_Editor_Enemys_StartLoc[i];
                    Enemys[i] = parent.Enemys[i]._Id;
                }
                else
                {
                    // The Enemys entry for an empty slot keeps its default of 0.
                    EnemyStartLoc[i] = new Vector2(-1, -1);
                }
            }
            StartLoc = parent.StartLoc;
            NumberOfEnemys = parent.EnemyPointer;
        }
    }
}
