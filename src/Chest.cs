/*
 * A bobbing marker that drifts down and back up on a fixed cycle while idle. Once its die_timer is
 * moved off 100, it floats upward and then marks itself inactive.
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
    public class Chest
    {
        public Vector2 pos;
        public bool active;
        public int timer;
        public int die_timer;

        public Chest(Vector2 npos)
        {
            Reset(npos);
        }
        public void Reset(Vector2 npos)
        {
            pos = npos;
            active = true;
            timer = 0;
            die_timer = 100;
        }


        public void Update()
        {
            // Update never changes die_timer while it is 100, so the dying branch starts only
            // after other code changes it.
            if (die_timer == 100)
            {
                if (timer <= 50)
                {
                    if (timer % 10 == 0)
                        pos.Y += 1;
                }

                if (timer >= 60 && timer <= 100)
                {
                    if (timer % 10 == 0)
                        pos.Y -= 1;
                }

                // After the reset, timer becomes 1, so later cycles last 109 calls and move 5 px
                // down then 5 px up; only the first cycle also moves down at 0.
                if (timer >= 109)
                {
                    timer = 0;
                }
                timer++;
            }
            else
            {
                die_timer--;
                if (die_timer % 5 == 0)
                    pos.Y -= 1;

                // Clamping to 0 means further calls just step to -1 and back, without moving.
                if (die_timer <= 0)
                {
                    active = false;
                    die_timer = 0;
                }

            }
        }
    }
}
