/*
 * Simulates one blood particle. While fading stays at exactly 100, Update moves it sideways, spins
 * it the way it travels and follows a rise-and-fall arc driven by the height counter. Any other
 * fading value makes Update count fading down until the particle goes inactive. Reset refills an
 * existing object the way the constructor builds a new one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace blockops
{
    public class Blood
    {
        public Vector2 pos;
        public float fading;
        public float rot;
        public bool active;
        public int myrectangle;
        public string direction;
        /// <summary>
        /// Update lowers height by one until it reaches -20 and uses it to pick the vertical step.
        /// Neither the constructor nor Reset assigns height or direction, so a reused particle
        /// keeps its last values.
        /// </summary>
        public int height;
        public SpriteEffects reverse;
        public int xspeed;
        public Blood(int myblood, Vector2 npos)
        {

            rot = 0;
            active = true;
            myrectangle=myblood;
            pos = npos;
            fading = 100;
            xspeed = 1;
        }
        public void Reset(int myblood, Vector2 npos)
        {
            rot = 0;
            active = true;
            myrectangle=myblood;
            pos = npos;
            fading = 100;
            xspeed = 1;
            // Starting at 99 instead of 100 makes this particle skip the arc and begin fading on
            // its first Update. At 0.5 per frame it goes inactive after 198 frames.
            if (myblood == 8)
            {
                fading = 99;
            }
        }
        public void Update()
        {
            if (fading == 100)
            {
                if (height > -20)
                {
                    height--;
                }
                if (direction == "right")
                {
                    pos.X += xspeed;
                    rot += .1f;
                }
                else
                {
                    pos.X -= xspeed;
                    rot -= .1f;
                }
                // Example: with height 25 the particle rises 3 pixels per frame until height is
                // 20, then 2, then 1. From height 0 downward it falls 1 pixel, then 2, and finally
                // 3 per frame once height holds at -20.
                if (height > 20)
                {
                    pos.Y -= 3;
                }
                else if (height > 10)
                {
                    pos.Y -= 2;
                }
                else if (height > 0)
                {
                    pos.Y -= 1;
                }
                else if (height <= 0 && height > -10)
                {
                    pos.Y += 1;
                }
                else if (height <= -10 && height > -20)
                {
                    pos.Y += 2;
                }
                else
                {
                    pos.Y += 3;
                }
            }
            else
            {
                fading -= .5f;
                if (fading <= 0)
                {
                    active = false;
                    fading = 0;
                }
            }

        }
    }
}
