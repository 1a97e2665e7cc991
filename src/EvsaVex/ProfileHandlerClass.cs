/*
 * Tracks whether a gamer is signed in on the chosen controller and drives its two vibration motors
 * with timed, scaled strengths. Update runs only after the first second of game time. It ticks the
 * rumble timers and, while the Guide is hidden, opens the sign-in screen whenever nobody is signed
 * in. It raises SignedOut or SignedIn on sign-in state changes. SetLRumble and SetSRumble change a
 * motor only when that motor is overridable, and they set the flag for the next call. CheckRumbe
 * zeroes a motor once its time runs out and makes it overridable again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace EvsaVex
{
    public class ProfileHandlerClass
    {
        public bool HaveControler = false;
        public PlayerIndex Controler;
        bool SignInRequest;
        public delegate void SignOut();
        public delegate void SignIn();
        public ProfileHandlerClass.SignOut SignedOut;
        public ProfileHandlerClass.SignIn SignedIn;
        /// <summary>
        /// Scales every rumble amount by RumbleLevel / 10. With level 5, an amount of 0.8 becomes
        /// 0.4.
        /// </summary>
        public float RumbleLevel = 10;
        Game1 parent;
        //Sign in check var
        bool havesignedin = false;
        //Revmbler check var
        float Rumble_Large_Amount;
        float Rumble_Small_Amount;
        /// <summary>
        /// Overridable flags start false. The first CheckRumbe sets them true, because the zero
        /// timers drop below zero on that call.
        /// </summary>
        bool Rubmle_Large_Overidable;
        bool Rubmle_Small_Overidable;
        /// <summary>
        /// Remaining rumble time in milliseconds, counted down by CheckRumbe.
        /// </summary>
        public float Rumble_Large_Time;
        public float Rumble_Small_Time;
        bool TrySignedIn;


        public ProfileHandlerClass(Game1 theparent)
        {
            parent = theparent;
        }

        /// <summary>
        /// The flag is restored even when the call was ignored, so a locked motor rejects exactly
        /// one two-argument call.
        /// </summary>
        public void SetLRumble(float amount, float time)
        {
            if (Rubmle_Large_Overidable)
            {
                Rumble_Large_Amount = amount * (RumbleLevel / 10f);
                Rumble_Large_Time = time;
                // Both stored amounts are sent on every change, so setting one motor keeps the
                // other's current strength.
                GamePad.SetVibration(Controler, Rumble_Small_Amount, Rumble_Large_Amount);
            }
            Rubmle_Large_Overidable = true;
        }
        /// <summary>
        /// Passing false locks this motor against later calls until CheckRumbe sees its time expire
        /// or the controller disconnect.
        /// </summary>
        public void SetLRumble(float amount, float time, bool Overridabe)
        {
            if (Rubmle_Large_Overidable)
            {
                Rumble_Large_Amount = amount * (RumbleLevel / 10f);
                Rumble_Large_Time = time;
                GamePad.SetVibration(Controler, Rumble_Small_Amount, Rumble_Large_Amount);
            }
            Rubmle_Large_Overidable = Overridabe;
        }
        public void SetSRumble(float amount, float time)
        {
            if (Rubmle_Small_Overidable)
            {
                Rumble_Small_Amount = amount * (RumbleLevel / 10f);
                Rumble_Small_Time = time;
                GamePad.SetVibration(Controler, Rumble_Small_Amount, Rumble_Large_Amount);
            }
            Rubmle_Small_Overidable = true;
        }
        public void SetSRumble(float amount, float time, bool Overridabe)
        {
            if (Rubmle_Small_Overidable)
            {
                Rumble_Small_Amount = amount * (RumbleLevel / 10f);
                Rumble_Small_Time = time;
                GamePad.SetVibration(Controler, Rumble_Small_Amount, Rumble_Large_Amount);
            }
            Rubmle_Small_Overidable = Overridabe;
        }

        /// <summary>
        /// True only when some gamer is signed in and the entry for Controler exists and has a
        /// gamertag.
        /// </summary>
        public Boolean IsSigedIn
        {
            get
            {
                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers.Count > 0)
                {
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[Controler] == null || Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[Controler].Gamertag == null)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// While the Guide is hidden, a pending request lets Update raise SignedIn for a gamer who
        /// is already signed in.
        /// </summary>
        public void SignPlayerIn()
        {
            SignInRequest = true;
        }
        public void Update(ref GameTime time)
        {
            // During the first 1000 ms of game time, nothing runs, including the rumble countdown.
            if (time.TotalGameTime.TotalMilliseconds > 1000)
            {
                CheckRumbe(ref time);
                if (!Guide.IsVisible)
                {
                    // With nobody signed in, a previous sign-in raises SignedOut. Otherwise, the
                    // sign-in screen is shown and TrySignedIn is set. If the Guide closes with
                    // nobody signed in, the first hidden frame only clears TrySignedIn and the
                    // next frame shows the screen again.
                    if (!IsSigedIn)
                    {
                        SignInRequest = true;
                        if (havesignedin)
                        {
                            SignedOut();
                            SignInRequest = false;
                            havesignedin = false;
                            TrySignedIn = false;
                        }
                        else if (TrySignedIn == true)
                        {
                            TrySignedIn = false;
                            SignInRequest = false;
                            TrySignedIn = false;
                        }
                        else if (SignInRequest == true)
                        {
                            // Requests one sign-in pane and does not require online profiles.
                            Guide.ShowSignIn(1, false);
                            SignInRequest = false;
                            TrySignedIn = true;
                        }
                    }
                    // When the Guide is hidden, a sign-in is reported only while a request is
                    // pending.
                    if (!havesignedin && SignInRequest == true && IsSigedIn)
                    {
                        havesignedin = true;
                        SignedIn();
                        SignInRequest = false;
                        TrySignedIn = false;
                    }
                }
                else
                {
                    // While the Guide is visible, sign-in changes are reported without any
                    // request.
                    if (!IsSigedIn && havesignedin)
                    {
                        SignedOut();
                        SignInRequest = false;
                        havesignedin = false;
                        TrySignedIn = false;
                    }
                    if (!havesignedin && IsSigedIn)
                    {
                        havesignedin = true;
                        SignedIn();
                        SignInRequest = false;
                    }
                }
            }
        }
        public void CheckRumbe(ref GameTime time)
        {
            // A disconnected controller loses all rumble state, and both motors become
            // overridable.
            if (!GamePad.GetState(Controler).IsConnected)
            {
                Rumble_Large_Time = 0;
                Rumble_Large_Amount = 0;
                Rumble_Small_Amount = 0;
                Rumble_Small_Time = 0;
                Rubmle_Large_Overidable = true;
                Rubmle_Small_Overidable = true;
            }
            // Timers keep falling after they expire. From then on, each call re-sends zero for
            // that motor.
            Rumble_Small_Time = Rumble_Small_Time - (float)time.ElapsedGameTime.TotalMilliseconds;
            Rumble_Large_Time = Rumble_Large_Time - (float)time.ElapsedGameTime.TotalMilliseconds;
            if (Rumble_Large_Time < 0)
            {
                Rumble_Large_Amount = 0;
                GamePad.SetVibration(Controler, Rumble_Small_Amount, Rumble_Large_Amount);
                Rubmle_Large_Overidable = true;
            }
            if (Rumble_Small_Time < 0)
            {
                Rumble_Small_Amount = 0;
                GamePad.SetVibration(Controler, Rumble_Small_Amount, Rumble_Large_Amount);
                Rubmle_Small_Overidable = true;
            }
        }

    }


}
