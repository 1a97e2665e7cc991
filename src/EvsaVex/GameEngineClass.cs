/*
 * Holds the board: a 20 x 15 tile grid, 255 enemy slots with their editor start points, the player
 * and a queue of hit flashes. The constructor reads DefaultLevel.xml through LevelData. It then
 * resets each enemy below EnemyPointer to its start point and resets the player, whose Reset
 * copies StartLoc. Update runs the player, then the enemies, then the flash timers. Draw paints
 * the uncollected tiles, the player, the enemies and the flashes that are due, all moved by
 * DrawOffset.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BelreRo;

namespace EvsaVex
{
    /// <summary>
    /// The 20 x 15 board: tiles, enemies, the player and the flashes queued when the player is
    /// hit. Loads its default level on creation.
    /// </summary>
    public class GameEngineClass
    {
        /// <summary>
        /// A _Type of 0 is an empty cell. Draw paints only a nonzero cell that is not _Collected.
        /// </summary>
        public struct TileStrut
        {
            public byte _Type;
            public bool _Collected;
        }
        /// <summary>
        /// A flash that waits Delay ms, plays its strip once at Pos, then leaves BubbleAnimation.
        /// </summary>
        public struct BubbleAniamtionStrut
        {
            public AnimatedTexture2D Sprite;
            public Vector2 Pos;
            public float Delay;
            public float Length;
            public BubbleAniamtionStrut(Texture2D texture, Vector2 pos, int delay)
            {
                // Square frames side by side, 50 ms each.
                int frames = texture.Width / texture.Height;
                // Effect None holds the last frame instead of looping while the flash waits to be
                // removed.
                Sprite = new AnimatedTexture2D(texture, frames, 50);
                Sprite.Effect = ModifyerEffects.None;
                Pos = pos;
                Delay = delay;
                // Length is the full play time. For example, a 200 x 40 texture gives 5 frames and
                // 250 ms.
                Length = frames * 50;
            }
        }
        public Game1 Parent;
        public int _Max_Tile_Hoz = 20;
        public int _Max_Tile_Ver = 15;
        public int _TileWidth = 40;
        public int _TileHeight = 40;
        public TileStrut[,] _Tiles;
        /// <summary>
        /// There are 255 slots, but only indices below EnemyPointer are visited, and null slots
        /// inside that range are skipped.
        /// </summary>
        public EnimyClass[] Enemys = new EnimyClass[byte.MaxValue];
        public Vector2[] Level_Editor_Enemys_StartLoc = new Vector2[byte.MaxValue];
        public byte EnemyPointer;
        public Vector2 StartLoc;
        /// <summary>
        /// DrawOffset is added to every tile and player position when drawing, never to stored
        /// positions.
        /// </summary>
        public Vector2 DrawOffset = Vector2.Zero;
        public Vector2 Ufo_Pos;
        public Vector2 Ufo_Vel;
        public PlayerClass PlayerOne;
        public List<BubbleAniamtionStrut> BubbleAnimation = new List<BubbleAniamtionStrut>();
        public LevelData Level_Data;
        Texture2D BlockTexture;

        public GameEngineClass(Game1 theparent)
        {
            Parent = theparent;
            _Tiles = new TileStrut[_Max_Tile_Hoz, _Max_Tile_Ver];
            BlockTexture = Parent.Content.Load<Texture2D>("imgs\\block");
            PlayerOne = new PlayerClass(this, Parent.Content);
            Level_Data = new LevelData(this, "DefaultLevel.xml");
            // The level is opened by a relative path, which works because Game1 sets the working
            // folder to the program's folder.
            Level_Data.LoadLevel(Level_Data.Default_File_Loc, null);
            for (int i = 0; i < EnemyPointer; i++)
            {
                if (Enemys[i] != null)
                {
                    Enemys[i].Reset(ref Level_Editor_Enemys_StartLoc[i]);
                }
            }
            // This reset must follow LoadLevel, because Reset copies StartLoc, which the level
            // sets.
            PlayerOne.Reset();
        }

        public void Update(ref GameTime time)
        {
            PlayerOne.Update(ref time);
            for (int i = 0; i < EnemyPointer; i++)
            {
                if (Enemys[i] != null)
                {
                    Enemys[i].Update(ref time);
                }
            }
            // Enemies have already updated this frame, so every one sees HaveSrankEnemys in the
            // same frame. The flag is dropped only once ShringEnemys is off.
            if (!PlayerOne.ShringEnemys)
            {
                PlayerOne.HaveSrankEnemys = false;
            }
            // The loop walks backwards so RemoveAt does not shift an entry that has not been
            // visited yet.
            for (int i = BubbleAnimation.Count - 1; i >= 0; i--)
            {
                // The struct is a copy, so the reduced Delay must be written back.
                BubbleAniamtionStrut bubble = BubbleAnimation[i];
                bubble.Delay -= (float)time.ElapsedGameTime.TotalMilliseconds;
                // Delay keeps falling past zero while the flash plays. With Delay 50 and Length
                // 250, the flash shows after 50 ms and is removed after 300 ms.
                if (bubble.Delay <= -bubble.Length)
                {
                    BubbleAnimation.RemoveAt(i);
                }
                else
                {
                    BubbleAnimation[i] = bubble;
                }
            }
        }

        public void Draw(ref SpriteBatch sb, GameTime time)
        {
            for (int i = 0; i < _Max_Tile_Hoz; i++)
            {
                for (int i2 = 0; i2 < _Max_Tile_Ver; i2++)
                {
                    if (_Tiles[i, i2]._Type != 0 && !_Tiles[i, i2]._Collected)
                    {
                        // Cell (i, i2) sits at pixel (i * 40, i2 * 40), so tile (5, 5) covers
                        // 200..240 on both axes.
                        sb.Draw(BlockTexture, new Vector2(i * _TileWidth, i2 * _TileHeight) + DrawOffset, Color.White);
                    }
                }
            }
            PlayerOne.Draw(ref sb);
            for (int i = 0; i < EnemyPointer; i++)
            {
                if (Enemys[i] != null)
                {
                    Enemys[i].Draw(ref sb, time);
                }
            }
            foreach (BubbleAniamtionStrut bubble in BubbleAnimation)
            {
                // A flash still waiting is not drawn, and its sprite only advances frames when
                // Draw is called with this frame's time.
                if (bubble.Delay <= 0)
                {
                    bubble.Sprite.Draw(time, sb, bubble.Pos, Color.White, 1, Vector2.Zero, 0, SpriteEffects.None);
                }
            }
        }
    }
}
