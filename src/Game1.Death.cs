/*
 * Runs the player's death and ejects spent gun casings. you_died restores the gun and head from
 * saved data and refills ammo. It then zeroes the weapon and effect timers, sets the respawn delay
 * and plays a sound. Last, it scatters four body pieces and sprays 50 blood particles over the
 * body. shoot_player_gun_casing places a debris casing offset 30 units along the gun's rotation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace blockops
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        // ── Death / Respawn ──────────────────────────────────────────
        public void you_died()
        {
            //You died!

            if (mygun.id == 4) mygun.id = save_original_gun;

            myhead = saveThread.Save_Data.head;

            get_gun_ammo_max(mygun.id);
            sword_attack_timer = 0;
            sword_image_timer = 0;
            sword_timer = 0;
            buzzsaw_release_timer = 0;
            buzzsaw_timer = 0;
            hot_timer = 0;
            landmine_timer = 0;
            laser_image_timer = 0;
            laser_timer = 0;
            shield_timer = 0;
            smokescreen_timer = 0;
            vanish_timer = 0;
            myblink = 1.0f;

            // A negative level waits 5 before respawning; any other level respawns at once.
            if (current_level < 0)
            {
                respawning_in = 5;
            }
            else
            {
                respawning_in = 0;
            }

            current_timer2 = 0;
            speculate = bodypos;
            life = 0;

            sounds[7].Play();
            for (int a = 0; a < 4; a++)
            {
                draw_[a] = true;
                // Next's upper bound is exclusive, so horizontal speed runs from -4 to 4, and 0
                // becomes 1 so each piece moves sideways.
                speedx_[a] = R.Next(-4, 5);
                if (speedx_[a] == 0) speedx_[a] = 1;

                if (R.Next(0, 2) == 1) speedy_[a] = 4;
                else speedy_[a] = -4;

                if (R.Next(0, 2) == 1) direction_[a] = "right";
                else direction_[a] = "left";

                rot_[a] = 0;
                // Head, gun and legs share the body's X and sit 50 above, 20 above and 25 below
                // its centre.
                headpos = gunpos = legpos = bodypos;
                gunpos.Y = bodypos.Y - 20;
                headpos.Y = bodypos.Y - 50;
                legpos.Y = bodypos.Y + 25;
            }

            for (int a = 0; a < 50; a++)
            {
                Vector2 p = new Vector2(0, 0);
                // Each point is random inside the body rectangle centred on bodypos; for example,
                // width 40 at X 100 gives X from 80 to 119.
                p.X = R.Next((int)(bodypos.X - get_bodies_rectangle(mybody).Width / 2), (int)(bodypos.X + get_bodies_rectangle(mybody).Width / 2));
                p.Y = R.Next((int)(bodypos.Y - get_bodies_rectangle(mybody).Height / 2), (int)(bodypos.Y + get_bodies_rectangle(mybody).Height / 2));
                Add_Blood(2, p);
            }
        }

        // ── Casings ──────────────────────────────────────────────────
        public void shoot_player_gun_casing(Vector2 p, Vector2 gunp, SpriteEffects reverse, float rot)
        {
            int d = Add_Debris(53, p);
            // A result of -1 is skipped, so only a returned slot index is positioned.
            if (d != -1)
            {
                debris[d].pos.Y = p.Y + gunp.Y - 25;
                Vector2 velocity = new Vector2();
                // An unflipped sprite pushes the casing along rot, and a flipped one pushes it the
                // opposite way; with rot 0, X shifts by +30 or -30.
                if (reverse == SpriteEffects.None)
                {
                    debris[d].direction = "left";
                    velocity.X = 30 * (float)Math.Cos(rot);
                    velocity.Y = 30 * (float)Math.Sin(rot);
                }
                else
                {
                    debris[d].direction = "right";
                    velocity.X = -30 * (float)Math.Cos(rot);
                    velocity.Y = -30 * (float)Math.Sin(rot);
                }
                debris[d].pos.X += velocity.X;
                debris[d].pos.Y += velocity.Y;
            }
        }
    }
}
