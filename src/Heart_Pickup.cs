/*
 * A floating heart pickup with the same idle bob and rise-then-vanish sequence as Chest. It runs a
 * 109-call bob cycle while die_timer stays at 100, then climbs until die_timer reaches 0 and
 * active turns false.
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
    class Heart_Pickup
    {
        public Vector2 pos;
        public bool active;
        public int timer;
        public int die_timer;

        public Heart_Pickup(Vector2 npos)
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
            // Idle bob: one pixel down at each multiple of 10 up to 50 and one pixel up from 60 to
            // 100, netting zero over each repeated cycle.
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

                if (timer >= 109)
                {
                    timer = 0;
                }
                timer++;
            }
            else
            {
                die_timer--;
                // Setting die_timer to 99, for example, lifts it 20 px, at 95, 90, and so on down
                // to 0, before it deactivates.
                if (die_timer % 5 == 0)
                    pos.Y -= 1;

                if (die_timer <= 0)
                {
                    active = false;
                    die_timer = 0;
                }

            }
        }
    }
}
