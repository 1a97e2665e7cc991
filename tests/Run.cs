/*
 * Helpers that start a game for one frame, build GameTime values, step the engine, set an enemy's
 * private velocity and render draw calls to pixels. Parallel test runs are turned off because the
 * tests share the static SignedInGamers list and the process working folder, which Game1 changes.
 */
using System;
using System.Reflection;
using EvsaVex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvsaVex.Tests
{
    /// <summary>
    /// Starts the game as Program.Main does, one frame at a time, and drives it with chosen times.
    /// </summary>
    static class Run
    {
        public static Game1 Start()
        {
            Game1 game = new Game1();
            // RunOneFrame initialises the game, loading the board, and runs one Update and Draw,
            // so enemies have already moved one frame.
            game.RunOneFrame();
            return game;
        }

        public static GameTime Time(double totalMs, double elapsedMs)
        {
            return new GameTime(TimeSpan.FromMilliseconds(totalMs), TimeSpan.FromMilliseconds(elapsedMs));
        }

        public static void Step(GameEngineClass engine, int frames, double elapsedMs)
        {
            for (int i = 0; i < frames; i++)
            {
                // Total time is 0 for each step, and only elapsed time varies.
                GameTime time = Time(0, elapsedMs);
                engine.Update(ref time);
            }
        }

        public static void SetVel(EnimyClass enemy, Vector2 vel)
        {
            // _Vel is private, so it is set by reflection.
            typeof(EnimyClass).GetField("_Vel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(enemy, vel);
        }

        /// <summary>
        /// Draws into a 200 x 200 target and returns its pixels.
        /// </summary>
        public static Color[] Render(Game1 game, Action<SpriteBatch> draw)
        {
            GraphicsDevice device = game.GraphicsDevice;
            RenderTarget2D target = new RenderTarget2D(device, 200, 200);
            device.SetRenderTarget(target);
            // Clearing to black makes any pixel the draw leaves untouched read as black.
            device.Clear(Color.Black);
            SpriteBatch sb = new SpriteBatch(device);
            sb.Begin();
            draw(sb);
            sb.End();
            device.SetRenderTarget(null);
            // GetData fills rows top to bottom, so pixel (x, y) is at index y * 200 + x.
            Color[] pixels = new Color[200 * 200];
            target.GetData(pixels);
            target.Dispose();
            return pixels;
        }

        public static Texture2D Strip(Game1 game, params Color[] columns)
        {
            // The texture is as wide as the number of colours and one pixel high: one texel per
            // colour.
            Texture2D texture = new Texture2D(game.GraphicsDevice, columns.Length, 1);
            texture.SetData(columns);
            return texture;
        }
    }
}
