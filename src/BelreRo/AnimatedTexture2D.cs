using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BelreRo
{
    /// <summary>
    /// A strip of equal frames side by side in one texture. While animate is set, Draw moves to
    /// the next frame every FrameTime ms in the Effect mode: Repeat loops, Reverse goes back and
    /// forth, None stops on the last frame.
    /// </summary>
    public class AnimatedTexture2D
    {
        Texture2D Texture;
        int Frames;
        int FrameTime;
        float Timer;
        int Step = 1;
        int Frame;
        public bool animate = true;
        public ModifyerEffects Effect = ModifyerEffects.Repeat;
        public AnimatedTexture2D(Texture2D texture, int frames, int frameMs)
        {
            Texture = texture;
            Frames = frames;
            FrameTime = frameMs;
        }
        public int FrameWidth { get { return Texture.Width / Frames; } }
        public int Width { get { return Texture.Width; } }
        public int Height { get { return Texture.Height; } }
        void NextFrame()
        {
            if (Effect == ModifyerEffects.Repeat)
            {
                Frame = (Frame + 1) % Frames;
            }
            else if (Effect == ModifyerEffects.Reverse)
            {
                if (Frame + Step < 0 || Frame + Step >= Frames)
                {
                    Step = -Step;
                }
                Frame += Step;
            }
            else if (Frame < Frames - 1)
            {
                Frame++;
            }
        }
        public void Draw(GameTime time, SpriteBatch sb, Vector2 pos, Color color, float scale, Vector2 origin, float rotation, SpriteEffects effects)
        {
            if (animate)
            {
                Timer += (float)time.ElapsedGameTime.TotalMilliseconds;
                while (Timer >= FrameTime)
                {
                    Timer -= FrameTime;
                    NextFrame();
                }
            }
            sb.Draw(Texture, pos, new Rectangle(Frame * FrameWidth, 0, FrameWidth, Height), color, rotation, origin, scale, effects, 0);
        }
    }
}
