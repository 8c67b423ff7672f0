/*
 * Runs one frame of trial-mode play for the local player. First it advances the trial pages and,
 * once they are done, leaves trial mode and empties the special and perk slots. Then it applies
 * special abilities and their timed effects, moves the player against the block map with gravity
 * and jumping, aims, fires and reloads, and checks bullets against blocks. Last come the
 * once-per-second timers, the flag scoring, and the blood and debris updates. Every step reads and
 * writes shared Game1 fields. It compares the `current` and `old` gamepad states for press edges,
 * so both must already hold this frame's and the previous frame's input.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace blockops
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Most counters here change once per call, so their lengths are in frames. Only the block
        /// guarded by current_timer runs on a scaled one-second tick. A "press" means the button is
        /// down in `current` and up in `old`. Holding a button therefore fires once, not every
        /// frame.
        /// </summary>
        public void updateTrial(GameTime gameTime)
        {
            // The fade rises 0.01 per frame, so from 0 it reaches 1 after about 100 frames. It has
            // no clamp, so it can settle a hair above 1.
            if (trial_fade_in < 1)
            {
                trial_fade_in += 0.01f;
            }

            // While wait_on_A is set, the first A press only clears it and does not change the
            // page. Each later press moves trial_display on by 3 and restarts the fade. If it
            // starts at 0, the fifth such press brings it to 15, which passes the limit of 14
            // checked below.
            if (current.Buttons.A == ButtonState.Pressed && old.Buttons.A == ButtonState.Released)
            {
                if (wait_on_A)
                {
                    wait_on_A = false;
                }
                else
                {
                    trial_display += 3;
                    trial_fade_in = 0;
                }
            }

            // This check runs on every frame that trial_display stays above 14, so the slots are
            // cleared again each time. A value of -1 marks an empty slot, and the activation
            // checks below skip any slot holding -1.
            if (trial_display > 14)
            {
                //end the trial mode
                is_trial = false;

                special1 = -1;
                special2 = -1;
                perk1 = -1;
                perk2 = -1;
            }

            // The else-if means at most one special starts per frame. If slot 1 (X or left
            // shoulder) meets its whole condition, slot 2 (B or right shoulder) is not checked
            // that frame. Use_Special takes the cooldown and timer by ref, so it writes the slot's
            // own counters directly.
            if (life > 0 && back_to_main_menu == false)
            {
                if (special1_cooldown == 0 && special1_timer==0 && special1 != -1 && ((current.Buttons.X == ButtonState.Pressed && old.Buttons.X == ButtonState.Released) || (current.Buttons.LeftShoulder == ButtonState.Pressed  && old.Buttons.LeftShoulder == ButtonState.Released)))
                {
                    // Specials 9 and 0 are refused while sword_timer or laser_timer is still above
                    // zero, even with this slot's cooldown clear. So an effect already running,
                    // for example one started from the other slot, is not started a second time.
                    if (!((special1 == 9 && sword_timer != 0) || (special1 == 0 && laser_timer != 0)))
                    {
                        Use_Special(ref special1_cooldown, ref special1_timer, special1);
                    }
                }
                else if (special2_cooldown == 0 && special2_timer == 0 && special2 != -1 && ((current.Buttons.B == ButtonState.Pressed && old.Buttons.B == ButtonState.Released) || (current.Buttons.RightShoulder == ButtonState.Pressed  && old.Buttons.RightShoulder == ButtonState.Released)))
                {
                    // This is the same guard as for slot 1: special 9 waits for sword_timer and
                    // special 0 waits for laser_timer to reach zero.
                    if (!((special2 == 9 && sword_timer != 0) || (special2 == 0 && laser_timer != 0)))
                    {
                        Use_Special(ref special2_cooldown, ref special2_timer, special2);
                    }
                }
            }

            if (laser_timer > 0)
            {
                // While the laser is active, the gun sprite switches between images 22 and 23.
                // `laser_image_timer` wraps back to 0 once it passes 20, so the
                // switch repeats in a loop.
                laser_image_timer += 1;
                // The counter goes up before it is tested, so values 1 to 9 show image 22.
                if (laser_image_timer < 10)
                {
                    mygun.image = 22;
                }
                else
                {
                    mygun.image = 23;
                }

                // The wrap comes after the image is chosen, so the frame where the counter reaches
                // 21 still shows 23. The loop is 9 frames of image 22 and then 12 frames of image
                // 23.
                if (laser_image_timer > 20)
                {
                    laser_image_timer = 0;
                }
            }

            if (sword_timer > 0)
            {
                // The head stays forced to 1 for as long as the sword runs. It goes back to the
                // saved head in the per-second block when sword_timer is at 1.
                myhead = 1;

                // The sword animation counter wraps at 25. The if/else chain below goes from
                // the highest threshold to the lowest, so only the first matching band picks the
                // frame.
                sword_image_timer++;
                // The wrap is tested before the frame is picked, so a counter of 26 becomes 0 and
                // shows image 21. The bands are 0–5 for image 21, 6–10 for 20, 11–15 for 19, 16–20
                // for 18 and 21–25 for 17.
                if (sword_image_timer > 25)
                {
                    sword_image_timer = 0;
                }

                if (sword_image_timer > 20)
                {
                    mygun.image = 17;
                }
                else if (sword_image_timer > 15)
                {
                    mygun.image = 18;
                }
                else if (sword_image_timer > 10)
                {
                    mygun.image = 19;
                }
                else if (sword_image_timer > 5)
                {
                    mygun.image = 20;
                }
                else
                {
                    mygun.image = 21;
                }

                // ammo_reload is cleared on every sword frame, so the reload-animation branch
                // further down does not run while the sword is out.
                ammo_reload = false;
                // The trigger handler further down sets this to 1 to start a swing. Zero means no
                // swing is in progress.
                if (sword_attack_timer > 0)
                {
                    // Once a swing has started (set to 1 when the trigger is pulled), it counts up
                    // each frame. It returns to 0 after passing 50, which ends the
                    // swing.
                    sword_attack_timer++;
                    // In the frame where the counter passes 50 it becomes 0, and the hit test
                    // below still runs on that 0. A swing that starts at 1 therefore makes hits at
                    // 5, 10, …, 50 and again at 0, which is 11 hits. The sound plays at 25, 50 and
                    // 0.
                    if (sword_attack_timer > 50)
                    {
                        sword_attack_timer = 0;
                    }

                    // A sword hit is spawned every 5th frame of the swing. The sound plays only on
                    // frames that are also a multiple of 25.
                    if (sword_attack_timer % 5 == 0)
                    {
                        // Because 25 is a multiple of 5, the sound check only ever sees frames
                        // that already passed the every-5th-frame check.
                        if (sword_attack_timer % 25 == 0)
                        {
                            play_sound_nearby(2, bodypos);
                        }
                        // The hit appears 10 px ahead of the gun on the side it faces, as bullet
                        // type 3 with speed 0 and damage 100. When the gun is flipped, 3.14 (about
                        // π) is added to gunrot so the angle points the other way.
                        if (gun_reverse == SpriteEffects.None)
                        {
                            Add_Bullet(3, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y), gunrot, 0, SpriteEffects.None, 100, "player");
                        }
                        else
                        {
                            Add_Bullet(3, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y), 3.14f + gunrot, 0, SpriteEffects.None, 100, "player");
                        }
                    }
                }
            }

            if (hot_timer > 0)
            {
                // The counter rises to 16, resets, and drops a type 8 bullet 20 px below the body.
                // That gives one bullet every 16 frames while hot_timer is running.
                fire_release_timer++;
                if (fire_release_timer > 15)
                {
                    fire_release_timer = 0;
                    Add_Bullet(8, new Vector2(bodypos.X, bodypos.Y + 20), 0, 0, reverse, 50, "player");
                }
            }

            if (buzzsaw_timer > 0)
            {
                buzzsaw_release_timer += 1;
                // The counter counts 1 to 35 and becomes 0 when it would reach 36. The %5 test
                // below then fires at 0, 5, …, 35, which is eight shots in each 36-frame cycle.
                if (buzzsaw_release_timer > 35)
                {
                    buzzsaw_release_timer = 0;
                }

                if (buzzsaw_release_timer % 5 == 0)
                {
                    // The shot index times 0.785 (about π/4) turns the eight shots into a full
                    // circle of 45° steps. For example, a counter of 15 gives 15/5 = 3, and 3 ×
                    // 0.785 = 2.355 rad. A counter of 0 gives angle 0.
                    float angle = (buzzsaw_release_timer - buzzsaw_release_timer % 5) / 5 * 0.785f;

                    Add_Bullet(4, bodypos, angle, 15, SpriteEffects.None, 100, "player");
                }
            }

            if (double_damage > 0)
            {
                double_damage -= 1;
                // Damage is set to twice damagemax on every frame the counter is above zero.
                // Nothing in this method sets it back when the counter reaches zero.
                damage = damagemax * 2;
                // A marker is drawn above the head on every 5th remaining frame, but only while
                // the player is alive.
                if (double_damage % 5 == 0)
                {
                    if (life > 0)
                    {
                        Add_Debris(31, new Vector2(bodypos.X, bodypos.Y - 20));
                    }
                }
            }

            if (double_armor > 0)
            {
                double_armor -= 1;
                // armor is set to twice armormax on every frame the counter is above zero, in the
                // same way as double damage. Debris 50 marks the effect every 5th frame.
                armor = armormax * 2;
                if (double_armor % 5 == 0)
                {
                    if (life > 0)
                    {
                        Add_Debris(50, new Vector2(bodypos.X, bodypos.Y - 20));
                    }
                }
            }

            if (backup > 0)
            {
                backup -= 1;
                // A backup shot fires on every 10th remaining frame. Its base damage is 85% of
                // damage, floored at 1. For example, damage 10 gives (int)8.5 = 8.
                if (backup % 10 == 0)
                {
                    int this_damage = (int)(damage * 0.85f);
                    if (this_damage < 1)
                    {
                        this_damage = 1;
                    }
                    if (passive_amounts[4] > 0)
                    {
                        // R.Next(0,101) returns 0 to 100, so the bonus lands in
                        // passive_amounts[4]+1 out of 101 draws. When it lands, 1.5× is added on
                        // top, so 8 becomes 8 + 12 = 20. If the 1.5× part would be 1 or less, 1 is
                        // added instead.
                        if (R.Next(0,101)<=passive_amounts[4])
                        {
                        if ((int)(this_damage * 1.5f) > 1)
                        {
                            this_damage +=(int)(this_damage * 1.5f);
                        }
                        else
                        {
                            this_damage += 1;
                        }
                        }
                    }
                    // The base angle is 0.7 rad when reverse is FlipHorizontally and 2.4 rad
                    // otherwise. R.Next(-3,4) adds a random offset from -0.3 to +0.3 in steps of
                    // 0.1.
                    float angle = 0;
                    if (reverse == SpriteEffects.FlipHorizontally)
                    {
                        angle = 0.7f;
                        angle += R.Next(-3, 4) * 0.1f;
                    }
                    else
                    {
                        angle = 2.4f;
                        angle += R.Next(-3, 4) * 0.1f;
                    }
                    if (life > 0)
                    {
                        // The bullet starts 100 px above the body with speed 10 and the damage
                        // worked out above. The same numbers go into packet 11 below.
                        Add_Bullet(16, new Vector2(bodypos.X, bodypos.Y - 100), angle, 10, SpriteEffects.None, this_damage, "player");

                        // The packet is only written when a gamer profile exists and Guide does
                        // not report trial mode. It is written for the local gamer whose
                        // ToString() matches myGamer.Gamertag. This code puts the bytes in
                        // packetWriter but does not send them.
                        if (myGamer != null && Guide.IsTrialMode == false)
                        {
                            try
                            {
                                
                                // If networkSession is null, reading LocalGamers throws and the
                                // catch below runs. The same happens for any error while writing.
                                // Every such failure is treated as the host having left.
                                foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                                {
                                    if (gamer.ToString() == myGamer.Gamertag)
                                    {
                                        // Packet type 11 is laid out as: position X and Y as
                                        // half-precision floats, the angle scaled to a byte
                                        // (radians × 256 / 2π), then the damage as a ushort.
                                        // Receivers must read the fields in exactly this order.
                                        packetWriter.Write(((byte)11));
                                        var halfSingle = new HalfSingle(bodypos.X);
                                        packetWriter.Write(halfSingle.PackedValue);
                                        halfSingle = new HalfSingle(bodypos.Y - 100);
                                        packetWriter.Write(halfSingle.PackedValue);
                                        float anglePacket = 0;
                                        // The angle is scaled to a byte, and the cast drops the
                                        // fraction. For example, 2.4 × 256 = 614.4, and 614.4 /
                                        // 6.2832 ≈ 97.8, which is written as 97.
                                        anglePacket = angle * 256;
                                        anglePacket /= (float)(Math.PI * 2.0);
                                        packetWriter.Write((byte)anglePacket);
                                        // The damage is cut down to an unsigned 16-bit value to
                                        // match the reader's field width.
                                        packetWriter.Write((ushort)this_damage);

                                    }
                                }
                            }
                            catch
                            {
                                // After losing the session, the player returns to the main menu.
                                // The pose, level, menu and banner state are reset, the session is
                                // disposed and dropped, and a save is requested if a storage
                                // device is known.
                                host_left = true;

                                //initial showings
                                bodypos = new Vector2(250, 150);
                                // Leg, head and gun positions are offsets added to bodypos
                                // elsewhere, so these values put the parts back into their default
                                // standing pose.
                                legpos = new Vector2(-2, -8);
                                headpos = new Vector2(0, 0);
                                gunpos = new Vector2(0, 0);
                                reverse = SpriteEffects.None;
                                gun_reverse = SpriteEffects.None;
                                prompt_me = false;
                                menu_transition = 100;
                                back_to_main_menu = true;

                                current_level = 1;
                                menu = true;
                                item_warning = false;

                                show_level = 0;
                                show_level_background = 0;
                                show_level_text = 0;
                                game_over = false;

                                if (networkSession != null)
                                {
                                    networkSession.Dispose();
                                    // Update does not move on until the session reports itself
                                    // disposed. Only then is the field set to null.
                                    while (networkSession.IsDisposed == false)
                                    {
                                    }
                                    networkSession = null;
                                }

                                if (know_device == true)
                                {
                                    // This only raises GameSaveRequested and resets is_saving. The
                                    // save itself is not carried out in this method.
                                    GameSaveRequested = true;
                                    is_saving = 0;
                                }

                            }
                        }
                    }
                }
            }

            if (aoe > 0)
            {
                aoe -= 1;
                // An area shot fires on every 5th remaining frame of aoe, from the body centre, as
                // bullet type 4 at speed 10.
                if (aoe % 5 == 0)
                {
                    // This base damage has no floor of 1. With damage 1 it becomes (int)0.85 = 0,
                    // and only the bonus branch can raise it to 1.
                    int this_damage = (int)(damage * 0.85f);
                    if (passive_amounts[4] > 0)
                    {
                        if (R.Next(0,101)<=passive_amounts[4])
                        {
                        if ((int)(this_damage * 1.5f) > 1)
                        {
                            // The bonus here adds half rather than one and a half times. For
                            // example, a base of 8 becomes 8 + 4 = 12.
                            this_damage +=(int)(this_damage * 0.5f);
                        }
                        else
                        {
                            this_damage += 1;
                        }
                        }
                    }
                    float angle = 0;
                    // The angle is (aoe % 100) × 0.06 rad. Only multiples of 5 reach this line, so
                    // the angle steps by 0.3 rad per shot and shrinks as aoe counts down. For
                    // example, aoe 45 gives 2.7 rad, and aoe 100 gives 0.
                    angle = ((aoe % 100) * 6) * 0.01f;
                    if (life > 0)
                    {
                        // This is the same firing rule as the backup shot: the shot only fires
                        // while the player is alive, and packet 12 sends the same values.
                        Add_Bullet(4, bodypos, angle, 10, SpriteEffects.None, this_damage, "player");

                        if (myGamer != null && Guide.IsTrialMode == false)
                        {
                            try
                            {
                                foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
                                {
                                    if (gamer.ToString() == myGamer.Gamertag)
                                    {
                                        // Packet type 12 uses the same layout as type 11, but the Y
                                        // value has no -100 offset.
                                        packetWriter.Write(((byte)12));
                                        var halfSingle = new HalfSingle(bodypos.X);
                                        packetWriter.Write(halfSingle.PackedValue);
                                        halfSingle = new HalfSingle(bodypos.Y);
                                        packetWriter.Write(halfSingle.PackedValue);
                                        float anglePacket = 0;
                                        anglePacket = angle * 256;
                                        anglePacket /= (float)(Math.PI * 2.0);
                                        packetWriter.Write((byte)anglePacket);
                                        packetWriter.Write((ushort)this_damage);
                                    }
                                }
                            }
                            catch
                            {
                                // This recovery is the same as for a failed packet 11: go back to
                                // the menu, reset the player, dispose the session and request a
                                // save.
                                host_left = true;

                                //initial showings
                                bodypos = new Vector2(250, 150);
                                // These are the same default part offsets as in the packet 11
                                // recovery.
                                legpos = new Vector2(-2, -8);
                                headpos = new Vector2(0, 0);
                                gunpos = new Vector2(0, 0);
                                reverse = SpriteEffects.None;
                                gun_reverse = SpriteEffects.None;
                                prompt_me = false;
                                menu_transition = 100;
                                back_to_main_menu = true;

                                current_level = 1;
                                menu = true;
                                item_warning = false;

                                show_level = 0;
                                show_level_background = 0;
                                show_level_text = 0;
                                game_over = false;

                                if (networkSession != null)
                                {
                                    networkSession.Dispose();
                                    while (networkSession.IsDisposed == false)
                                    {
                                    }
                                    networkSession = null;
                                }

                                if (know_device == true)
                                {
                                    GameSaveRequested = true;
                                    is_saving = 0;
                                }
                            }
                        }
                    }
                }
            }

            if (ice_block > 0)
            {
                // ice_block is also read below, where it blocks walking, gravity, jumping and
                // aiming until it runs out.
                ice_block -= 1;
            }

            if (shield > 0)
            {
                // Like ice_block, these effect counters only count down here. Their effects are
                // not read anywhere in this method.
                shield -= 1;
            }

            if (vanish > 0)
            {
                vanish -= 1;
            }

            if (fire_dash > 0)
            {
                fire_dash -= 1;
            }

            if (life > 0)
            {
                // myspeed is saved here and restored at the end of this block. The boosts below
                // therefore last one frame and do not pile up. Any new early exit from this block
                // would leave the boosted speed in place.
                temp_speed = myspeed;
                if (hot_timer > 0)
                {
                    // While hot_timer runs, walking is 6 px faster per frame.
                    myspeed += 6;
                }

                // With perk 10, speed goes up by 1 when life is below 80, and by 1
                // more when life is below 50.
                if (perkCheck(10))
                {
                    // Both checks can hold at once, so with life under 50 the perk adds 2 in
                    // total.
                    if (life < 80)
                    {
                        myspeed += 1;
                    }
                    if (life < 50)
                    {
                        myspeed += 1;
                    }
                }

                if (sword_attack_timer > 0)
                {
                    // Speed during a swing rises and then falls: frames 1–9 add 6, 10–19 add 8,
                    // 20–29 add 6, 30–39 add 2, and 40–50 take 1 away.
                    if (sword_attack_timer < 10)
                    {
                        myspeed += 6;
                    }
                    else if (sword_attack_timer < 20)
                    {
                        myspeed += 8;
                    }
                    else if (sword_attack_timer < 30)
                    {
                        myspeed += 6;
                    }
                    else if (sword_attack_timer < 40)
                    {
                        myspeed += 2;
                    }
                    else
                    {
                        myspeed -= 1;
                    }
                }

                if (jump_time == 0)
                {
                    // When not jumping, the player is assumed to be falling, and fall_damage
                    // counts the frames. The collision pass below clears falling when the body
                    // rests on a block, and landing resets the count. So on flat ground the count
                    // goes 1 and back to 0 every frame.
                    falling = true;

                    fall_damage += 1;
                }

                // The collision pass can only clear these flags. The walking code further down
                // checks them before moving bodypos.
                move_left = true;
                move_right = true;

                // temppos is a probe of where the body would be after this frame's walk, gravity
                // and jump steps. The collision tests use it, but their corrections are applied to
                // bodypos. The real horizontal move happens later, and only if the matching move
                // flag is still set.
                Vector2 temppos = bodypos;

                // The body box reaches x = 15 px to each side, y = 22 px below the body point, and
                // 2y = 44 px above it.
                int x = 15;
                int y = 22;

                if (ice_block <= 0)
                {
                    // The stick has a dead zone of 0.24 in each direction, and the same threshold
                    // is used for walking further down.
                    if (current.ThumbSticks.Left.X >= 0.24f)
                    {
                        temppos.X += myspeed;
                    }
                    if (current.ThumbSticks.Left.X <= -0.24f)
                    {
                        temppos.X -= myspeed;
                    }

                    if (falling == true)
                    {
                        // Gravity in the probe is 4 px per frame, the same as the real fall
                        // applied further down.
                        temppos.Y += 4;
                    }
                }

                if (jump_time > 0)
                {
                    // These rise steps match the ones applied to bodypos further down, so the
                    // probe can find a ceiling before the body moves.
                    if (jump_time > 20)
                    {
                        temppos.Y -= 4;
                        // Letting go of the left trigger during the fast phase cuts the jump
                        // short. jump_time jumps to 21, and the decrement further down makes it
                        // 20, the slower 3 px phase. A normal jump starts at 62, so it can be cut
                        // at any time. A perk-0 jump starts at 90, so frames 63 to 90 cannot be
                        // cut.
                        if (jump_time <= (62) && current.Triggers.Left < 0.75f)
                        {
                            jump_time = 21;
                        }
                    }
                    else if (jump_time > 10)
                    {
                        temppos.Y -= 3;
                    }
                    else if (jump_time > 5)
                    {
                        temppos.Y -= 2;
                    }
                }

                Vector2 blocks_around = new Vector2(0, 0);

                // Blocks are 100 px square cells, and this finds the body's cell. For example,
                // body (250,150) is in cell (2,1). The loops then check the 5×5 cells from two
                // before to two after that cell, and skip any index outside max_x or max_y.
                blocks_around.X = (int)(bodypos.X - (bodypos.X % 100)) / 100;
                blocks_around.Y = (int)(bodypos.Y - (bodypos.Y % 100)) / 100;

                for (int xx = (int)blocks_around.X - 2; xx < (int)blocks_around.X + 3; xx++)
                {
                    for (int yy = (int)blocks_around.Y - 2; yy < (int)blocks_around.Y + 3; yy++)
                    {
                        if (xx > -1 && xx < max_x && yy > -1 && yy < max_y)
                        {
                            // A map value above 0 is a solid block.
                            if (map[xx, yy] > 0)
                            {
                                // This is a box-overlap test between the probed body box and the
                                // block's square, from xx*100 to xx*100+100 and from yy*100 to
                                // yy*100+100.
                                if (temppos.X + x >= xx * 100 && temppos.X - x <= (xx * 100) + 100 && temppos.Y + y >= yy * 100 && temppos.Y - (y * 2) <= (yy * 100) + 100)
                                {

                                    // did_it lets only the first matching side act on each block,
                                    // in the order top, bottom, left, right.
                                    bool did_it = false;
                                    //top of block
                                    if (temppos.Y - y < yy * 100 && (bodypos.X + x >= xx * 100 && bodypos.X - x <= (xx * 100) + 100))
                                    {
                                        // The body is put 4 px above the block top. For example, a
                                        // block in row 2 has its top at 200, so Y becomes 200 − 4
                                        // − 22 = 174. Next frame the 4 px gravity probe reaches
                                        // 178 + 22 = 200, touches the top again, and keeps falling
                                        // false.
                                        bodypos.Y = (yy * 100) - 4 - y;
                                        falling = false;
                                        did_it = true;
                                    }
                                    //bottom of block
                                    if (did_it == false && temppos.Y + (y * 2) > (yy * 100) + 100 && (bodypos.X + x >= xx * 100 && bodypos.X - x <= (xx * 100) + 100))
                                    {
                                        // Hitting the underside ends the jump at once and puts the
                                        // body just below the block. For a block in row 1 this
                                        // gives 100 + 100 + 44 = 244, so the top of the head is at
                                        // the block bottom, 200.
                                        bodypos.Y = (yy * 100) + 100 + (y * 2);
                                        jump_time = 0;
                                        falling = true;
                                        did_it = true;
                                    }
                                    //left of block
                                    if (did_it == false && temppos.X - x < xx * 100 && (bodypos.Y + y >= yy * 100 && bodypos.Y - (y * 2) <= (yy * 100) + 100))
                                    {
                                        // The probe has crossed the block's left edge, so the
                                        // block is on the right, and rightward walking is blocked
                                        // this frame.
                                        move_right = false;
                                        did_it = true;
                                    }
                                    //right of block
                                    if (did_it == false && temppos.X + x > (xx * 100) + 100 && (bodypos.Y + y >= yy * 100 && bodypos.Y - (y * 2) <= (yy * 100) + 100))
                                    {
                                        // The probe has crossed the block's right edge, so the
                                        // block is on the left, and leftward walking is blocked.
                                        move_left = false;
                                    }


                                }
                            }
                        }
                    }
                }

                if (falling == false)
                {
                    // Only falls longer than 120 frames hurt, and perk 11 removes fall damage. The
                    // damage is the number of extra frames: a 150-frame fall costs 30 life.
                    if (fall_damage > 120 && perkCheck(11) == false)
                    {
                        life -= (fall_damage - 120);
                        if (life <= 0)
                        {
                            // Gun id 4 is swapped back to save_original_gun, just as when the
                            // laser timer runs out in the per-second block.
                            if (mygun.id == 4)
                            {
                                mygun.id = save_original_gun;
                            }
                            myhead = saveThread.Save_Data.head;
                            get_gun_ammo_max(mygun.id);

                            // Every special effect timer is cleared, so no sword, laser or other
                            // effect carries over to the respawn.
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
                            myblink = 1;

                            respawning_in = 5;
                            current_timer2 = 0;

                            // The fall message only appears if nothing else has already filled in
                            // killed_by.
                            if (killed_by == "")
                            {
                                Add_Message("You died from falling!");
                            }

                            // speculate keeps the position where the player died.
                            speculate = bodypos;

                            life = 0;
                            sounds[7].Play();

                            for (int i = 0; i < 4; i++)
                            {
                                // Each of the four body parts gets a random horizontal speed from
                                // -4 to 4, with 0 replaced by 1, a vertical speed of +4 or -4, a
                                // random direction, and rotation 0.
                                draw_[i] = true;

                                speedx_[i] = R.Next(-4, 5);
                                if (speedx_[i] == 0)
                                {
                                    speedx_[i] = 1;
                                }

                                if (R.Next(0, 2) == 1)
                                {
                                    speedy_[i] = 4;
                                }
                                else
                                {
                                    speedy_[i] = -4;
                                }

                                if (R.Next(0, 2) == 1)
                                {
                                    direction_[i] = "right";
                                }
                                else
                                {
                                    direction_[i] = "left";
                                }

                                rot_[i] = 0;

                                // Here the parts are set to body position plus a vertical offset,
                                // not to offsets. Each pass of the loop writes the same values.
                                legpos = headpos = gunpos = bodypos;
                                gunpos.Y = bodypos.Y - 20;
                                headpos.Y = bodypos.Y - 50;
                                legpos.Y = bodypos.Y + 25;

                            }

                            // Scatters 50 blood drops at random points inside the
                            // body's rectangle.
                            for (int h = 0; h < 50; h++)
                            {
                                // R.Next excludes its upper bound, so the drops fall anywhere
                                // inside the body rectangle's width and height. For example, width
                                // 30 at X 250 gives X from 235 to 264.
                                Vector2 temprandom = new Vector2(0, 0);

                                temprandom.X = R.Next((int)(bodypos.X - (get_bodies_rectangle(mybody).Width / 2)), (int)(bodypos.X + (get_bodies_rectangle(mybody).Width / 2)));
                                temprandom.Y = R.Next((int)(bodypos.Y - (get_bodies_rectangle(mybody).Height / 2)), (int)(bodypos.Y + (get_bodies_rectangle(mybody).Height / 2)));

                                Add_Blood(2, temprandom);
                            }
                        }
                    }

                    // The count is cleared on every landing, whether or not it was deadly.
                    fall_damage = 0;
                }

                if (back_to_main_menu == false)
                {
                    if (current.ThumbSticks.Left.X >= 0.24f)
                    {
                        // When the right stick aims against the walking direction, the camera lead
                        // drops from 75 to 20.
                        if (current.ThumbSticks.Right.X <= -0.24f)
                        {
                            cam_distance = 20;
                        }
                        else
                        {
                            cam_distance = 75;
                        }
                        // running only grows while the stick is held and goes back to 0 when it is
                        // centred. It drives the leg animation and weapon bob below.
                        running++;
                        if (move_right == true && inventory == false)
                        {
                            // The actual walk happens only if no block on the right blocked the
                            // probe and the inventory is closed.
                            bodypos.X += myspeed;
                        }
                        // reverse always follows the walking direction. gun_reverse only faces the
                        // other way when the right stick is pushed that way.
                        reverse = SpriteEffects.None;
                        if (current.ThumbSticks.Right.X <= -0.24f)
                        {
                            gun_reverse = SpriteEffects.FlipHorizontally;
                        }
                        else
                        {
                            gun_reverse = SpriteEffects.None;
                        }
                    }
                    else if (current.ThumbSticks.Left.X <= -0.24f)
                    {
                        if (current.ThumbSticks.Right.X >= 0.24f)
                        {
                            cam_distance = 20;
                        }
                        else
                        {
                            cam_distance = 75;
                        }
                        reverse = SpriteEffects.FlipHorizontally;

                        running++;
                        if (move_left == true && inventory == false)
                        {
                            // Walking left follows the same rule as walking right: a block on the
                            // left or an open inventory stops the move.
                            bodypos.X -= myspeed;
                        }
                        if (current.ThumbSticks.Right.X >= 0.24f)
                        {
                            gun_reverse = SpriteEffects.None;
                        }
                        else
                        {
                            gun_reverse = SpriteEffects.FlipHorizontally;
                        }
                    }
                    else
                    {
                        // With no walking input the run animation resets and the camera goes back
                        // to its usual lead.
                        running = 0;
                        cam_distance = 75;
                    }
                }

                if (falling == false && jump_time == 0)
                {
                    cam_distance_Y = 0;

                    // running cycles from 5 to 44, so (running − running % 5) / 5 picks leg frames
                    // 1 to 8. For example, running 27 gives 25 / 5 = frame 5.
                    if (running > 44)
                    {
                        running = 5;
                    }
                    mylegs = (running - (running % 5)) / 5;

                    if (running < 30)
                    {
                        // The gun and head bob rise with running up to 30 and then fall. At
                        // running 10 the gun offset is 2 and the head offset is 1. At 40 the gun
                        // offset is 12 − 8 = 4 and the head offset is 6 − 4 = 2.
                        gunpos.Y = running / 5;
                        gunpos.X = running / 5;

                        headpos.Y = running / 10;
                        headpos.X = running / 10;
                    }
                    else
                    {
                        gunpos.Y = 12 - running / 5;
                        gunpos.X = 12 - running / 5;

                        headpos.Y = 6 - running / 10;
                        headpos.X = 6 - running / 10;
                    }


                    if (inventory == false && back_to_main_menu == false && ice_block <= 0)
                    {
                        // A jump starts when the left trigger crosses 0.75. It runs 62 frames, or
                        // 90 with perk 0.
                        if (current.Triggers.Left >= 0.75f && old.Triggers.Left < 0.75f)
                        {
                            sounds[8].Play();
                            jump_time = 62;
                            if (perkCheck(0))
                            {
                                jump_time = 90;
                            }
                        }
                    }
                }
                else
                {
                    if (jump_time > 0)
                    {
                        // jump_time goes down before the rise is applied. From 62, frames 61–21
                        // rise 4 px, 20–11 rise 3 px and 10–6 rise 2 px. That is 164 + 30 + 10 =
                        // 204 px, followed by a short hang.
                        jump_time--;
                        if (jump_time > 20)
                        {
                            bodypos.Y -= 4;
                            cam_distance_Y = -7.5f;
                        }
                        else if (jump_time > 10)
                        {
                            bodypos.Y -= 3;
                            cam_distance_Y = -15;
                        }
                        else if (jump_time > 5)
                        {
                            bodypos.Y -= 2;
                            cam_distance_Y = -20;
                        }
                        else
                        {
                            cam_distance_Y = 0;
                        }
                    }
                    else
                    {
                        // With no jump active and no ground under the player, the body falls 4 px
                        // per frame and the camera looks ahead downward.
                        bodypos.Y += 4;
                        cam_distance_Y = 15;
                    }

                    if (jump_time > 5)
                    {
                        // The jump leg frame is 10 while rising, and 9 for hanging or
                        // falling.
                        mylegs = 10;
                    }
                    else
                    {
                        mylegs = 9;
                    }
                }

                // Aiming stops while the anvil or inventory screen is open, while going back to
                // the menu, and while iced.
                if (anvil_screen == false && inventory == false && back_to_main_menu == false && ice_block <= 0)
                {
                    if (current.ThumbSticks.Right.X >= 0.24f)
                    {
                        gun_reverse = SpriteEffects.None;
                    }
                    else if (current.ThumbSticks.Right.X <= -0.24f)
                    {
                        gun_reverse = SpriteEffects.FlipHorizontally;
                    }

                    if (gun_reverse == SpriteEffects.None)
                    {
                        // The stick's Y value is turned into a gun angle of up to 0.9 rad and a
                        // head angle of up to 0.5 rad. The sign flips with facing so that pushing
                        // up always tilts upward on screen.
                        gunrot = current.ThumbSticks.Right.Y * -0.9f;
                        headrot = current.ThumbSticks.Right.Y * -0.5f;
                    }
                    else
                    {
                        gunrot = current.ThumbSticks.Right.Y * 0.9f;
                        headrot = current.ThumbSticks.Right.Y * 0.5f;
                    }

                    if (headrot != 0)
                    {
                        // Move returns an absolute point. Subtracting the head's world position
                        // turns it into an offset from the head.
                        head_tilt = Move(new Vector2(headpos.X + bodypos.X, headpos.Y + bodypos.Y + HEAD_Y), headrot, headrot * 25);
                        head_tilt.X -= bodypos.X + headpos.X;
                        head_tilt.Y -= headpos.Y + bodypos.Y + HEAD_Y;
                    }
                    else
                    {
                        head_tilt = new Vector2(0, 0);
                    }

                    if (aimAmt > 0 && ammo_reload == false)
                    {
                        if (gun_reverse == SpriteEffects.None)
                        {
                            // At the largest aimAmt of 10, the head leans 5 px toward the aim and
                            // 2.5 px down. There is no lean while reloading.
                            head_tilt.X += aimAmt * 0.5f;
                        }
                        else
                        {
                            head_tilt.X -= aimAmt * 0.5f;
                        }

                        head_tilt.Y += aimAmt * 0.25f;
                    }
                    // Holding the right trigger ramps `aimAmt` up to 10. Releasing it
                    // ramps back down to 0.
                    if (current.Triggers.Right > 0.75f)
                    {
                        // aimAmt goes up or down by 1 per frame, so a full ramp takes 10 frames
                        // either way.
                        aimAmt++;
                        if (aimAmt > 10)
                        {
                            aimAmt = 10;
                        }
                    }
                    else
                    {
                        aimAmt--;
                        if (aimAmt < 0)
                        {
                            aimAmt = 0;
                        }
                    }
                }

                // This undoes this frame's boosts, so myspeed is back to its base value for other
                // code.
                myspeed = temp_speed;
            }

            if (life > 0)
            {
                if (sword_attack_timer == 0)
                {
                    if (reverse == SpriteEffects.None)
                    {
                        // Recoil pulls the gun back by muzzle_time pixels, opposite to the facing.
                        // A shot sets it to 5, and it fades over 5 frames. This write replaces the
                        // X bob set during walking.
                        gunpos.X = -muzzle_time;
                    }
                    else
                    {
                        gunpos.X = muzzle_time;
                    }
                    if (muzzle_time > 0)
                    {
                        muzzle_time -= 1;
                    }

                    if (ammo_reload == false)
                    {
                        // A reload starts when the magazine is empty, or when Y is pressed with a
                        // partly used magazine. While ammo_reload is true, the else branch below
                        // plays the reload frames.
                        if (ammo == 0 || (ammo < ammo_max && current.Buttons.Y == ButtonState.Pressed && old.Buttons.Y == ButtonState.Released))
                        {
                            get_gun_attributes_to_reload(mygun.id);
                        }

                        // Fire needs the trigger held, not a fresh press, so the fire rate is set
                        // by reloading_time, which is refilled after each shot. With the sword
                        // out, pulling the trigger starts a swing instead of shooting.
                        if (current.Triggers.Right >= 0.75f && reloading_time == 0 && inventory == false && back_to_main_menu == false)
                        {
                            if (sword_timer > 0)
                            {
                                sword_attack_timer = 1;
                            }
                            else
                            {
                                if (mygun.id != 2)
                                {
                                    // Gun 2 throws no casing when it fires. Its casing comes out
                                    // during the reload animation instead.
                                    shoot_player_gun_casing(bodypos, gunpos, gun_reverse, gunrot);
                                }
                                if (mygun.id < 3)
                                {
                                    play_sound_nearby(4, bodypos);
                                }
                                else if (mygun.id == 3)
                                {
                                    play_sound_nearby(2, bodypos);
                                }
                                else if (mygun.id == 4)
                                {
                                    play_sound_nearby(11, bodypos);
                                }

                                int this_damage = mygun.damage;

                                // firststrike doubles only the next shot and then clears itself.
                                // For gun 0 that means all five pellets of that volley.
                                if (firststrike == true)
                                {
                                    firststrike = false;
                                    this_damage *= 2;
                                }

                                if (gun_reverse == SpriteEffects.None)
                                {
                                    // Gun 0 fires five pellets, at 0, ±0.06 and ±0.15 rad around
                                    // gunrot, each dealing the full shot damage.
                                    if (mygun.id == 0)
                                    {
                                        Add_Bullet(0, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y), gunrot, 10, SpriteEffects.None, this_damage, "player");
                                        Add_Bullet(0, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y), gunrot + 0.15f, 10, SpriteEffects.None, this_damage, "player");
                                        Add_Bullet(0, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y), gunrot - 0.15f, 10, SpriteEffects.None, this_damage, "player");

                                        Add_Bullet(0, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y), gunrot + 0.06f, 10, SpriteEffects.None, this_damage, "player");
                                        Add_Bullet(0, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y), gunrot - 0.06f, 10, SpriteEffects.None, this_damage, "player");

                                    }
                                    if (mygun.id == 1)
                                    {
                                        Add_Bullet(1, new Vector2(gunpos.X + bodypos.X, gunpos.Y + bodypos.Y), gunrot, 10, SpriteEffects.None, this_damage, "player");
                                    }
                                    if (mygun.id == 2)
                                    {
                                        Add_Bullet(2, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y - 15), gunrot, 10, SpriteEffects.None, this_damage, "player");
                                    }
                                    // Gun 4 fires bullet type 7, which the block test below lets
                                    // pass through blocks.
                                    if (mygun.id == 4)
                                    {
                                        Add_Bullet(7, new Vector2(gunpos.X + bodypos.X + 10, gunpos.Y + bodypos.Y + 5), gunrot, 10, SpriteEffects.None, this_damage, "player");
                                    }


                                }
                                else
                                {
                                    if (mygun.id == 0)
                                    {
                                        // Facing left mirrors the muzzle position to 10 px on the
                                        // other side and adds 3.14 to each angle.
                                        Add_Bullet(0, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y), 3.14f + gunrot, 10, SpriteEffects.None, this_damage, "player");
                                        Add_Bullet(0, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y), 3.14f + gunrot + 0.15f, 10, SpriteEffects.None, this_damage, "player");
                                        Add_Bullet(0, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y), 3.14f + gunrot - 0.15f, 10, SpriteEffects.None, this_damage, "player");

                                        Add_Bullet(0, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y), 3.14f + gunrot + 0.06f, 10, SpriteEffects.None, this_damage, "player");
                                        Add_Bullet(0, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y), 3.14f + gunrot - 0.06f, 10, SpriteEffects.None, this_damage, "player");
                                    }
                                    if (mygun.id == 1)
                                    {
                                        Add_Bullet(1, new Vector2(gunpos.X + bodypos.X, gunpos.Y + bodypos.Y), 3.14f + gunrot, 10, SpriteEffects.None, this_damage, "player");
                                    }
                                    if (mygun.id == 2)
                                    {
                                        Add_Bullet(2, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y - 15), 3.14f + gunrot, 10, SpriteEffects.None, this_damage, "player");
                                    }
                                    if (mygun.id == 4)
                                    {
                                        Add_Bullet(7, new Vector2(gunpos.X + bodypos.X - 10, gunpos.Y + bodypos.Y + 5), 3.14f + gunrot, 10, SpriteEffects.None, this_damage, "player");
                                    }
                                }

                                muzzle_time = 5;

                                // Perk 5 halves the delay between shots. For example, reload_time
                                // 10 becomes 5.
                                reloading_time = reload_time;
                                if (perkCheck(5))
                                {
                                    reloading_time = reloading_time / 2;
                                }

                                if (laser_timer == 0)
                                {
                                    // Shots fired while the laser timer runs do not use ammo.
                                    ammo -= 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (reloading_time == 0)
                        {
                            // Reload frames start only once the shot delay has run out. The index
                            // moves on when the counter goes past ammo_reload_speed. For example,
                            // a speed of 3 moves it every 4 frames.
                            ammo_reload_counter += 1;
                            if (ammo_reload_counter > ammo_reload_speed)
                            {
                                // Gun 2 throws a casing when it leaves reload frame 3. With perk 1
                                // and an empty magazine it throws a second one.
                                if (mygun.id == 2 && ammo_reload_index == 3)
                                {
                                    shoot_player_gun_casing(bodypos, gunpos, gun_reverse, gunrot);
                                    if (perkCheck(1))
                                    {
                                        if (ammo == 0)
                                        {
                                            shoot_player_gun_casing(bodypos, gunpos, gun_reverse, gunrot);
                                        }
                                    }
                                }

                                ammo_reload_counter = 0;
                                ammo_reload_index += 1;
                            }
                            // After the last reload frame the magazine is refilled and reloading
                            // ends. Until then the gun shows that frame's image.
                            if (ammo_reload_index >= ammo_reload_frames.Count())
                            {
                                ammo = ammo_max;
                                ammo_reload = false;
                                get_gun_ammo_max(mygun.id);
                            }
                            else
                            {
                                mygun.image = ammo_reload_frames[ammo_reload_index];
                            }
                        }
                    }

                    if (reloading_time > 0)
                    {
                        // The shot delay also counts down on the frame a shot set it, but not
                        // while a sword swing runs, since this block is skipped then.
                        reloading_time -= 1;
                    }
                }
            }

            for (int i = 0; i < bullet.Count(); i++)
            {
                if (bullet[i].active)
                {
                    // Each active bullet moves first, and then its new position is tested against
                    // the blocks in the 5×5 cells around it. This uses the same 100 px cells as
                    // the player collision.
                    bullet[i].Update();

                    Vector2 blocks_around = new Vector2(0, 0);

                    blocks_around.X = (int)(bullet[i].pos.X - (bullet[i].pos.X % 100)) / 100;
                    blocks_around.Y = (int)(bullet[i].pos.Y - (bullet[i].pos.Y % 100)) / 100;

                    for (int x = (int)blocks_around.X - 2; x < (int)blocks_around.X + 3; x++)
                    {
                        for (int y = (int)blocks_around.Y - 2; y < (int)blocks_around.Y + 3; y++)
                        {
                            if (x > -1 && x < max_x && y > -1 && y < max_y)
                            {
                                // Bullet types 5 and 7 are never stopped by blocks.
                                if (map[x, y] > 0 && bullet[i].type != 5 && bullet[i].type != 7)
                                {
                                    // Each bullet type has a box from bullets_rectangles, centred
                                    // on its position and tested against the block square.
                                    if (bullet[i].pos.X + (bullets_rectangles[bullet[i].type].Width / 2) >= x * 100 && bullet[i].pos.X - (bullets_rectangles[bullet[i].type].Width / 2) <= (x * 100) + 100 && bullet[i].pos.Y + (bullets_rectangles[bullet[i].type].Height / 2) >= y * 100 && bullet[i].pos.Y - (bullets_rectangles[bullet[i].type].Height / 2) <= (y * 100) + 100)
                                    {
                                        // The loops go on after a hit, so a bullet touching two
                                        // blocks makes its blood and debris twice.
                                        bullet[i].active = false;
                                        Add_Blood(8, bullet[i].pos);
                                        Add_Debris(26, bullet[i].pos);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Elapsed time is sped up by 5% for each point of passive_amounts[3]. For example, 4
            // points give ×1.2, so the tick comes about every 0.83 s.
            current_timer += (float)gameTime.ElapsedGameTime.TotalSeconds + ((float)gameTime.ElapsedGameTime.TotalSeconds * (passive_amounts[3] * 0.05f));
            if (current_timer > 1)
            {
                // Taking 1 away instead of setting 0 keeps the leftover time. At most one tick
                // runs per frame.
                current_timer -= 1;

                // Levels -6 to -4 are flag levels. flagtimer goes up each tick and stops at
                // FLAG_CHANGE_TIME.
                if (current_level >= -6 && current_level < -3)
                {
                    flagtimer += 1;
                    if (flagtimer >= FLAG_CHANGE_TIME)
                    {
                        flagtimer = FLAG_CHANGE_TIME;
                    }
                    contested = false;

                    for (int i = 0; i < otherPlayers.Count(); i++)
                    {
                        // Any live other player within FLAG_SCORE_DISTANCE of the flag contests
                        // it, which stops this player from scoring this tick.
                        if (otherPlayers[i] != null)
                        {
                            if (otherPlayers[i].life > 0)
                            {
                                float distance = Vector2.Distance(otherPlayers[i].bodypos, flagpos);
                                if (distance <= FLAG_SCORE_DISTANCE)
                                {
                                    contested = true;
                                }
                            }
                        }
                    }

                    if (contested == false)
                    {
                        float distance = Vector2.Distance(bodypos, flagpos);
                        if (distance <= FLAG_SCORE_DISTANCE)
                        {
                            // Holding an uncontested flag scores each tick: XP of 10 + 2 × level
                            // (level 5 gives 20) and one more mykills.
                            add_to_xp_que(10 + level * 2);
                            mykills++;
                            if (money < 99)
                            {
                                // While money is under 99, money goes up by 1 with a popup at
                                // exactly 90 and 180 kills.
                                if (mykills == 90 || mykills == 180)
                                {
                                    Add_Popup(bodypos, 60, announce[0], announce_color[0]);
                                    money++;
                                }
                            }
                        }
                    }
                }

                if (life > 0)
                {
                    if (special1_timer == 0)
                    {
                        // A cooldown only counts down while its effect timer is 0. Perk 4 doubles
                        // the rate to 2 per tick, and the value stops at 0.
                        if (perkCheck(4))
                        {
                            special1_cooldown -= 1;
                        }
                        special1_cooldown -= 1;
                        if (special1_cooldown < 0)
                        {
                            special1_cooldown = 0;
                        }
                    }

                    if (special2_timer == 0)
                    {
                        if (perkCheck(4))
                        {
                            special2_cooldown -= 1;
                        }
                        special2_cooldown -= 1;
                        if (special2_cooldown < 0)
                        {
                            special2_cooldown = 0;
                        }
                    }

                    // Effect timers tick down once per tick and stop at 0, so the checks for 1
                    // below run exactly once as a timer runs out.
                    special1_timer -= 1;
                    if (special1_timer < 0)
                    {
                        special1_timer = 0;
                    }

                    special2_timer -= 1;
                    if (special2_timer < 0)
                    {
                        special2_timer = 0;
                    }

                    if (sword_timer == 1)
                    {
                        // The sword ends while sword_timer is still 1: the swing stops, the saved
                        // head comes back and the ammo limit is reset.
                        sword_attack_timer = 0;
                        myhead = saveThread.Save_Data.head;
                        get_gun_ammo_max(mygun.id);
                    }
                    sword_timer -= 1;
                    if (sword_timer < 0)
                    {
                        sword_timer = 0;
                    }

                    hot_timer -= 1;
                    if (hot_timer < 0)
                    {
                        hot_timer = 0;
                    }

                    if (landmine_timer == 1)
                    {
                        // When the timer reaches 1, a landmine (bullet type 5) is dropped 20 px
                        // below and two of its widths to the left of the body.
                        Add_Bullet(5, new Vector2(bodypos.X - (bullets_rectangles[5].Width * 2), bodypos.Y + (20)), 0, 0, reverse, 100, "player");
                    }
                    landmine_timer -= 1;
                    if (landmine_timer < 0)
                    {
                        landmine_timer = 0;
                    }

                    if (laser_timer == 1)
                    {
                        // When the laser ends, the gun that was saved when the special started is
                        // put back.
                        mygun.id = save_original_gun;
                        get_gun_ammo_max(mygun.id);
                    }
                    laser_timer -= 1;
                    if (laser_timer < 0)
                    {
                        laser_timer = 0;
                    }

                    shield_timer -= 1;
                    if (shield_timer < 0)
                    {
                        shield_timer = 0;
                    }

                    smokescreen_timer -= 1;
                    if (smokescreen_timer < 0)
                    {
                        smokescreen_timer = 0;
                    }

                    vanish_timer -= 1;
                    if (vanish_timer < 0)
                    {
                        vanish_timer = 0;
                    }

                    buzzsaw_timer -= 1;
                    if (buzzsaw_timer < 0)
                    {
                        buzzsaw_timer = 0;
                    }
                }
            }

            //update blood
            for (int i = 0; i < blood.Count(); i++)
            {
                if (blood[i].active == true)
                {
                    // blood_wall runs before Update only while fading is exactly 100.
                    if (blood[i].fading == 100)
                    {
                        blood_wall(blood[i]);
                    }
                    blood[i].Update();
                }
            }

            //update debris
            for (int i = 0; i < debris.Count(); i++)
            {
                if (debris[i].active == true)
                {
                    // debris_wall reports through the shared can_*_check fields, so they must be
                    // set back to true for each piece before the call.
                    can_right_check = can_left_check = can_up_check = can_down_check = true;
                    if (debris[i].xspeed > 0)
                    {
                        debris_wall(debris[i]);
                    }
                    else
                    {
                        // When the piece is not moving right, only the downward result from
                        // debris_wall is kept. Left, up and right are forced off.
                        debris_wall(debris[i]);
                        can_left_check = false;
                        can_up_check = false;
                        can_right_check = false;
                    }

                    // The results are copied onto the piece before its Update so that its movement
                    // this frame uses them.
                    debris[i].can_up = can_up_check;
                    debris[i].can_down = can_down_check;
                    debris[i].can_right = can_right_check;
                    debris[i].can_left = can_left_check;

                    debris[i].Update();
                }
            }
        }
    }
}
