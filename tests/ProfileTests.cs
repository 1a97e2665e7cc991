/*
 * Tests sign-in and rumble on the game's profile handler. Gamer.SignedInGamers is static, so it is
 * cleared in the constructor and in Dispose. Start wraps the handler's delegates to count each
 * call while still running the game's own title updates. Frames advances total time 16 ms per
 * update, starting past 1000.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace EvsaVex.Tests
{
    public class ProfileTests : IDisposable
    {
        Game1 game;
        ProfileHandlerClass handler;
        int signedIn, signedOut;
        double total = 1000;

        public ProfileTests()
        {
            Gamer.SignedInGamers.Clear();
        }

        void Start()
        {
            game = Run.Start();
            handler = game.ProfileHandler;
            // The original delegates are kept, so the game's title still changes and the title
            // assertions still hold.
            ProfileHandlerClass.SignIn gameSignedIn = handler.SignedIn;
            ProfileHandlerClass.SignOut gameSignedOut = handler.SignedOut;
            handler.SignedIn = () => { signedIn++; gameSignedIn(); };
            handler.SignedOut = () => { signedOut++; gameSignedOut(); };
        }

        void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                total += 16;
                GameTime time = Run.Time(total, 16);
                handler.Update(ref time);
            }
        }

        public void Dispose()
        {
            game.Dispose();
            Gamer.SignedInGamers.Clear();
        }

        [Fact]
        public void SignInShowsTheGuideAndRaisesEachChangeOnce()
        {
            Start();
            // At 990 ms total no profile has been added yet.
            GameTime early = Run.Time(990, 16);
            handler.Update(ref early);
            Assert.Empty(Gamer.SignedInGamers);

            // By five frames later, exactly one profile is in and SignedIn fired once.
            Frames(5);
            Assert.Single(Gamer.SignedInGamers);
            Assert.Equal(1, signedIn);
            Assert.Contains(Environment.UserName, game.Window.Title);

            // Removing the profile from the list counts as signing out.
            Gamer.SignedInGamers.Clear();
            Frames(1);
            Assert.Equal(1, signedOut);
            Assert.DoesNotContain(Environment.UserName, game.Window.Title);
            // Sign-in happens again, raising SignedIn a second time, while SignedOut stays at 1.
            Frames(5);
            Assert.Single(Gamer.SignedInGamers);
            Assert.Equal(2, signedIn);
            Assert.Equal(1, signedOut);
        }

        [Fact]
        public void SignPlayerInRaisesSignedInForAProfileAlreadyIn()
        {
            // The profile already exists, so SignedIn fires once and no second profile is added.
            Gamer.SignedInGamers.Add(new SignedInGamer { Gamertag = "Player", PlayerIndex = PlayerIndex.One });
            Start();
            Frames(3);
            Assert.Equal(1, signedIn);
            Assert.Single(Gamer.SignedInGamers);
        }

        [Fact]
        public void RumbleHoldsItsLockUntilCheckRumbeFreesIt()
        {
            Start();
            handler.RumbleLevel = 5;
            GameTime time = Run.Time(2000, 16);
            handler.CheckRumbe(ref time);
            handler.SetLRumble(0.8f, 500, false);
            handler.SetSRumble(0.8f, 400, false);
            handler.SetLRumble(1, 900, false);
            handler.SetSRumble(1, 900);
            // The first calls with false hold their values: later attempts at 900 are ignored.
            Assert.Equal(500, handler.Rumble_Large_Time);
            Assert.Equal(400, handler.Rumble_Small_Time);
            // The plain overload left the small motor overridable.
            handler.SetSRumble(1, 300);
            Assert.Equal(300, handler.Rumble_Small_Time);
            handler.SetLRumble(1, 900);
            // The large motor keeps 500 even through the plain overload while held.
            Assert.Equal(500, handler.Rumble_Large_Time);

            // No pad here: everything clears, then counts down by the elapsed time.
            handler.SetLRumble(1, 900, false);
            handler.CheckRumbe(ref time);
            Assert.Equal(-16, handler.Rumble_Large_Time);
            Assert.Equal(-16, handler.Rumble_Small_Time);
            handler.SetLRumble(1, 700);
            // Once CheckRumbe has cleared the hold, a plain call sets 700.
            Assert.Equal(700, handler.Rumble_Large_Time);
        }
    }
}
