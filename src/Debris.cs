/*
 * Each instance is one piece of debris that moves, spins and fades over repeated Update calls
 * until active turns false. The constructor and Reset give it a number and a start position and
 * clear the blocking flags. Update reads the can_ flags but never sets them. Pieces numbered 56
 * only slow down and fade in place. Every other piece follows a hop arc driven by height, drifts
 * sideways at xspeed while spinning, turns and slows at walls, loses spin on the ground and, once
 * stopped, fades out while still dropping.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace blockops
{
    public class Debris
    {
        public Vector2 pos;
        /// <summary>
        /// Starts at 100 and drops once the piece has stopped; Update clears active and pins it to
        /// 0 when it reaches 0 or below.
        /// </summary>
        public float fading;
        public float rot;
        public float rot_speed;
        public bool active;
        /// <summary>
        /// The value 56 selects the slide-and-fade path in Update; any other value gets the
        /// bouncing path.
        /// </summary>
        public int myrectangle;
        public string direction;
        /// <summary>
        /// Arc counter: positive while rising, decremented by 1 each call down to a floor of -30,
        /// and also the input that picks yspeed.
        /// </summary>
        public int height;
        public SpriteEffects reverse;
        public int xspeed;
        public int yspeed;
        public bool can_left = true;
        public bool can_right = true;
        public bool can_down = true;
        public bool can_up = true;
        public Debris(int myDebris, Vector2 npos)
        {
            pos = npos;
            active = true;
            fading = 100;
            myrectangle = myDebris;
            rot = 0;
            xspeed = 1;
            rot_speed = .1f;
            can_left = true;
            can_right = true;
            can_down = true;
            can_up = true;
        }
        /// <summary>
        /// Sets the same fields as the constructor, so an existing instance can start over; height,
        /// direction, yspeed and reverse are not touched here and keep their old values.
        /// </summary>
        public void Reset(int myDebris, Vector2 npos)
        {
            pos = npos;
            active = true;
            fading = 100;
            myrectangle = myDebris;
            rot = 0;
            xspeed = 1;
            rot_speed = .1f;
            can_left = true;
            can_right = true;
            can_down = true;
            can_up = true;
        }
        public void Update()
        {
            // Type 56 never moves: xspeed only counts down to 0, then fading drops .2 per call, so
            // from 100 it is deactivated after about 500 further calls.
            if (myrectangle == 56)
            {
                if (xspeed > 0)
                {
                    xspeed--;
                }
                else
                {
                    fading -= .2f;
                    if (fading <= 0)
                    {
                        active = false;
                        fading = 0;
                    }
                }
            }
            else
            {
                // Once xspeed is 0 the piece fades at .5 per call, about 200 calls from 100, and
                // keeps dropping by yspeed while nothing is below.
                if (xspeed <= 0)
                {
                    fading -= .5f;
                    if (fading <= 0)
                    {
                        active = false;
                        fading = 0;
                    }
                    if (can_down)
                    {
                        pos.Y += yspeed;
                    }
                }
                else
                {
                    if (can_down && height <= 0)
                    {
                        pos.Y += yspeed;
                    }
                    if (can_up && height > 0)
                    {
                        pos.Y -= yspeed;
                    }
                    // Hitting a ceiling jumps height to -30, the fastest falling band.
                    if (height > 0 && !can_up)
                    {
                        height = -30;
                    }
                    if (height > -30)
                    {
                        height--;
                    }
                    // A null or any other direction counts as left. At a wall the piece turns
                    // around and loses 1 of xspeed and .03 of spin.
                    if (direction == "right")
                    {
                        if (can_right)
                        {
                            pos.X += xspeed;
                            rot += rot_speed;
                        }
                        else
                        {
                            direction = "left";
                            if (xspeed > 0)
                            {
                                xspeed--;
                                rot_speed -= .03f;
                            }
                        }
                    }
                    else
                    {
                        if (can_left)
                        {
                            pos.X -= xspeed;
                            rot -= rot_speed;
                        }
                        else
                        {
                            direction = "right";
                            if (xspeed > 0)
                            {
                                xspeed--;
                                rot_speed -= .03f;
                            }
                        }
                    }
                    if (height > 0 && !can_up)
                    {
                        height = -30;
                    }
                    // Resting on the ground, spin decays by .005 per call toward zero. For
                    // example, from .1 it enters the ±.01 band after about 18 grounded calls,
                    // xspeed becomes 0 and the next call takes the fading path.
                    if (!can_down && height <= 0)
                    {
                        if (rot_speed > .01f)
                        {
                            rot_speed -= .005f;
                            if (rot_speed % .03f == 0)
                            {
                                xspeed--;
                            }

                        }
                        if (rot_speed < -.01f)
                        {
                            rot_speed += .005f;
                            if (rot_speed % .03f == 0)
                            {
                                xspeed--;
                            }
                        }
                        if (rot_speed >= -.01f && rot_speed <= .01f)
                        {
                            xspeed = 0;
                        }

                    }
                    // yspeed is set here for the next call: heights above 20 give 3, 11 to 20 give
                    // 2, 1 to 10 give 1, 0 to -19 give 0, -20 to -29 give 2 and -30 gives 3. A
                    // piece starting at height 25 therefore rises fast, slows, hangs still for 20
                    // calls, then falls.
                    if (height > 20)
                    {
                        yspeed = 3;
                    }
                    else if (height > 10)
                    {
                        yspeed = 2;
                    }
                    else if (height > 0)
                    {
                        yspeed = 1;
                    }
                    else if (height <= 0 && height > -10)
                    {
                        yspeed = 0;
                    }
                    else if (height <= -10 && height > -20)
                    {
                        yspeed = 0;
                    }
                    else if (height <= -20 && height > -30)
                    {
                        yspeed = 2;
                    }
                    else
                    {
                        yspeed = 3;
                    }
                }
            }
        }
    }
}
