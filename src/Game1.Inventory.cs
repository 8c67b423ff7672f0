/*
 * Moves flying body parts, debris and blood each call and stops them against solid cells of the
 * map grid, where each cell is 100 px square and any value above 0 blocks. It also resets player
 * stats for PvP and levels and builds stat-difference text and item descriptions. It swaps entries
 * between inventory, vault and equipment slots, and computes the cursor glide positions for the
 * inventory and vault grids. It reuses pooled bullets, starts specials (blink asks blink_check for
 * clear space), and copies progress to and from saveThread.Save_Data. The collision methods share
 * the same 5×5 cell scan around an object's centre, and swap_items refreshes gun totals through
 * get_totals after each equip.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
namespace blockops
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Advances body part `which` by its own speeds and spins it 0.1 radians per call toward
        /// its travel direction. It removes the part once it touches a solid cell. mypos is passed
        /// by ref, so the caller's position is updated even on the frame the part hits. myrectangle
        /// supplies only the size used for the overlap test, so mypos is treated as the part's
        /// centre.
        /// </summary>
        public void Move_Body_Parts(Rectangle myrectangle, ref Vector2 mypos, int which)
        {
            // Any direction string other than "right" moves the part left, including null or
            // misspelled values.
            if (direction_[which] == "right")
            {
                mypos.X = mypos.X + speedx_[which];
                rot_[which] = rot_[which] + 0.1f;
            }
            else
            {
                mypos.X = mypos.X - speedx_[which];
                rot_[which] = rot_[which] - 0.1f;
            }
            // Vertical speed is added after the horizontal move, so a positive speedy_ moves the
            // part down the screen.
            mypos.Y = mypos.Y + speedy_[which];
            Vector2 const_pos = mypos;
            int width_diff = myrectangle.Width / 2;
            int height_diff = myrectangle.Height / 2;
            // Converts pixels to a cell index by removing the remainder and dividing by 100; for
            // example X 257.5 becomes 257.5 - 57.5 = 200, and 200 / 100 gives cell 2.
            const_pos.X = (int)(const_pos.X - const_pos.X % 100f) / 100;
            const_pos.Y = (int)(const_pos.Y - const_pos.Y % 100f) / 100;
            // Scans a 5×5 block of cells, from two before to two after the part's cell on each
            // axis, so only nearby walls are tested.
            for (int xcoord = (int)const_pos.X - 2; xcoord < (int)const_pos.X + 3; xcoord++)
            {
                for (int ycoord = (int)const_pos.Y - 2; ycoord < (int)const_pos.Y + 3; ycoord++)
                {
                    // Indices outside 0..max_x-1 or 0..max_y-1 are skipped, which keeps the map
                    // lookup in bounds near the edges.
                    if ((xcoord > -1 && xcoord < max_x && ycoord > -1) && ycoord < max_y)
                    {
                        if (map[xcoord, ycoord] > 0)
                        {
                            // Box test with inclusive edges: the part's half-size box around mypos
                            // touches or overlaps the cell spanning xcoord*100 to xcoord*100+100.
                            if (mypos.X + width_diff >= xcoord * 100 && mypos.X - width_diff <= xcoord * 100 + 100 && mypos.Y + height_diff >= ycoord * 100 && mypos.Y - height_diff <= ycoord * 100 + 100)
                            {
                                // Three blood sprays of kind 2 are spawned at the contact point
                                // before the part is hidden.
                                for (int i = 0; i < 3; i++)
                                {
                                    Add_Blood(2, mypos);
                                }
                                // Hiding the part and returning at once means only the first solid
                                // cell found in scan order reacts; later cells are not examined.
                                draw_[which] = false;
                                return;
                            }
                        }
                    }
                }
            }
        }
        // collisions
        public void debris_wall(Debris E)
        {
            // grav marks debris resting with no vertical speed. For each solid cell, yspeed is
            // briefly set to 1 so the vertical probes reach one pixel further, and it is put back
            // to 0 afterwards. In this way resting debris still registers the floor beneath it.
            bool grav = false;
            if (E.yspeed == 0)
            {
                grav = true;
            }
            Vector2 const_pos = E.pos;
            int width_diff = debris_rectangles[E.myrectangle].Width / 2;
            int height_diff = debris_rectangles[E.myrectangle].Height / 2;
            const_pos.X = (int)(const_pos.X - const_pos.X % 100f) / 100;
            const_pos.Y = (int)(const_pos.Y - const_pos.Y % 100f) / 100;
            for (int xcoord = (int)const_pos.X - 2; xcoord < (int)const_pos.X + 3; xcoord++)
            {
                for (int ycoord = (int)const_pos.Y - 2; ycoord < (int)const_pos.Y + 3; ycoord++)
                {
                    if ((xcoord > -1 && xcoord < max_x && ycoord > -1) && ycoord < max_y)
                    {
                        // Debris using rectangle index 56 never collides. The smokescreen special
                        // passes that same number to Add_Debris.
                        if (map[xcoord, ycoord] > 0 && E.myrectangle != 56)
                        {
                            bool side_resolved = false;
                            // Inside the cell loop the temporary speed is restored after every
                            // cell, so each solid cell sees the same probe of 1.
                            if (grav)
                            {
                                E.yspeed = 1;
                            }
                            // Ceiling case: the debris centre is below the cell's bottom edge and
                            // its top, pushed up by yspeed, reaches into the cell. It is placed
                            // one pixel under the cell, at ycoord*100+100+height_diff+1.
                            if (E.pos.X + width_diff >= xcoord * 100 && E.pos.X - width_diff <= xcoord * 100 + 100 && E.pos.Y + height_diff >= ycoord * 100 && E.pos.Y - height_diff - E.yspeed <= ycoord * 100 + 100 && E.pos.Y > ycoord * 100 + 100)
                            {
                                    side_resolved = true;
                                    can_up_check = false;
                                    E.pos.Y = ycoord * 100 + 100 + (height_diff + 1);
                            }
                            // Floor case: the centre is above the cell's top. If the bottom plus
                            // yspeed reaches it, the debris sits one pixel above. Example: cell
                            // row 3 spans 300..400, height_diff 10, pos.Y 295, yspeed 6. Then
                            // 295+10+6 = 311 ≥ 300, so pos.Y becomes 300-11 = 289.
                            if (!side_resolved && E.pos.X + width_diff >= xcoord * 100 && E.pos.X - width_diff <= xcoord * 100 + 100 && E.pos.Y + height_diff + E.yspeed >= ycoord * 100 && E.pos.Y - height_diff <= ycoord * 100 + 100 && E.pos.Y < ycoord * 100)
                            {
                                    side_resolved = true;
                                    can_down_check = false;
                                    E.pos.Y = ycoord * 100 - (height_diff + 1);
                            }
                            // Right-side case: the centre is left of the cell and the right edge
                            // plus xspeed reaches it, so the debris is pushed back to one pixel
                            // left of the cell.
                            if (!side_resolved && E.pos.X + width_diff + E.xspeed >= xcoord * 100 && E.pos.X - width_diff <= xcoord * 100 + 100 && E.pos.Y + height_diff >= ycoord * 100 && E.pos.Y - height_diff <= ycoord * 100 + 100 && E.pos.X < xcoord * 100)
                            {
                                    side_resolved = true;
                                    can_right_check = false;
                                    E.pos.X = xcoord * 100 - (width_diff + 1);
                            }
                            // This is the last check, so it needs no side_resolved flag to block anything
                            // after it.
                            if (!side_resolved && E.pos.X + width_diff >= xcoord * 100 && E.pos.X - width_diff - E.xspeed <= xcoord * 100 + 100 && E.pos.Y + height_diff >= ycoord * 100 && E.pos.Y - height_diff <= ycoord * 100 + 100 && E.pos.X > xcoord * 100 + 100)
                            {
                                can_left_check = false;
                                E.pos.X = xcoord * 100 + 100 + (width_diff + 1);
                            }
                            // Restores zero vertical speed so resting debris does not start
                            // falling because of the probe value used above.
                            if (grav)
                            {
                                E.yspeed = 0;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sticks a blood drop to the first solid cell it touches. It switches the drop to the next
        /// rectangle index, sets fading to 99 and clamps the drop so its sprite stays within the
        /// cell's bounds.
        /// </summary>
        public void blood_wall(Blood B)
        {
            Vector2 const_pos = B.pos;
            // The half-sizes come from the drop's current rectangle before it is advanced, so the
            // clamp below uses the pre-hit sprite size.
            int width_diff = bloods_rectangles[B.myrectangle].Width / 2;
            int height_diff = bloods_rectangles[B.myrectangle].Height / 2;
            const_pos.X = (int)(const_pos.X - const_pos.X % 100f) / 100;
            const_pos.Y = (int)(const_pos.Y - const_pos.Y % 100f) / 100;
            for (int xcoord = (int)const_pos.X - 2; xcoord < (int)const_pos.X + 3; xcoord++)
            {
                for (int ycoord = (int)const_pos.Y - 2; ycoord < (int)const_pos.Y + 3; ycoord++)
                {
                    if ((xcoord > -1 && xcoord < max_x && ycoord > -1) && ycoord < max_y)
                    {
                        if (map[xcoord, ycoord] > 0)
                        {
                            if (B.pos.X + width_diff >= xcoord * 100 && B.pos.X - width_diff <= xcoord * 100 + 100 && B.pos.Y + height_diff >= ycoord * 100 && B.pos.Y - height_diff <= ycoord * 100 + 100)
                            {
                                // fading is set to a fixed 99 on contact; whatever the fade logic
                                // does with it happens elsewhere.
                                B.fading = 99f;
                                // Moves to the next entry in bloods_rectangles, so the blood
                                // sprites are laid out with each contact image right after its
                                // flying image.
                                B.myrectangle++;
                                // These four clamps keep the drop's centre at least a half-size
                                // inside the cell. Example: the cell spans 200..300 on X,
                                // width_diff is 5 and pos.X is 198, so pos.X becomes 205.
                                if (B.pos.X < xcoord * 100 + width_diff)
                                {
                                    B.pos.X = xcoord * 100 + width_diff;
                                }
                                if (B.pos.X > xcoord * 100 + 100 - width_diff)
                                {
                                    B.pos.X = xcoord * 100 + 100 - width_diff;
                                }
                                if (B.pos.Y < ycoord * 100 + height_diff)
                                {
                                    B.pos.Y = ycoord * 100 + height_diff;
                                }
                                if (B.pos.Y > ycoord * 100 + 100 - height_diff)
                                {
                                    B.pos.Y = ycoord * 100 + 100 - height_diff;
                                }
                                // Only the first touching cell in scan order is applied; the drop
                                // is not tested against the rest.
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the player for a new PvP life. It clears the kill streak and first-blood
        /// reward, sets first strike from perk 3 and resets the sprite offsets and facing. It picks
        /// a random spawn point and refills life, armor, damage and ammo from their maximums.
        /// </summary>
        public void pvp_reset()
        {
            killcount = 0;
            firstblood_reward = false;
            // firststrike is set on every reset, so it follows whichever perks are equipped at
            // that moment.
            if (perkCheck(3))
            {
                firststrike = true;
            }
            else
            {
                firststrike = false;
            }
            legpos = new Vector2(-2f, -8f);
            headpos = new Vector2(0f, 0f);
            gunpos = new Vector2(0f, 0f);
            reverse = SpriteEffects.None;
            gun_reverse = SpriteEffects.None;
            // The upper bound of Random.Next is exclusive, so the spawn index runs from 0 to
            // 9 and pvp_spawn_spots needs at least 10 entries.
            bodypos = pvp_spawn_spots[R.Next(0, 10)];
            // Values are restored from the *max fields, so those must already hold the current
            // loadout totals before this runs.
            life = lifemax;
            armor = armormax;
            damage = damagemax;
            ammo = ammo_max;
            ammo_reload = false;
            special1_timer = 0f;
            special2_timer = 0f;
            // Clearing killed_by leaves no stale killer name from the previous life.
            killed_by = "";
        }
        /// <summary>
        /// Level start uses a fixed 100 life and the current gun's damage. Armor and ammo are left
        /// as they are, and both special timers restart at zero.
        /// </summary>
        public void Start_Level_Stats()
        {
            life = 100;
            damage = mygun.damage;
            special1_timer = 0f;
            special2_timer = 0f;
        }
        /// <summary>
        /// Recomputes gun-derived limits from mygun.id. swap_items calls it after every equip
        /// change. Movement speed is always reset to 3 here, whatever is equipped.
        /// </summary>
        public void get_totals()
        {
            get_gun_ammo_max(mygun.id);
            get_gun_attributes_to_reload(mygun.id);
            // The fixed 3 replaces any earlier speed value on every equip change.
            myspeed = 3;
        }
        // STATS parse and compare item

        public String compare_items(inventory_entry E, String value_type, int which_ring)
        {
            // Builds a bracketed difference between item E and the item in the matching equipment
            // slot for one stat. Example: armor 12 against an equipped 7 gives "(+5)", and 4
            // against 7 gives "(-3)".
            String what_to_output = "";
            // Slot map used below: head is 0, gun is 1, body is 3, and a ring is 2 when which_ring
            // is 0 or 4 for any other value. An unknown type matches no case and ends up as "(0)".
            switch (E.type)
            {
                case "gun":
                    // For one value_type at most one of the > and < branches can match, so the
                    // string gets a single sign and number. Equal values add nothing.
                    if (value_type == "life" && E.life > my_equipment[1].life)
                    {
                        what_to_output = what_to_output + "+";
                        what_to_output = what_to_output + Convert.ToString(E.life - my_equipment[1].life);
                    }
                    if (value_type == "life" && E.life < my_equipment[1].life)
                    {
                        what_to_output = what_to_output + "-";
                        what_to_output = what_to_output + Convert.ToString(my_equipment[1].life - E.life);
                    }
                    if (value_type == "armor" && E.armor > my_equipment[1].armor)
                    {
                        what_to_output = what_to_output + "+";
                        what_to_output = what_to_output + Convert.ToString(E.armor - my_equipment[1].armor);
                    }
                    if (value_type == "armor" && E.armor < my_equipment[1].armor)
                    {
                        what_to_output = what_to_output + "-";
                        what_to_output = what_to_output + Convert.ToString(my_equipment[1].armor - E.armor);
                    }
                    if (value_type == "damage" && E.damage > my_equipment[1].damage)
                    {
                        what_to_output = what_to_output + "+";
                        what_to_output = what_to_output + Convert.ToString(E.damage - my_equipment[1].damage);
                    }
                    if (value_type == "damage" && E.damage < my_equipment[1].damage)
                    {
                        what_to_output = what_to_output + "-";
                        what_to_output = what_to_output + Convert.ToString(my_equipment[1].damage - E.damage);
                    }
                    break;
                case "ring":
                    // which_ring picks which worn ring to compare against: 0 means slot 2, every
                    // other value means slot 4.
                    switch (which_ring)
                    {
                        case 0:
                            // 2
                            if (value_type == "life" && E.life > my_equipment[2].life)
                            {
                                what_to_output = what_to_output + "+";
                                what_to_output = what_to_output + Convert.ToString(E.life - my_equipment[2].life);
                            }
                            if (value_type == "life" && E.life < my_equipment[2].life)
                            {
                                what_to_output = what_to_output + "-";
                                what_to_output = what_to_output + Convert.ToString(my_equipment[2].life - E.life);
                            }
                            if (value_type == "armor" && E.armor > my_equipment[2].armor)
                            {
                                what_to_output = what_to_output + "+";
                                what_to_output = what_to_output + Convert.ToString(E.armor - my_equipment[2].armor);
                            }
                            if (value_type == "armor" && E.armor < my_equipment[2].armor)
                            {
                                what_to_output = what_to_output + "-";
                                what_to_output = what_to_output + Convert.ToString(my_equipment[2].armor - E.armor);
                            }
                            if (value_type == "damage" && E.damage > my_equipment[2].damage)
                            {
                                what_to_output = what_to_output + "+";
                                what_to_output = what_to_output + Convert.ToString(E.damage - my_equipment[2].damage);
                            }
                            if (value_type == "damage" && E.damage < my_equipment[2].damage)
                            {
                                what_to_output = what_to_output + "-";
                                what_to_output = what_to_output + Convert.ToString(my_equipment[2].damage - E.damage);
                            }
                            break;
                        // Any which_ring value other than 0, including negative ones, compares
                        // against slot 4.
                        default:
                            //4
                            if (value_type == "life" && E.life > my_equipment[4].life)
                            {
                                what_to_output = what_to_output + "+";
                                what_to_output = what_to_output + Convert.ToString(E.life - my_equipment[4].life);
                            }
                            if (value_type == "life" && E.life < my_equipment[4].life)
                            {
                                what_to_output = what_to_output + "-";
                                what_to_output = what_to_output + Convert.ToString(my_equipment[4].life - E.life);
                            }
                            if (value_type == "armor" && E.armor > my_equipment[4].armor)
                            {
                                what_to_output = what_to_output + "+";
                                what_to_output = what_to_output + Convert.ToString(E.armor - my_equipment[4].armor);
                            }
                            if (value_type == "armor" && E.armor < my_equipment[4].armor)
                            {
                                what_to_output = what_to_output + "-";
                                what_to_output = what_to_output + Convert.ToString(my_equipment[4].armor - E.armor);
                            }
                            if (value_type == "damage" && E.damage > my_equipment[4].damage)
                            {
                                what_to_output = what_to_output + "+";
                                what_to_output = what_to_output + Convert.ToString(E.damage - my_equipment[4].damage);
                            }
                            if (value_type == "damage" && E.damage < my_equipment[4].damage)
                            {
                                what_to_output = what_to_output + "-";
                                what_to_output = what_to_output + Convert.ToString(my_equipment[4].damage - E.damage);
                            }
                            break;
                    }
                    break;
                case "body":
                    if (value_type == "life" && E.life > my_equipment[3].life)
                    {
                        what_to_output = what_to_output + "+";
                        what_to_output = what_to_output + Convert.ToString(E.life - my_equipment[3].life);
                    }
                    if (value_type == "life" && E.life < my_equipment[3].life)
                    {
                        what_to_output = what_to_output + "-";
                        what_to_output = what_to_output + Convert.ToString(my_equipment[3].life - E.life);
                    }
                    if (value_type == "armor" && E.armor > my_equipment[3].armor)
                    {
                        what_to_output = what_to_output + "+";
                        what_to_output = what_to_output + Convert.ToString(E.armor - my_equipment[3].armor);
                    }
                    if (value_type == "armor" && E.armor < my_equipment[3].armor)
                    {
                        what_to_output = what_to_output + "-";
                        what_to_output = what_to_output + Convert.ToString(my_equipment[3].armor - E.armor);
                    }
                    if (value_type == "damage" && E.damage > my_equipment[3].damage)
                    {
                        what_to_output = what_to_output + "+";
                        what_to_output = what_to_output + Convert.ToString(E.damage - my_equipment[3].damage);
                    }
                    if (value_type == "damage" && E.damage < my_equipment[3].damage)
                    {
                        what_to_output = what_to_output + "-";
                        what_to_output = what_to_output + Convert.ToString(my_equipment[3].damage - E.damage);
                    }
                    break;
                case "head":
                    if (value_type == "life" && E.life > my_equipment[0].life)
                    {
                        what_to_output = what_to_output + "+";
                        what_to_output = what_to_output + Convert.ToString(E.life - my_equipment[0].life);
                    }
                    if (value_type == "life" && E.life < my_equipment[0].life)
                    {
                        what_to_output = what_to_output + "-";
                        what_to_output = what_to_output + Convert.ToString(my_equipment[0].life - E.life);
                    }
                    if (value_type == "armor" && E.armor > my_equipment[0].armor)
                    {
                        what_to_output = what_to_output + "+";
                        what_to_output = what_to_output + Convert.ToString(E.armor - my_equipment[0].armor);
                    }
                    if (value_type == "armor" && E.armor < my_equipment[0].armor)
                    {
                        what_to_output = what_to_output + "-";
                        what_to_output = what_to_output + Convert.ToString(my_equipment[0].armor - E.armor);
                    }
                    if (value_type == "damage" && E.damage > my_equipment[0].damage)
                    {
                        what_to_output = what_to_output + "+";
                        what_to_output = what_to_output + Convert.ToString(E.damage - my_equipment[0].damage);
                    }
                    if (value_type == "damage" && E.damage < my_equipment[0].damage)
                    {
                        what_to_output = what_to_output + "-";
                        what_to_output = what_to_output + Convert.ToString(my_equipment[0].damage - E.damage);
                    }
                    break;
                default:                    
                    break;
            }
           
            // An empty result covers equal stats, an unknown value_type and an unknown item type,
            // and all of these show as "(0)".
            if (what_to_output != "")
            {
                what_to_output = "(" + what_to_output + ")";
            }
            else
            {
                what_to_output = "(0)";
            }
        return what_to_output;
        }
        /// <summary>
        /// Fills messages[0..5] with the item's name, flavor text, three stat lines and passive
        /// line. messages must hold at least six entries.
        /// </summary>
        public void read_inventory(inventory_entry E)
        {
            // An empty name marks an empty slot; transfer_vault turns null names into "" so empty
            // vault slots take this path.
            if (E.name != "")
            {
                messages[0] = E.name;
                messages[1] = E.flavor;
                messages[2] = "Life: " + E.life;
                messages[3] = "Armor: " + E.armor;
                messages[4] = "Damage: " + E.damage;
                if (E.passive != "")
                {
                    // Movement Speed passives are shown ten times their stored amount; for
                    // example, passive_amount 2 prints "+ 20% Movement Speed". Every other passive
                    // prints the raw amount.
                    if (E.passive == "Movement Speed")
                    {
                        messages[5] = "+ " + ((E.passive_amount) * 10) + "% " + E.passive;
                    }
                    else
                    {
                        messages[5] = "+ " + E.passive_amount + "% " + E.passive;
                    }
                }
                else
                {
                    messages[5] = "";
                }
            }
            else
            {
                // Clears all six lines so no text from a previously viewed item remains.
                for (int i = 0; i < 6; i++)
                {
                    messages[i] = "";
                }
            }
        }
        /// <summary>
        /// When the cursor destination lands exactly on one of the five equipment-slot cells, sets
        /// inv_sourceB to that slot's highlight rectangle. Other destinations leave inv_sourceB
        /// unchanged. The X offsets 366, 427 and 488 are columns 6, 7 and 8 at the 61 px pitch, and
        /// the Y offsets 0, 61 and 122 are rows 0, 1 and 2.
        /// </summary>
        public void calculate_inventory_source_destination()
        {
            // gun, ring, body, head
            if (inv_destination.X == (int)(top_left.X + 75f + 366f))
            {
                // Exact float equality works only because setup_inventory_glide and
                // maintain_inventory_glide build inv_destination with the same int-truncated
                // formula. Changing either formula stops these matches.
                if (inv_destination.Y == (int)(top_left.Y + 75f + 00f))
                {
                    // Only this first slot also snaps inv_source to the destination; the other
                    // four change just the rectangle.
                    inv_source = inv_destination;
                    inv_sourceB = new Rectangle((int)(top_left.X + 552), (int)(top_left.Y + 77), 58, 58);
                }
            }
            if (inv_destination.X == (int)(top_left.X + 75f + 366f))
            {
                if (inv_destination.Y == (int)(top_left.Y + 75f + 61f))
                {
                    inv_sourceB = new Rectangle((int)(top_left.X + 502), (int)(top_left.Y + 141), 192, 60);
                }
            }
            if (inv_destination.X == (int)(top_left.X + 75f + 427f))
            {
                if (inv_destination.Y == (int)(top_left.Y + 75f + 122f))
                {
                    inv_sourceB = new Rectangle((int)(top_left.X + 552), (int)(top_left.Y + 207), 72, 84);
                }
            }
            if (inv_destination.X == (int)(top_left.X + 75f + 366f))
            {
                if (inv_destination.Y == (int)(top_left.Y + 75f + 122f))
                {
                    inv_sourceB = new Rectangle((int)(top_left.X + 482), (int)(top_left.Y + 227), 56, 56);
                }
            }
            if (inv_destination.X == (int)(top_left.X + 75f + 488f))
            {
                if (inv_destination.Y == (int)(top_left.Y + 75f + 122f))
                {
                    inv_sourceB = new Rectangle((int)(top_left.X + 637), (int)(top_left.Y + 227), 56, 56);
                }
            }
        }
        /// <summary>
        /// Sets the glide start (inv_source) to the cell the cursor just left and the glide end
        /// (inv_destination) to the cell now hovered. gdirection 1 means it came from the right, 2
        /// from the left, 3 from the row above and 4 from the row below. Any other gdirection
        /// leaves inv_source unchanged.
        /// </summary>
        public void setup_inventory_glide()
        {
            // Inventory cells start 75 px right and 75 px down from top_left. Vault cells start
            // 125 px right, and vault rows with index 2 or more sit a further 78 px lower.
            if (vault_inv == false)
            {
                // Coordinates are cast to int so they match the integer offsets compared in
                // calculate_inventory_source_destination.
                if (gdirection == 1)
                {
                    inv_source = new Vector2((int)(top_left.X + 75f + (inv_hover.X + 1f) * 61f), (int)(top_left.Y + 75f + inv_hover.Y * 61f));
                }
                if (gdirection == 2)
                {
                    inv_source = new Vector2((int)(top_left.X + 75f + (inv_hover.X - 1f) * 61f), (int)(top_left.Y + 75f + inv_hover.Y * 61f));
                }
                if (gdirection == 3)
                {
                    inv_source = new Vector2((int)(top_left.X + 75f + inv_hover.X * 61f), (int)(top_left.Y + 75f + (inv_hover.Y - 1f) * 61f));
                }
                if (gdirection == 4)
                {
                    inv_source = new Vector2((int)(top_left.X + 75f + inv_hover.X * 61f), (int)(top_left.Y + 75f + (inv_hover.Y + 1f) * 61f));
                }
                inv_destination = new Vector2((int)(top_left.X + 75f + inv_hover.X * 61f), (int)(top_left.Y + 75f + inv_hover.Y * 61f));
            }
            else
            {
                // Example for the vault grid: inv_hover (2, 3) gives a destination of
                // top_left.X+125+122 and top_left.Y+75+183+78, since row 3 is past the 78 px gap.
                if (gdirection == 1)
                {
                    inv_source = new Vector2((int)(top_left.X + 125f + (inv_hover.X + 1f) * 61f), (int)(top_left.Y + 75f + inv_hover.Y * 61f));
                    // The gap test uses the row of the source cell: for a sideways move that is
                    // the hovered row itself.
                    if (inv_hover.Y > 1f)
                    {
                        inv_source.Y = (int)(top_left.Y + 75f + inv_hover.Y * 61f + 78f);
                    }
                }
                if (gdirection == 2)
                {
                    inv_source = new Vector2((int)(top_left.X + 125f + (inv_hover.X - 1f) * 61f), (int)(top_left.Y + 75f + inv_hover.Y * 61f));
                    if (inv_hover.Y > 1f)
                    {
                        inv_source.Y = (int)(top_left.Y + 75f + inv_hover.Y * 61f + 78f);
                    }
                }
                if (gdirection == 3)
                {
                    inv_source = new Vector2((int)(top_left.X + 125f + inv_hover.X * 61f), (int)(top_left.Y + 75f + (inv_hover.Y - 1f) * 61f));
                    // For a move from above, the source row is inv_hover.Y-1, so the gap is added
                    // only when that row is 2 or more.
                    if (inv_hover.Y - 1f > 1f)
                    {
                        inv_source.Y = (int)(top_left.Y + 75f + (inv_hover.Y - 1f) * 61f + 78f);
                    }
                }
                if (gdirection == 4)
                {
                    inv_source = new Vector2((int)(top_left.X + 125f + inv_hover.X * 61f), (int)(top_left.Y + 75f + (inv_hover.Y + 1f) * 61f));
                    // For a move from below, the source row is inv_hover.Y+1. For example,
                    // hovering row 1 means the source is row 2, which lies past the gap.
                    if (inv_hover.Y + 1f > 1f)
                    {
                        inv_source.Y = (int)(top_left.Y + 75f + (inv_hover.Y + 1f) * 61f + 78f);
                    }
                }
                inv_destination = new Vector2((int)(top_left.X + 125f + inv_hover.X * 61f), (int)(top_left.Y + 75f + inv_hover.Y * 61f));
                if (inv_hover.Y > 1f)
                {
                    inv_destination.Y = (int)(top_left.Y + 75f + inv_hover.Y * 61f + 78f);
                }
            }
        }
        /// <summary>
        /// Swaps one inventory slot with one vault slot and plays sound 3. Before storing, it
        /// replaces null name, passive, type and flavor strings with "" on both entries. After the
        /// swap, read_inventory's empty-name test and the type switches see "" and not null.
        /// </summary>
        public void transfer_vault(int inv_item, int vault_item)
        {
            sounds[3].Play();
            // Both entries are read before either array is written, so the exchange does not lose
            // either item.
            inventory_entry temporary_inv = my_inventory[inv_item];
            inventory_entry temporary_vault = my_vault[vault_item];
            // inv
            if (temporary_inv.name == null)
            {
                temporary_inv.name = "";
            }
            if (temporary_inv.passive == null)
            {
                temporary_inv.passive = "";
            }
            if (temporary_inv.type == null)
            {
                temporary_inv.type = "";
            }
            if (temporary_inv.flavor == null)
            {
                temporary_inv.flavor = "";
            }
            // vault
            if (temporary_vault.name == null)
            {
                temporary_vault.name = "";
            }
            if (temporary_vault.passive == null)
            {
                temporary_vault.passive = "";
            }
            if (temporary_vault.type == null)
            {
                temporary_vault.type = "";
            }
            if (temporary_vault.flavor == null)
            {
                temporary_vault.flavor = "";
            }
            // The normalised entries are written crosswise, so each array receives the other's
            // item.
            my_vault[vault_item] = temporary_inv;
            my_inventory[inv_item] = temporary_vault;
        }
        // STATS select item for inventory
        public void swap_items(int inventory_space)
        {
            // Equips the item in inventory slot inventory_space by exchanging it with the
            // equipment slot for its type. The old equipped item drops back into that inventory
            // slot. The sound plays even when the slot type matches no case.
            sounds[3].Play();
            inventory_entry temporary;
            // Type decides the slot: head goes to 0, gun to 1, ring to 2 or 4, body to 3. Items of
            // any other type, such as an empty "", are not moved.
            switch (my_inventory[inventory_space].type)
            {
                case "head":
                    temporary = my_equipment[0];
                    my_equipment[0] = my_inventory[inventory_space];
                    my_inventory[inventory_space] = temporary;
                    myhead = my_equipment[0].which;
                    get_totals();
                    break;
                case "ring":
                    // The ring slot follows the pad buttons held in `current`: A fills slot 2 and
                    // B fills slot 4. With both held, the two swaps run in turn. Inventory item X,
                    // ring-2 Y and ring-4 Z end as slot 2 X, slot 4 Y and inventory Z. With
                    // neither held, nothing moves.
                    if (current.Buttons.A == ButtonState.Pressed)
                    {
                        temporary = my_equipment[2];
                        my_equipment[2] = my_inventory[inventory_space];
                        my_inventory[inventory_space] = temporary;
                        myring1 = my_equipment[2].which;
                    }
                    if (current.Buttons.B == ButtonState.Pressed)
                    {
                        temporary = my_equipment[4];
                        my_equipment[4] = my_inventory[inventory_space];
                        my_inventory[inventory_space] = temporary;
                        myring2 = my_equipment[4].which;
                    }
                    get_totals();
                    break;
                case "body":
                    temporary = my_equipment[3];
                    my_equipment[3] = my_inventory[inventory_space];
                    my_inventory[inventory_space] = temporary;
                    mybody = my_equipment[3].which;
                    get_totals();
                    break;
                case "gun":
                    temporary = my_equipment[1];
                    my_equipment[1] = my_inventory[inventory_space];
                    my_inventory[inventory_space] = temporary;
                    get_totals();
                    break;
                // Unknown types fall through without calling get_totals.
                default:                    
                    break;
            }
        }
        
        /// <summary>
        /// Recomputes the glide target for the cell now hovered, using the same grid origins as
        /// setup_inventory_glide. Vault rows with index 2 or more are shifted down by 78 px.
        /// </summary>
        public void maintain_inventory_glide()
        {
            if (vault_inv == true)
            {
                // The 78 is added after truncation here and before it in setup_inventory_glide.
                // For the positive coordinates used, both give the same integer.
                if (inv_hover.Y < 2)
                {
                    inv_destination = new Vector2((int)(top_left.X + 125f + inv_hover.X * 61f), (int)(top_left.Y + 75f + inv_hover.Y * 61f));
                }
                else
                {
                    inv_destination = new Vector2((int)(top_left.X + 125f + inv_hover.X * 61f), (int)(top_left.Y + 75f + inv_hover.Y * 61f) + 78);
                }
            }
            else
            {
                inv_destination = new Vector2((int)(top_left.X + 75f + inv_hover.X * 61f), (int)(top_left.Y + 75f + inv_hover.Y * 61f));
            }
        }

        /// <summary>
        /// Fires a bullet by reusing the first inactive entry in the bullet pool. If every entry is
        /// active, the shot is dropped with no error.
        /// </summary>
        public void Add_Bullet(int ntype, Vector2 npos, float nrot, float nspeed, SpriteEffects nreverse, int ndamage, String ngood)
        {
            // Scanning stops at the first free entry, so lower indices are reused first.
            for (int i = 0; i < bullet.Count<Bullet>(); i++)
            {
                if (bullet[i].active == false)
                {
                    bullet[i].Reset(ntype, npos, nrot, nspeed, nreverse, ndamage, ngood);
                    // Only bullets not tagged "bad" and whose type, after Reset, is not 8 are
                    // moved to the muzzle. Other bullets start at npos.
                    if (ngood != "bad" && bullet[i].type != 8) //nanobot
                    {
                        bullet[i].To_Muzzle();
                    }
                    // Marking it active after Reset keeps the entry from being picked again until
                    // something sets active back to false.
                    bullet[i].active = true;
                    break;
                }
            }
        }
        /// <summary>
        /// Returns true when a player-sized box at `future` touches no solid cell in the 5×5 cells
        /// around it. The box spans 15 px each side, 22 px below and 44 px above the point.
        /// InitializeSpecial uses it to test each blink step.
        /// </summary>
        public bool blink_check(Vector2 future)
        {
            // Fixed sizes are used here and not a rectangle, so the box does not follow the
            // sprite's size.
            int width_diff=15;
            int height_diff=22;
            Vector2 const_pos = new Vector2(0f, 0f);
            const_pos.X = (int)(future.X - future.X % 100f) / 100;
            const_pos.Y = (int)(future.Y - future.Y % 100f) / 100;
            for (int xcoord = (int)const_pos.X - 2; xcoord < (int)const_pos.X + 3; xcoord++)
            {
                for (int ycoord = (int)const_pos.Y - 2; ycoord < (int)const_pos.Y + 3; ycoord++)
                {
                    if ((xcoord > -1 && xcoord < max_x && ycoord > -1) && ycoord < max_y)
                    {
                        if (map[xcoord, ycoord] > 0)
                        {
                            // Example: future.Y 250 against row 1 (100..200) gives 250-44 = 206,
                            // which is past 200, so no hit. Row 2 (200..300) overlaps because 272
                            // ≥ 200 and 206 ≤ 300.
                            if (future.X + width_diff >= xcoord * 100 && future.X - width_diff <= xcoord * 100 + 100 && future.Y + height_diff >= ycoord * 100 && future.Y - height_diff*2 <= ycoord * 100 + 100)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        // base specials
        public void InitializeSpecial(int index)
        {
            // Starts special `index`: sets its timers or effect values and sprays debris at the
            // player. For the multiplayer case it writes the byte 3 and then the index to
            // packetWriter. Indices outside 0..9 skip the switch but are still written.
            int which=0;
            switch (index)
            {
                case 0:
                    sword_timer = 10; // sword
                    which = 10;
                    sword_image_timer = 0;
                    specialdebris(bodypos, 31);
                    break;
                case 1:
                    fire_release_timer = 0; // fireball
                    hot_timer = 5;
                    which = 5;
                    specialdebris(bodypos, 30);
                    break;
                case 2:
                    life = 100; // nanobots
                    specialdebris(bodypos, 54);
                    which = 2;
                    break;
                case 3:
                    shield_timer = 5; // shield 200
                    which = 5;
                    shield = 200;
                    specialdebris(bodypos, 50);
                    break;
                case 4:
                    buzzsaw_timer = 4; // buzzsaw
                    specialdebris(bodypos, 30);
                    which = 4;
                    break;
                case 5:
                    vanish_timer = 3; // vanish 200
                    which = 3;
                    vanish = 200;
                    specialdebris(bodypos, 30);
                    break;
                case 6:
                    which = 2;
                    // blink forward
                    specialdebris(bodypos, 30);
                    // Blink moves in up to ten 25 px steps, at most 250 px, in the facing
                    // direction and stops before the first blocked step. Example: from X 1000
                    // toward a wall cell starting at 1100 on the same row, steps to 1025, 1050 and
                    // 1075 pass (1090 < 1100). The step to 1100 gives 1115 ≥ 1100 and fails, so
                    // the player ends at 1075.
                    for (int i = 0; i < 10; i++)
                    {
                        if (reverse == SpriteEffects.None)
                        {
                            // Each step is tested before moving, so the player never enters a
                            // solid cell.
                            if (blink_check(new Vector2(bodypos.X + 25, bodypos.Y)) == true)
                            {
                                bodypos.X = bodypos.X + 25; 
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            if (blink_check(new Vector2(bodypos.X - 25, bodypos.Y)) == true)
                            {
                                bodypos.X = bodypos.X - 25;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    break;
                case 7:
                    landmine_timer = 1;// landmine
                    which = 1;
                    specialdebris(bodypos, 30);
                    break;
                case 8:
                    smokescreen_timer = 8;// smokescreen
                    which = 8;
                    // smoke 56
                    Add_Debris(56, bodypos);
                    break;
                case 9:
                    // 4 is the laser gun and it is swapped to
                    laser_timer = 6;// laser
                    which = 6;
                    laser_image_timer = 0;
                    specialdebris(bodypos, 31);
                    // Ammo limits for gun 4 are loaded first, and the current gun id is kept in
                    // save_original_gun before mygun.id is switched to 4.
                    get_gun_ammo_max(4);
                    save_original_gun = mygun.id;
                    mygun.id = 4;
                    ammo_reload = false;
                    break;
            }
            // Only written when a gamer is signed in and the game is not in trial mode. Any
            // exception from the writer is swallowed, so special activation still goes ahead if
            // writing fails.
            if (myGamer != null && !Guide.IsTrialMode)
            {
                try
                {
                    packetWriter.Write((Byte)3);
                    packetWriter.Write((Byte)index);
                }
                catch { }
            }
        }
        /// <summary>
        /// Scatters 20 debris pieces around a point. The exclusive upper bound of
        /// Random.Next keeps the offsets between -25 and +24 px.
        /// </summary>
        private void specialdebris(Vector2 pos, int debris_type)
        {
            for (int i = 0; i < 20; i++)
            {
                Vector2 smoke = new Vector2(0f, 0f);
                smoke.X = R.Next((int)(pos.X - 25), (int)(pos.X + 25));
                smoke.Y = R.Next((int)(pos.Y - 25), (int)(pos.Y + 25));
                Add_Debris(debris_type, smoke);
            }
        }
        /// <summary>
        /// Starts special `index` for whichever slot the caller passes: it copies that special's
        /// cooldown and timer into the caller's ref fields and then runs its effect. It sets them
        /// without checking whether a cooldown has run out.
        /// </summary>
        public void Use_Special(ref float special_cooldown, ref float special_timer, int index)
        {
            // The values are written before InitializeSpecial runs, so they are already in place
            // if the effect code reads them.
            special_cooldown = specials[index].cooldown;
            special_timer = specials[index].timer;
            InitializeSpecial(index);
        }
        // save_load
        public void DoSaveGame()
        {
            // Copies progress into saveThread.Save_Data: xp, level, unlocks, perks, specials, gun
            // id, head, money and the unlock and costume arrays. Writing to storage is not done
            // here.
            saveThread.Save_Data.xp = xp;
            saveThread.Save_Data.level = level;
            saveThread.Save_Data.unlocks = unlocks;
            saveThread.Save_Data.perk1 = perk1;
            saveThread.Save_Data.perk2 = perk2;
            saveThread.Save_Data.special1 = special1;
            saveThread.Save_Data.special2 = special2;
            saveThread.Save_Data.gnum = mygun.id;
            saveThread.Save_Data.head = myhead;
            saveThread.Save_Data.money = money;
            // Fixed counts are copied element by element: 10 special unlocks, 12 perk unlocks and
            // 40 costumes. Both sides need at least that many entries.
            for (int i = 0; i < 10; i++)
            {
                saveThread.Save_Data.special_unlocks[i] = special_unlocks[i];
            }
            for (int i = 0; i < 12; i++)
            {
                saveThread.Save_Data.perk_unlocks[i] = perk_unlocks[i];
            }
            for (int i = 0; i < 40; i++)
            {
                saveThread.Save_Data.costumes[i] = costumes[i];
            }
        }
        /// <summary>
        /// Restores the same fields from saveThread.Save_Data; in trial mode the saved perks and
        /// specials are not applied.
        /// </summary>
        public void DoLoadGame()
        {
            xp = saveThread.Save_Data.xp;
            level = saveThread.Save_Data.level;
            unlocks = saveThread.Save_Data.unlocks;
            // The tutorial keeps Load_Stuff's trial loadout until it ends.
            if (!is_trial)
            {
                perk1 = saveThread.Save_Data.perk1;
                perk2 = saveThread.Save_Data.perk2;
                special1 = saveThread.Save_Data.special1;
                special2 = saveThread.Save_Data.special2;
            }
            // Gun ammo limits are recomputed right after the gun id is restored, so ammo_max
            // matches the loaded gun.
            mygun.id = saveThread.Save_Data.gnum;
            get_gun_ammo_max(mygun.id);
            myhead = saveThread.Save_Data.head;
            money = saveThread.Save_Data.money;
            for (int i = 0; i < 10; i++)
            {
                special_unlocks[i] = saveThread.Save_Data.special_unlocks[i];
            }
            for (int i = 0; i < 12; i++)
            {
                perk_unlocks[i] = saveThread.Save_Data.perk_unlocks[i];
            }
            for (int i = 0; i < 40; i++)
            {
                costumes[i] = saveThread.Save_Data.costumes[i];
            }
        }
        /// <summary>
        /// Maps an image index to a gun group by ranges: up to 5 gives 0, 6–11 gives 1, 12–16 gives
        /// 2, 17–21 gives 3 and anything higher gives 4. For example, 14 returns 2.
        /// </summary>
        public int determine_gun_from_image(int which)
        {
            // Ranges are tested in ascending order, so negative indices also return 0.
            if (which <= 5)
            {
                return 0;
            }
            if (which <= 11)
            {
                return 1;
            }
            if (which <= 16)
            {
                return 2;
            }
            if (which <= 21)
            {
                return 3;
            }
            return 4;

        }
    }
}
