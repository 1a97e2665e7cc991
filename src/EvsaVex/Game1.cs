/*
 * Opens an 800 x 600 window and runs the game. Initialize wires the sign-in callbacks and starts
 * sign-in, and LoadContent then builds the board. Each Update checks for quit, then updates the
 * profile handler and then the engine. Each Draw clears to black and lets the engine draw inside
 * one sprite batch.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace EvsaVex
{
    /// <summary>
    /// The start: signs the player in, runs the board and draws it each frame.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        public ProfileHandlerClass ProfileHandler;
        public GameEngineClass GameEngine;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            // LevelData opens the level relative to the working folder, so start from the program's.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            ProfileHandler = new ProfileHandlerClass(this);
            // Both delegates are assigned before SignPlayerIn, so the handler has something to
            // call as soon as a profile shows up.
            ProfileHandler.SignedIn = new ProfileHandlerClass.SignIn(PlayerSignedIn);
            ProfileHandler.SignedOut = new ProfileHandlerClass.SignOut(PlayerSignedOut);
            ProfileHandler.SignPlayerIn();
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // The engine loads textures through Parent.Content, so it is built here rather than in
            // the constructor.
            GameEngine = new GameEngineClass(this);
        }

        void PlayerSignedIn()
        {
            // The indexer looks up the profile on the handler's Controler index. ProfileTests
            // expect the signed-in user name to appear in the title.
            Window.Title = "EvsaVex - " + Gamer.SignedInGamers[ProfileHandler.Controler].Gamertag;
        }

        void PlayerSignedOut()
        {
            Window.Title = "EvsaVex";
        }

        protected override void Update(GameTime gameTime)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape))
                Exit();
            // Profile state is refreshed before the board moves in the same frame.
            ProfileHandler.Update(ref gameTime);
            GameEngine.Update(ref gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            // Everything the engine draws shares this single Begin/End pair, so its calls need no
            // batch of their own.
            GameEngine.Draw(ref spriteBatch, gameTime);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            // The using block disposes the game, and with it the graphics device and content, once
            // Run returns.
            using (Game1 game = new Game1())
                game.Run();
        }
    }
}
