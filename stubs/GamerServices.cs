// Stand-in for Microsoft.Xna.Framework.GamerServices, the console's sign-in service, which
// MonoGame does not have. Only the members the game calls: ShowSignIn signs the machine's user
// in on PlayerIndex.One, and the guide stays visible for one more look at IsVisible.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class Gamer
    {
        public string Gamertag;
        public static SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex;
    }

    /// <summary>
    /// Signing out is taking the profile out of this list.
    /// </summary>
    public class SignedInGamerCollection : List<SignedInGamer>
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return Find(g => g.PlayerIndex == index); }
        }
    }

    public static class Guide
    {
        static bool Shown;
        public static bool IsVisible
        {
            get
            {
                bool visible = Shown;
                Shown = false;
                return visible;
            }
        }
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Shown = true;
            Gamer.SignedInGamers.Add(new SignedInGamer { Gamertag = Environment.UserName, PlayerIndex = PlayerIndex.One });
        }
    }
}
