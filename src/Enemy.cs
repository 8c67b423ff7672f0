/*
 * Holds the state of one enemy and advances it one tick at a time. Reset loads per-kind stats and
 * a starting sprite number from the type string. Update then runs the behaviour for that kind,
 * reading the can_ movement flags set outside this class and, for the kinds that seek, the first
 * four entries of allies, where X == -100 marks an empty slot. The kinds handled in Update fade in
 * through flashing, then crawl, hop, climb or chase; when dying, they fade, fall or play death
 * frames, and most of them clear active. ImagesOnly repeats the fading and frame logic for a few
 * kinds without walking them sideways.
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
    public class Enemy
    {
        public Vector2 pos;
        public Vector2 old_pos;
        /// <summary>
        /// Position picked from allies. For skeleton, target equal to pos right after Reset marks a
        /// fresh spawn, and target.X equal to pos.X means stand still.
        /// </summary>
        public Vector2 target;
        /// <summary>
        /// Above 0 each kind runs its living branch; 0 or below runs its dying branch.
        /// </summary>
        public int life;
        public string type;
        public int damage;
        public int armor;
        /// <summary>
        /// Cleared by the dying branches of slimeknight, skeleton, spider and both slimes once
        /// their fade or death frames finish.
        /// </summary>
        public bool active;
        /// <summary>
        /// Per-kind tick counter that drives animation cycles and retargeting; each kind wraps it
        /// at its own period.
        /// </summary>
        public int decision_time;
        /// <summary>
        /// Used by slimeknight as edge memory: 3 while standing on ground, and 0 or 1 after an
        /// unsupported tick facing right or left.
        /// </summary>
        public int decision_helper2;
        /// <summary>
        /// For slimeknight and skeleton, true once the enemy is engaged. The fade-in sets it, and
        /// so does an ally found within 500 units.
        /// </summary>
        public bool decision_helper;
        /// <summary>
        /// xp, damage, armor, myblood and mydebris are set per kind in Reset but not read anywhere
        /// in this class.
        /// </summary>
        public int xp;
        public float flashing;
        public float rot = 0;
        public int myblood;
        public int mydebris;
        /// <summary>
        /// Sprite choice number. Reset gives each kind its starting value, and Update and
        /// ImagesOnly change it to animate.
        /// </summary>
        public int myrectangle;
        public string direction = "right";
        public Color color;
        public SpriteEffects reverse;
        /// <summary>
        /// These four flags are read by Update each tick; the only place this class changes them
        /// after construction is slimeknight's edge check, which clears can_left or can_right.
        /// </summary>
        public bool can_up;
        public bool can_down;
        public bool can_right;
        public bool can_left;
        /// <summary>
        /// Horizontal step per tick; the slime kinds rewrite it as they move through their hop
        /// cycle.
        /// </summary>
        public float xspeed;
        public float yspeed;
        /// <summary>
        /// All setup goes through Reset, so a new instance and a reused one start from the same
        /// values.
        /// </summary>
        public Enemy(Vector2 npos, string ntype)
        {
            Reset(npos, ntype);
        }
        /// <summary>
        /// An ntype that matches no case leaves life, damage, speeds and the other per-kind fields
        /// at their previous values, which are zero for a new instance.
        /// </summary>
        public void Reset(Vector2 npos, string ntype)
        {
            // These shared fields are set before the switch so every kind starts transparent,
            // unrotated and facing the default way; a case may still override them.
            decision_time = 0;
            rot = 0;
            pos = npos;
            active = true;
            type = ntype;
            // flashing doubles as opacity: 100 is fully visible; the update code fades it in from
            // 0 and counts it down to 0 when the enemy dies.
            flashing = 0;
            color = Color.White;
            reverse = SpriteEffects.None;
            // Each case sets life, xp, damage, armor, speeds, blood and debris numbers and a
            // starting sprite. Stronger variants such as ant2 keep the base kind's speeds with
            // much larger life, damage and armor, for example ant at 48 life and 1 armor against
            // ant2 at 1400 and 45.
            switch (ntype)
            {
                case "boss5":
                    life = 60000;
                    xp = 10000;
                    myblood = 4;
                    mydebris = 51;
                    xspeed = 4;
                    yspeed = 2;
                    damage = 400;
                    armor = 30;
                    myrectangle = 165;
                    direction = "left";
                    decision_helper = true;
                    decision_helper2 = 0;
                    break;
                case "xamarin2":
                    life = 2100;
                    xp = 3;
                    myblood = 0;
                    mydebris = 39;
                    xspeed = 3;
                    yspeed = 4;
                    damage = 190;
                    armor = 22;
                    myrectangle = 117;
                    direction = "left";
                    break;
                case "mouth2":
                    // A new Random picks one of two timings: decision_time 65 with decision_helper
                    // false, or 75 with it true.
                    System.Random randomNum4 = new System.Random();
                    if (randomNum4.Next(0, 2) == 0)
                    {
                        decision_time = 65;
                        decision_helper = false;
                    }
                    else
                    {
                        decision_time = 75;
                        decision_helper = true;
                    }
                    life = 1400;
                    xp = 3;
                    mydebris = 0;
                    myblood = 2;
                    xspeed = 4;
                    yspeed = 5;
                    damage = 210;
                    armor = 5;
                    myrectangle = 143;
                    direction = "left";
                    break;
                case "ant2":
                    life = 1400;
                    xp = 2;
                    myblood = 2;
                    mydebris = 21;
                    xspeed = 6;
                    yspeed = 1;
                    damage = 170;
                    armor = 45;
                    myrectangle = 151;
                    direction = "left";
                    break;
                case "rolly2":
                    life = 1800;
                    xp = 2;
                    mydebris = 14;
                    myblood = 2;
                    xspeed = 2;
                    yspeed = 2;
                    damage = 170;
                    armor = 40;
                    myrectangle = 142;
                    direction = "left";
                    decision_helper = true;
                    break;
                case "dillo":
                    life = 2600;
                    xp = 3;
                    myblood = 6;
                    mydebris = 47;
                    xspeed = 3;
                    yspeed = 4;
                    damage = 250;
                    armor = 30;
                    myrectangle = 139;
                    direction = "left";
                    decision_helper2 = 0;
                    decision_helper = false;
                    break;
                case "mudman":
                    life = 1100;
                    xp = 1;
                    myblood = 9;
                    mydebris = 46;
                    xspeed = 2;
                    yspeed = 4;
                    damage = 200;
                    armor = 20;
                    myrectangle = 136;
                    direction = "left";
                    decision_helper2 = 3;
                    break;
            case "boss4":
                    life = 10000;
                    xp = 500;
                    myblood = 4;
                    mydebris = 44;
                    xspeed = 5;
                    yspeed = 4;
                    damage = 100;
                    armor = 5;
                    myrectangle = 132;
                    direction = "left";
                    decision_helper = false;
                    decision_helper2 = 0;
                    break;
            case "landmine":
                    life = 100;
                    xp = 1;
                    myblood = 4;
                    mydebris = 42;
                    xspeed = 1;
                    yspeed = 5;
                    damage = 30;
                    armor = 8;
                    myrectangle = 128;
                    direction = "left";
                    decision_helper = false;
                    break;
            case "robot":
                    life = 600;
                    xp = 2;
                    myblood = 4;
                    mydebris = 41;
                    xspeed = 4;
                    yspeed = 4;
                    damage = 50;
                    armor = 10;
                    myrectangle = 122;
                    direction = "left";
                    decision_helper = true;
                    decision_helper2 = 60;
                    break;
                case "xamarin":
                    life = 800;
                    xp = 3;
                    myblood = 0;
                    mydebris = 39;
                    xspeed = 3;
                    yspeed = 4;
                    damage = 50;
                    armor = 5;
                    myrectangle = 117;
                    direction = "left";
                    break;
                case "squid1":
                    life = 1400;
                    xp = 250;
                    myblood = 4;
                    mydebris = 36;
                    xspeed = 2;
                    yspeed = 4;
                    damage = 50;
                    armor = 0;
                    myrectangle = 109;
                    direction = "right";
                    break;
                case "squid2":
                    life = 1400;
                    xp = 250;
                    myblood = 4;
                    mydebris = 37;
                    xspeed = 3;
                    yspeed = 5;
                    damage = 50;
                    armor = 0;
                    myrectangle = 114;
                    direction = "left";
                    break;
                case "tentacle":
                    life = 150;
                    xp = 2;
                    myblood = 0;
                    mydebris = 0;
                    xspeed = 1;
                    yspeed = 1;
                    damage = 35;
                    armor = 10;
                    myrectangle = 106;
                    direction = "left";
                    break;
                case "mouth":
                    System.Random randomNum = new System.Random();
                    if (randomNum.Next(0, 2) == 0)
                    {
                        decision_time = 65;
                        decision_helper = false;
                    }
                    else
                    {
                        decision_time = 75;
                        decision_helper = true;
                    }
                    life = 200;
                    xp = 3;
                    mydebris = 0;
                    myblood = 2;
                    xspeed = 4;
                    yspeed = 5;
                    damage = 35;
                    armor = 5;
                    myrectangle = 92;
                    direction = "left";
                    break;
                case "bigeye":
                    decision_helper = false;
                    life = 200;
                    xp = 3;
                    mydebris = 0;
                    myblood = 0;
                    xspeed = 2;
                    yspeed = 2;
                    damage = 65;
                    armor = 14;
                    myrectangle = 91;
                    direction = "left";
                    break;
                case "eye":
                    life = 40;
                    xp = 1;
                    mydebris = 0;
                    myblood = 0;
                    xspeed = 2;
                    yspeed = 2;
                    damage = 21;
                    armor = 0;
                    myrectangle = 88;
                    direction = "left";
                    break;
                case "fish":
                    life = 100;
                    xp = 2;
                    mydebris = 21;
                    myblood = 2;
                    xspeed = 2;
                    yspeed = 5;
                    damage = 30;
                    armor = 0;
                    myrectangle = 82;
                    direction = "left";
                    break;
                // boss2 sets no direction, so it keeps whatever direction the instance already
                // had, which is "right" for a new one.
                case "boss2":
                    decision_time = 150;
                    life = 840;
                    armor = 3;
                    xp = 500;
                    mydebris = 23;
                    myblood = 4;
                    xspeed = 1;
                    yspeed = 1;
                    damage = 40;
                    myrectangle = 77;
                    reverse = SpriteEffects.None;
                    break;
                case "gunner":
                    life = 45;
                    xp = 3;
                    mydebris = 22;
                    myblood = 2;
                    xspeed = 3;
                    yspeed = 4;
                    damage = 8;
                    armor = 0;
                    myrectangle = 73;
                    direction = "left";
                    break;
                case "ant":
                    life = 48;
                    xp = 2;
                    myblood = 2;
                    mydebris = 21;
                    xspeed = 6;
                    yspeed = 1;
                    damage = 8;
                    armor = 1;
                    myrectangle = 71;
                    direction = "left";
                    break;
                case "rockman":
                    life = 100;
                    xp = 5;
                    myblood = 6;
                    mydebris = 15;
                    xspeed = 2;
                    yspeed = 1;
                    damage = 25;
                    armor = 3;
                    myrectangle = 58;
                    direction = "left";
                    break;
                case "fireball":
                    life = 1;
                    xp = 1;
                    myblood = 6;
                    mydebris = 15;
                    xspeed = 1;
                    yspeed = 6;
                    damage = 8;
                    armor = 0;
                    myrectangle = 52;
                    direction = "left";
                    break;
                case "rolly":
                    life = 45;
                    xp = 2;
                    mydebris = 14;
                    myblood = 2;
                    xspeed = 2;
                    yspeed = 2;
                    damage = 8;
                    armor = 0;
                    myrectangle = 46;
                    direction = "left";
                    decision_helper = true;
                    break;
                case "boss1":
                    decision_helper = false;
                    xp = 500;
                    mydebris = 0;
                    myblood = 0;
                    xspeed = 3;
                    yspeed = 4;
                    life = 120;
                    damage = 10;
                    armor = 2;
                    myrectangle = 36;
                    direction = "left";
                    break;
                case "leach":
                    decision_helper = true;
                    xp = 1;
                    mydebris = 10;
                    myblood = 2;
                    xspeed = 1;
                    yspeed = 4;
                    life = 9;
                    damage = 4;
                    armor = 0;
                    myrectangle = 34;
                    direction = "left";
                    break;
                case "slimeknight":
                    decision_helper = false;
                    decision_helper2 = 0;
                    xp = 5;
                    mydebris = 9;
                    myblood = 0;
                    xspeed = 1;
                    yspeed = 4;
                    life = 12;
                    damage = 6;
                    armor = 1;
                    myrectangle = 29;
                    direction = "left";
                    break;
                case "skeleton":
                    decision_helper = false;
                    // Setting target to pos is the spawn marker that Update checks during the
                    // skeleton's fade-in.
                    target = pos;
                    xp = 5;
                    mydebris = 7;
                    myblood = 4;
                    xspeed = 3;
                    yspeed = 4;
                    life = 22;
                    damage = 6;
                    armor = 1;
                    myrectangle = 18;
                    direction = "left";
                    break;
                case "slime":
                    xp = 2;
                    mydebris = 0;
                    myblood = 0;
                    xspeed = 1;
                    yspeed = 4;
                    life = 4;
                    damage = 4;
                    armor = 0;
                    myrectangle = 0;
                    direction = "left";
                    break;
                case "smallslime":
                    xp = 1;
                    mydebris = 0;
                    myblood = 0;
                    xspeed = 1;
                    yspeed = 4;
                    life = 2;
                    damage = 1;
                    armor = 0;
                    myrectangle = 7;
                    direction = "left";
                    break;
                case "spider":
                    xp = 3;
                    mydebris = 1;
                    myblood = 2;
                    xspeed = 1;
                    yspeed = 4;
                    life = 5;
                    damage = 3;
                    armor = 0;
                    myrectangle = 14;
                    direction = "left";
                    reverse = SpriteEffects.None;
                    break;

            }
        }
        /// <summary>
        /// Runs only the opacity and frame changes of Update for six kinds, without sideways
        /// movement. It advances the same decision_time counters that Update uses.
        /// </summary>
        public void ImagesOnly()
        {
            // Skeleton and slimeknight only fade here: up 5 per call while alive and down 5 once
            // dead, stopping at 100 and 0 because flashing moves in steps of 5 from 0.
            if (type == "skeleton" || type == "slimeknight")
            {
                if (life > 0)
                {
                    if (flashing < 100)
                    {
                        flashing = flashing + 5;
                    }
                }
                else
                {
                    if (flashing > 0)
                    {
                        flashing = flashing - 5;
                    }
                }
            }
            if (type == "spider" || type == "leach")
            {
                if (life > 0)
                {
                    if (flashing < 100)
                    {
                        flashing = flashing + 5;
                    }
                }
                else
                {
                    // Dying spiders and leaches fade 3 per call here, falling and spinning only
                    // while flashing is positive. From 100 it is 1 after 33 calls and -2 on the
                    // 34th, and the next call clamps it to 0.
                    if (flashing > 0)
                    {
                        flashing = flashing - 3;
                        if (can_down)
                        {
                            pos.Y += yspeed;
                            rot += .1f;
                        }
                    }
                    else
                    {
                        flashing = 0;
                    }
                }
            }
            if (type == "smallslime")
            {
                if (life > 0)
                {
                    if (flashing < 100)
                    {
                        flashing = flashing + 5;
                    }
                    // While airborne the frame alternates 10 and 11 over a 20-tick cycle, but
                    // position is not changed here.
                    if (can_down)
                    {
                        decision_time++;
                        if (decision_time >= 20)
                        {
                            decision_time = 0;
                        }
                        if (decision_time < 10)
                        {
                            myrectangle = 10;
                        }
                        else
                        {
                            myrectangle = 11;
                        }
                    }
                    else
                    {
                        // Boxed in on both sides and below, the slime just holds its resting frame
                        // and the counter does not advance.
                        if (!can_right && !can_left && !can_down)
                        {
                            myrectangle = 7;
                        }
                        else
                        {
                            // On the ground with an open side, a 70-tick hop cycle runs: ticks 0
                            // to 39 rest at speed 0, 40 to 49 use speed 1 and 50 to 69 use speed
                            // 3. Only xspeed is set here; Update is what applies it.
                            decision_time++;
                            if (decision_time == 70)
                            {
                                decision_time = 0;
                            }

                            if (decision_time < 40)
                            {
                                myrectangle = 7;
                                xspeed = 0;
                            }
                            if (decision_time >= 40 && decision_time < 50)
                            {
                                myrectangle = 8;
                                xspeed = 1;
                            }
                            if (decision_time >= 50 && decision_time < 70)
                            {
                                xspeed = 3;
                                myrectangle = 9;
                            }
                        }
                    }
                }
                else
                {
                    // Death frames 12 and then 13 follow decision_time, which is not cleared at
                    // death, so a slime dying late in its cycle shows 13 straight away.
                    if (flashing > 0)
                    {
                        flashing = flashing - 5;
                        yspeed = 4;
                    }
                    decision_time++;
                    if (decision_time < 10)
                    {
                        myrectangle = 12;
                    }
                    else
                    {
                        myrectangle = 13;
                    }
                }
            }
            // Uses the same scheme as smallslime with frames 0 to 6, a top hop speed of 2 and
            // yspeed restored to 4 while falling.
            if (type == "slime")
            {
                if (life > 0)
                {
                    if (flashing < 100)
                    {
                        flashing = flashing + 5;
                    }
                    if (can_down)
                    {
                        yspeed = 4;
                        decision_time++;
                        if (decision_time >= 20)
                        {
                            decision_time = 0;
                        }
                        if (decision_time < 10)
                        {
                            myrectangle = 3;
                        }
                        else
                        {
                            myrectangle = 4;
                        }
                    }
                    else
                    {
                        if (!can_right && !can_left && !can_down)
                        {
                            myrectangle = 0;
                        }
                        else
                        {
                            decision_time++;
                            if (decision_time == 70)
                            {
                                decision_time = 0;
                            }

                            if (decision_time < 40)
                            {
                                myrectangle = 0;
                                xspeed = 0;
                            }
                            if (decision_time >= 40 && decision_time < 50)
                            {
                                myrectangle = 1;
                                xspeed = 1;
                            }
                            if (decision_time >= 50 && decision_time < 70)
                            {
                                xspeed = 2;
                                myrectangle = 2;
                            }
                        }
                    }
                }
                else
                {
                    if (flashing > 0)
                    {
                        flashing = flashing - 5;
                        yspeed = 4;
                    }
                    decision_time++;
                    if (decision_time < 10)
                    {
                        myrectangle = 5;
                    }
                    else
                    {
                        myrectangle = 6;
                    }
                }
            }
        }
        /// <summary>
        /// The kinds that search allies read indexes 0 to 3, so the array needs at least four
        /// entries. Index 0 is taken as the first candidate without the -100 check. Kinds with no
        /// block here, such as the bosses, ant and fish, are left unchanged by this call.
        /// </summary>
        public void Update(Vector2[] allies)
        {
            // The leach repeats a 40-tick cycle, crawling along the ground or falling when nothing
            // is below.
            if (type == "leach")
            {
                if (life > 0)
                {
                    if (flashing < 100)
                    {
                        flashing = flashing + 5;
                    }
                    decision_time++;
                    if (decision_time <= 40)
                    {
                        if (!can_down)
                        {
                            // Crawling shows frame 33 below 20, 34 up to 30, then 35.
                            if (decision_time < 20)
                            {
                                myrectangle = 33;
                            }
                            else if (decision_time > 30)
                            {
                                myrectangle = 35;
                            }
                            else
                            {
                                myrectangle = 34;
                            }
                            // Blocked on the left, the leach turns right, and the right check that
                            // follows can move it in the same tick. Blocked on the right, it turns
                            // left and waits for the next tick to move.
                            if (direction == "left")
                            {
                                if (can_left)
                                {
                                    pos.X -= xspeed;
                                    reverse = SpriteEffects.None;
                                }
                                else
                                {
                                    direction = "right";
                                }
                            }
                            if (direction == "right")
                            {
                                if (can_right)
                                {
                                    pos.X += xspeed;
                                    reverse = SpriteEffects.FlipHorizontally;
                                }
                                else
                                {
                                    direction = "left";
                                }
                            }
                        }
                        else
                        {
                            // Falling alternates frames 35 and 34 every 5 ticks while dropping by
                            // yspeed.
                            if (decision_time % 10 < 5)
                            {
                                myrectangle = 35;
                            }
                            else
                            {
                                myrectangle = 34;
                            }
                            pos.Y += yspeed;
                        }
                        // Resetting at 40 keeps the counter in 0 to 40, so the enclosing test
                        // always passes.
                        if (decision_time == 40)
                        {
                            decision_time = 0;
                        }
                    }
                }
                else
                {
                    // The dying leach fades 5 per tick without a clamp and tumbles down while
                    // can_down holds.
                    if (flashing > 0)
                    {
                        flashing = flashing - 5;
                    }
                    if (can_down)
                    {
                        pos.Y += yspeed;
                        rot -= .1f;
                    }
                }
            }
            // The slimeknight idles until engaged, then walks toward the nearest ally, retargets
            // every 120 ticks and stops sideways motion on ticks with nothing below.
            if (type == "slimeknight")
            {
                if (life > 0)
                {
                    // The first fade-in tick already sets decision_helper, so a newly reset knight
                    // goes straight to the walking branch.
                    if (flashing < 100)
                    {
                        flashing += 5;
                        decision_helper = true;
                    }
                    decision_time++;
                    // Idle branch: every 50 ticks the nearest ally is found. One within 500 units
                    // engages the knight; otherwise target.X is pinned to pos.X, so direction
                    // becomes "right".
                    if (decision_helper == false)
                    {
                        if (decision_time > 50)
                        {
                            decision_time = 0;
                            target = allies[0];
                            // Nearest-ally search: it starts from allies[0], then takes any of
                            // slots 1 to 3 that is occupied (X not -100) and strictly closer, so
                            // ties keep the lower index.
                            float closest = Vector2.Distance(pos, allies[0]);
                            for (int i = 1; i < 4; i++)
                            {
                                if (allies[i].X != -100 && Vector2.Distance(pos, allies[i]) < closest)
                                {
                                    closest = Vector2.Distance(pos, allies[i]);
                                    target = allies[i];
                                }
                            }
                            closest = Vector2.Distance(pos, target);
                            if (closest < 500)
                            {
                                decision_helper = true;
                            }
                            if (decision_helper == false)
                            {
                                target.X = pos.X;
                            }
                            // As with the skeleton, a target to the left sets "left", and the
                            // chase code below moves left when direction is "left".
                            if (target.X < pos.X)
                            {
                                direction = "left";
                            }
                            else
                            {
                                direction = "right";
                            }
                        }
                    }
                    else
                    {

                        // Walking frames run 29, 30, 31, 30 for 10 ticks each over a 40-tick
                        // period. For example, decision_time 57 gives 57 % 40 = 17, which is frame
                        // 30.
                        if (decision_time%40<10)
                        {
                            myrectangle = 29;
                        }
                        else if (decision_time % 40 < 20)
                        {
                            myrectangle = 30;
                        }
                        else if (decision_time % 40 < 30)
                        {
                            myrectangle = 31;
                        }
                        else myrectangle = 30;
                        // Every 120 ticks the knight retargets. An ally more than 500 away clears
                        // direction, so the knight stands and only turns to face the target.
                        if (decision_time > 120)
                        {
                            decision_time = 0;
                            target = allies[0];
                            float closest = Vector2.Distance(pos, allies[0]);
                            for (int i = 1; i < 4; i++)
                            {
                                if (allies[i].X != -100 && Vector2.Distance(pos, allies[i]) < closest)
                                {
                                    closest = Vector2.Distance(pos, allies[i]);
                                    target = allies[i];
                                }
                            }
                            if (target.X < pos.X)
                            {
                                direction = "left";
                            }
                            else
                            {
                                direction = "right";
                            }
                            if (closest > 500)
                            {
                                direction = "";
                            }
                        }
                        // Edge check: with can_down true, a step right is allowed only when
                        // decision_helper2 is 1 and a step left only when it is 0, which is one
                        // tick after an unsupported tick facing the other way; otherwise the
                        // matching can_ flag is cleared. Ground sets 3, which matches neither, so
                        // facing an edge from solid ground blocks the step.
                        if (direction == "right")
                        {
                            if (can_down)
                            {
                                if (decision_helper2 == 1)
                                {
                                    decision_helper2 = 0;
                                }
                                else
                                {
                                    // This overwrites the caller's flag, which stays false until
                                    // something outside this class sets it again.
                                    can_right = false;
                                    decision_helper2 = 0;
                                }
                            }
                            else
                            {
                                decision_helper2 = 3;
                            }
                            // Here moving right uses no flip and moving left flips, the opposite
                            // of the leach and slime blocks.
                            reverse = SpriteEffects.None;
                            if (can_right)
                            {
                                pos.X += xspeed;
                            }
                        }
                        else if (direction == "left")
                        {
                            if (can_down)
                            {
                                if (decision_helper2 == 0)
                                {
                                    decision_helper2 = 1;
                                }
                                else
                                {
                                    can_left = false;
                                    decision_helper2 = 1;
                                }
                            }
                            else
                            {
                                decision_helper2 = 3;
                            }
                            reverse = SpriteEffects.FlipHorizontally;
                            if (can_left)
                            {
                                pos.X -= xspeed;
                            }
                        }
                        else
                        {
                            // With direction cleared, the knight stays put and only turns to face
                            // target.
                            if (target.X < pos.X)
                            {
                                reverse = SpriteEffects.None;
                            }
                            else
                            {
                                reverse = SpriteEffects.FlipHorizontally;
                            }
                        }
                    }
                }
                else
                {
                    // There is no lower clamp: flashing drops 5 per tick, and active clears once
                    // it reaches 0 or below, 20 ticks from 100.
                    flashing = flashing - 5;
                    if (flashing <= 0)
                    {
                        active = false;
                    }
                }
            }
            // The skeleton alternates between walking toward the nearest ally while decision_time
            // is below 300 and climbing from 300 to 480.
            if (type == "skeleton")
            {
                // Ticks per walk frame. Derived from it are 90, the retarget threshold, and 70,
                // the value held while falling.
                int decision_multiplier = 10;

                // This runs even after death. While fading in with target still equal to pos,
                // decision_time is forced to 10 * 10 - 10 = 90, so the first grounded tick counts
                // to 91 and retargets at once.
                if (flashing < 100)
                {
                    flashing = flashing + 5;
                    if (target == pos)
                    {
                        decision_time = (decision_multiplier * 10) - decision_multiplier;
                    }
                }
                if (life > 0)
                {
                    // An alive skeleton still fading in is marked engaged, so the later range
                    // check can only keep it engaged.
                    if (flashing < 100)
                    {
                        decision_helper = true;
                    }
                    if (decision_time < 300)
                    {
                        // While falling, the first tick snaps to frame 18 without moving. Later
                        // ticks drop by yspeed and hold decision_time at 70, and because target.X
                        // follows pos.X, after landing it stands about 21 ticks until the counter
                        // passes 90 and a target is chosen.
                        if (can_down)
                        {
                            target.X = pos.X;
                            if (myrectangle != 18)
                            {
                                myrectangle = 18;
                            }
                            else
                            {
                                decision_time = (decision_multiplier * 10) - decision_multiplier-20;
                                pos.Y += yspeed;
                            }
                        }
                        else
                        {
                            if (target.X != pos.X)
                            {
                                if (direction == "right")
                                {
                                    if (can_right)
                                    {
                                        // decision_time 0 to 90 maps to frames 19 to 28 by whole
                                        // tens. For example, 47 gives 19 + (47 - 7) / 10 = 23.
                                        myrectangle = 19 + ((decision_time - (decision_time % decision_multiplier)) / decision_multiplier);
                                        pos.X += xspeed;
                                    }
                                    else
                                    {
                                        // Blocked sideways, decision_time jumps to 300, which
                                        // selects the climbing branch from the next tick.
                                        decision_time = 300;
                                    }
                                    reverse = SpriteEffects.FlipHorizontally;
                                }
                                else
                                {
                                    if (can_left)
                                    {
                                        myrectangle = 19 + ((decision_time - (decision_time % decision_multiplier)) / decision_multiplier);
                                        pos.X -= xspeed;
                                    }
                                    else
                                    {
                                        decision_time = 300;
                                    }
                                    reverse = SpriteEffects.None;
                                }
                            }
                            decision_time++;
                            // The upper bound keeps the climbing values of 300 and above from
                            // triggering a retarget.
                            if (decision_time > (decision_multiplier * 10) - decision_multiplier && decision_time < 300)
                            {
                                decision_time = 0;
                                target = allies[0];
                                float closest = Vector2.Distance(pos, allies[0]);
                                for (int i = 1; i < 4; i++)
                                {
                                    if (allies[i].X != -100 && Vector2.Distance(pos, allies[i]) < closest)
                                    {
                                        closest = Vector2.Distance(pos, allies[i]);
                                        target = allies[i];
                                    }
                                }
                                // The distance is recomputed to the chosen target before the
                                // 500-unit engagement test.
                                closest = Vector2.Distance(pos, target);
                                if (closest < 500)
                                {
                                    decision_helper = true;
                                }
                                // Without engagement, target.X equals pos.X, so the walk step
                                // above is skipped and the skeleton stands.
                                if (decision_helper == false)
                                {
                                    target.X = pos.X;
                                }
                                if (target.X > pos.X)
                                {
                                    direction = "right";
                                }
                                else
                                {
                                    direction = "left";
                                }
                            }
                        }
                    }
                    else
                    {
                        // Climbing counts from 301 up to 480, rising by yspeed with frame 26 and
                        // drifting sideways where open. A ceiling, where can_up is false, or
                        // passing 480 returns decision_time to 0 and to walking, so one climb
                        // lasts at most 180 ticks.
                        decision_time++;
                        if (decision_time <= 480)
                        {
                            myrectangle = 26;
                            if (can_up)
                            {
                                pos.Y -= yspeed;
                            }
                            else
                            {
                                decision_time = 0;
                            }
                            if (direction == "right" && can_right)
                            {
                                pos.X += xspeed;
                                decision_time = decision_time + 0;
                            }
                            if (direction == "left" && can_left)
                            {
                                pos.X -= xspeed;
                                decision_time = decision_time + 0;
                            }
                        }
                        else
                        {
                            decision_time = 0;
                        }
                    }

                }
                else
                {
                    // Dead skeletons are deactivated at once, with no fade.
                    active = false;
                }
            }
            // The spider stays in place here and repeats a 121-tick cycle: frame 14 for ticks 0 to
            // 39, 16 for 40 to 59, 15 for 60 to 109 and 17 for 110 to 120. At tick 110 it stores
            // the nearest ally in target.
            if (type == "spider")
            {
                if (life > 0)
                {
                    if (flashing < 100)
                    {
                        flashing = flashing + 5;
                    }
                    decision_time++;
                    if (decision_time == 110)
                    {
                        // Uses the same nearest-ally search as the knight and skeleton, starting
                        // from allies[0] and skipping empty slots among 1 to 3.
                        Vector2 closest_ally = allies[0];
                        float closest = Vector2.Distance(pos, allies[0]);
                        for (int i = 1; i < 4; i++)
                        {
                            if (allies[i].X != -100 && Vector2.Distance(pos, allies[i]) < closest)
                            {
                                closest = Vector2.Distance(pos, allies[i]);
                                closest_ally = allies[i];
                            }
                        }
                        if (closest_ally.X == -100)
                        {
                            closest_ally = allies[0];
                        }
                        target = closest_ally;
                    }
                    if (decision_time > 120)
                    {
                        decision_time = 0;
                    }
                    if (decision_time < 40)
                    {
                        myrectangle = 14;
                    }
                    if (decision_time >= 40 && decision_time < 60)
                    {
                        myrectangle = 16;
                    }
                    if (decision_time >= 60 && decision_time < 110)
                    {
                        myrectangle = 15;
                    }
                    if (decision_time >= 110)
                    {
                        myrectangle = 17;
                    }
                }
                else
                {
                    // The dying spider fades 5 per tick while falling and spinning. active clears
                    // on the first tick after flashing reaches 0, which is the 21st tick from 100.
                    if (flashing > 0)
                    {
                        flashing = flashing - 5;
                        if (can_down)
                        {
                            pos.Y += yspeed;
                            rot += .1f;
                        }

                    }
                    else
                    {
                        active = false;
                    }
                }
            }
            // The smallslime uses the same frame and hop logic as in ImagesOnly, plus the actual
            // falling and sideways movement.
            if (type == "smallslime")
            {
                if (life > 0)
                {
                    if (flashing < 100)
                    {
                        flashing = flashing + 5;
                    }
                    if (can_down)
                    {
                        // Falls by the current yspeed; unlike the slime block, yspeed is not reset
                        // here while alive.
                        pos.Y += yspeed;


                        decision_time++;
                        if (decision_time >= 20)
                        {
                            decision_time = 0;
                        }
                        if (decision_time < 10)
                        {
                            myrectangle = 10;
                        }
                        else
                        {
                            myrectangle = 11;
                        }
                    }
                    else
                    {
                        if (!can_right && !can_left && !can_down)
                        {
                            myrectangle = 7;
                        }
                        else
                        {
                            decision_time++;
                            if (decision_time == 70)
                            {
                                decision_time = 0;
                            }

                            if (decision_time < 40)
                            {
                                myrectangle = 7;
                                xspeed = 0;
                            }
                            if (decision_time >= 40 && decision_time < 50)
                            {
                                myrectangle = 8;
                                xspeed = 1;
                            }
                            if (decision_time >= 50 && decision_time < 70)
                            {
                                xspeed = 3;
                                myrectangle = 9;
                            }

                            // The all-blocked case was handled above, so at least one side is open
                            // here. These two checks leave direction pointing at an open side.
                            if (!can_left) direction = "right";
                            if (!can_right) direction = "left";
                            if (direction == "right")
                            {
                                if (can_right)
                                    pos.X += xspeed;
                                // Moving right uses the flipped sprite and moving left the plain
                                // one.
                                reverse = SpriteEffects.FlipHorizontally;
                            }
                            else
                            {
                                if (can_left)
                                    pos.X -= xspeed;
                                reverse = SpriteEffects.None;
                            }
                        }
                    }
                }
                else
                {
                    // The dying slime fades, falls and shows death frames, and is removed once
                    // decision_time passes 20. The counter is not cleared at death, so one killed
                    // at tick 45 of its hop goes to 46, shows frame 13 and is deactivated on that
                    // first dying tick, while one killed at 0 shows frame 12 for 9 ticks and is
                    // removed at 21.
                    if (flashing > 0)
                    {
                        flashing = flashing - 5;
                        yspeed = 4;
                    }
                    if (can_down)
                    {
                        pos.Y += yspeed;
                    }
                    decision_time++;
                    if (decision_time < 10)
                    {
                        myrectangle = 12;
                    }
                    else
                    {
                        myrectangle = 13;
                    }
                    if (decision_time > 20)
                    {
                        active = false;
                    }
                }
            }
            // Uses the same scheme as smallslime, but yspeed is reset to 4 while falling, the
            // frames are 0 to 6 and the fastest hop step is 2.
            if (type == "slime")
            {
                if (life > 0)
                {
                    if (flashing < 100)
                    {
                        flashing = flashing + 5;
                    }
                    if (can_down)
                    {
                        yspeed = 4;
                        pos.Y += yspeed;
                        decision_time++;
                        if (decision_time >= 20)
                        {
                            decision_time = 0;
                        }
                        if (decision_time < 10)
                        {
                            myrectangle = 3;
                        }
                        else
                        {
                            myrectangle = 4;
                        }
                    }
                    else
                    {
                        if (!can_right && !can_left && !can_down)
                        {
                            myrectangle = 0;
                        }
                        else
                        {
                            // A hop cycle lasts 70 ticks: for example, at decision_time 45 the
                            // slime moves 1 unit per tick with frame 1, and from 50 to 69 it moves
                            // 2.
                            decision_time++;
                            if (decision_time == 70)
                            {
                                decision_time = 0;
                            }


                            if (decision_time < 40)
                            {
                                myrectangle = 0;
                                xspeed = 0;
                            }
                            if (decision_time >= 40 && decision_time < 50)
                            {
                                myrectangle = 1;
                                xspeed = 1;
                            }
                            if (decision_time >= 50 && decision_time < 70)
                            {
                                xspeed = 2;
                                myrectangle = 2;
                            }

                            if (!can_left) direction = "right";
                            if (!can_right) direction = "left";
                            if (direction == "right")
                            {
                                if (can_right)
                                    pos.X += xspeed;
                                reverse = SpriteEffects.FlipHorizontally;
                            }
                            else
                            {
                                if (can_left)
                                    pos.X -= xspeed;
                                reverse = SpriteEffects.None;
                            }
                        }
                    }
                }
                else
                {
                    if (flashing > 0)
                    {
                        flashing = flashing - 5;
                        yspeed = 4;
                    }
                    if (can_down)
                    {
                        pos.Y += yspeed;
                    }
                    decision_time++;
                    if (decision_time < 10)
                    {
                        myrectangle = 5;
                    }
                    else
                    {
                        myrectangle = 6;
                    }
                    // Removal here follows the counter rather than flashing, so the fade may be
                    // incomplete when active clears.
                    if (decision_time > 20)
                    {
                        active = false;
                    }
                }
            }
        }
    }
}
