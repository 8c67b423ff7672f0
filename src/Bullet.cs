/*
 * Moves projectiles of several kinds, chosen by type, and retires each one when its timer runs
 * out. Reset sets every field plus a per-type lifetime, so one object can be reused. Update then
 * moves the bullet straight along rot, arcs it, or swaps flame frames, and decrements timer.
 * To_Muzzle and Move both offset pos along the rot angle in radians.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace blockops
{
    public class Bullet
    {
        public Vector2 pos;
        public float speed;
        public float rot;
        public int type;

        public bool active;

        public SpriteEffects reverse;

        public int damage;
        public int timer;

        public string good;

        public Bullet(int ntype, Vector2 npos, float nrot, float nspeed, SpriteEffects nreverse, int ndamage, string ngood)
        {
            Reset( ntype, npos,  nrot,  nspeed,  nreverse,  ndamage,  ngood);
        }
        public void Reset(int ntype, Vector2 npos, float nrot, float nspeed, SpriteEffects nreverse, int ndamage, string ngood)
        {
            // Lifetime counts Update calls: 70 by default, 16 for type 3, 500 for type 8 and 2000
            // for type 5.
            timer = 70;
            active = true;
            type = ntype;
            pos = npos;
            rot = nrot;
            speed = nspeed;
            reverse = nreverse;
            damage = ndamage;
            good = ngood;
            if (type == 3)
            {
                timer = 16;
            }
            if (type == 8)
            {
                timer = 500;
            }
            if (type == 5)
            {
                timer = 2000;
            }
        }
        public void Update()
        {
            // Types 8, 9 and 10 are handled separately, and every other type travels straight at
            // speed along rot.
            if (type != 8 && type != 9 && type != 10)
            {
                Move(speed);
            }
            else if (type == 10)
            {
                Move(speed);
                // The vertical offset is chosen from timer before it is decremented. With the 70
                // that Reset gives type 10, the bullet drops at once: 2 pixels per frame while
                // timer is 66 to 70, 3 pixels from 61 to 65, then 4.
                if (timer > 120)
                {
                    pos.Y-=6;
                }
                else if (timer > 100)
                {
                    pos.Y -= 3;
                }
                else if (timer > 90)
                {
                    pos.Y -= 2;
                }
                else if (timer > 80)
                {
                    pos.Y -= 1;
                }
                else if (timer > 70)
                {
                    pos.Y += 1;
                }
                else if (timer > 65)
                {
                    pos.Y += 2;
                }
                else if (timer > 60)
                {
                    pos.Y += 3;
                }
                else
                {
                    pos.Y += 4;
                }
                // Raising timer back to 33 whenever it falls below 32 keeps it from reaching 0, so
                // a type 10 bullet is never deactivated by its timer.
                if (timer < 32)
                {
                    timer = 33;
                }
            }
            else
            {
                //type = 8 or 9 exclusively, two frames of flames
                if (timer % 20 < 10)
                {
                    // timer % 20 alternates every 10 frames: the first 10 values of each 20 show
                    // type 8 and the next 10 show type 9. Flames are never moved here.
                    type = 8;
                }
                else
                {
                    type = 9;
                }
            }
            timer--;

            if (timer <= 0)
            {
                timer = 0;
                active = false;
            }
        }
        public void To_Muzzle()
        {
            Vector2 tomuzzle;
            tomuzzle = new Vector2();

            // Shifts the start point 50 pixels along rot. For example, rot 0 adds 50 to X and rot
            // π/2 adds 50 to Y.
            tomuzzle.X = 50 * (float)Math.Cos(rot);
            tomuzzle.Y = 50 * (float)Math.Sin(rot);

            pos.X += tomuzzle.X;
            pos.Y += tomuzzle.Y;
        }

        //cool classic vector break down to move pixels by distance in the way it was angled
        public void Move(float moveDistance)
        {
            Vector2 moveVector;
            moveVector = new Vector2();
  
            // Splits the distance into X and Y parts by the angle. For example, distance 10 at rot
            // 0 gives (10, 0).
            moveVector.X = moveDistance * (float)Math.Cos(rot);
            moveVector.Y = moveDistance * (float)Math.Sin(rot);

            pos.X += moveVector.X;
            pos.Y += moveVector.Y;
        }
    }
}
