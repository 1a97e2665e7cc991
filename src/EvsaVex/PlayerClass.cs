using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace EvsaVex
{
    /// <summary>
    /// The player: where it stands, the box enemies hit, its lives, immunity and bonus flags.
    /// </summary>
    public class PlayerClass
    {
        public Vector2 _Pos;
        public Rectangle Col_Rectangle_Ennemy = new Rectangle(4, 4, 24, 24);
        public bool HaveShield;
        public float LengthOfBonus;
        public float ImuuneTimer;
        public byte Lives = 3;
        public bool SpeedUpEnemys;
        public bool SlowDownEnemys;
        public bool HaveSrankEnemys;
        public bool ShringEnemys;
        GameEngineClass Parent;
        Texture2D Texture;
        public PlayerClass(GameEngineClass theparent, ContentManager Content)
        {
            Parent = theparent;
            Texture = Content.Load<Texture2D>("imgs\\player");
        }
        /// <summary>
        /// Back at the level's start point with full lives, no bonus and no immunity.
        /// </summary>
        public void Reset()
        {
            _Pos = Parent.StartLoc;
            Lives = 3;
            HaveShield = false;
            LengthOfBonus = 0;
            SpeedUpEnemys = false;
            SlowDownEnemys = false;
            HaveSrankEnemys = false;
            ShringEnemys = false;
            ImuuneTimer = 0;
        }
        public void Update(ref GameTime time)
        {
            if (ImuuneTimer > 0)
            {
                ImuuneTimer -= (float)time.ElapsedGameTime.TotalMilliseconds;
            }
        }
        public void Draw(ref SpriteBatch sb)
        {
            sb.Draw(Texture, _Pos + Parent.DrawOffset, Color.White);
        }
    }
}
