/*
 * Declares an enum with three modifier effect values: Repeat, Reverse and None.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace BelreRo
{
    public enum ModifyerEffects { Repeat, Reverse, None };
}
