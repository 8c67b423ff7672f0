/*
 * Builds the game's starting state in one pass. It picks a small fixed arena when
 * Guide.IsTrialMode is true, and moves sounds, songs and textures from the arrays already held by
 * loadThread into named fields. It fills the lookup tables of names, descriptions, timers, XP
 * values and rectangles for specials, perks, medals, announcements, menus, debris, blood, enemies,
 * legs and bullets. It also resets unlock flags, message slots and inventory and vault entries,
 * and fills the debris, chest, heart, blood and bullet arrays with fresh inactive objects,
 * creating new popups as well. Everything is addressed by fixed array index, so each array must
 * already exist with at least as many slots as are written here, and loadThread's arrays must be
 * filled before the call.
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
namespace blockops
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Takes no arguments, returns nothing and only writes fields of this Game1, calling
        /// cameraSetup partway through and get_totals at the end. Calling it again repeats every
        /// reset, so unlock flags, medal counts, message slots, inventory and vault contents held
        /// in these fields go back to empty each time.
        /// </summary>
        public void Load_Stuff()
        {
            // Guide.IsTrialMode comes from XNA GamerServices. When it is true, a hard-coded 8 by 4
            // map is built here. When it is false, only is_trial is written, and map, backmap,
            // max_x, max_y, bodypos and the special and perk choices keep whatever values they
            // already had.
            if (Guide.IsTrialMode)
            {
                this.special1 = 0;
                this.special2 = 1;
                this.perk1 = 0;
                this.perk2 = 1;
                this.is_trial = true;
                this.bodypos = new Vector2(400f, 200f);
                // Both grids have 8 entries in the first dimension and 4 in the second. max_x and
                // max_y repeat those sizes, so they must be changed together with the array
                // dimensions.
                this.map = new int[8, 4];
                this.backmap = new int[8, 4];
                this.max_x = 8;
                this.max_y = 4;
                // The bounds come from GetLength, so the loops follow the array sizes if the grid
                // dimensions above change.
                for (int i = 0; i < this.map.GetLength(0); i++)
                {
                    for (int j = 0; j < this.map.GetLength(1); j++)
                    {
                        // Each cell starts at 0 and later checks overwrite it, so the last
                        // matching rule wins. Rows j == 0 and j == 3 override columns i == 0 and i
                        // == 7. Examples: map[0,0] becomes 0, then 16, then 17; map[0,1] ends at
                        // 16; map[3,1] stays 0; map[7,3] ends at 17.
                        this.map[i, j] = 0;
                        if (i == 0 || i == this.map.GetLength(0) - 1)
                        {
                            this.map[i, j] = 16;
                        }
                        if (j == 0)
                        {
                            this.map[i, j] = 17;
                        }
                        if (j == 3)
                        {
                            this.map[i, j] = 17;
                        }
                        // backmap only gets values in rows 0 to 2. Row 3 keeps the 0 that a new
                        // int array starts with. Example: backmap[5,2] is 18, backmap[5,1] is 19,
                        // backmap[5,0] is 20 and backmap[5,3] is 0. These three checks are
                        // mutually exclusive, so their order does not change the result.
                        if (j == 2)
                        {
                            this.backmap[i, j] = 18;
                        }
                        if (j == 1)
                        {
                            this.backmap[i, j] = 19;
                        }
                        if (j == 0)
                        {
                            this.backmap[i, j] = 20;
                        }
                    }
                }
            }
            else
            {
                // Written explicitly so that is_trial matches the current Guide.IsTrialMode
                // reading on every call, even if an earlier call had set it to true.
                this.is_trial = false;
            }
            // Copies element by element from loadThread's arrays into this object's own arrays.
            // Both sides need at least 12 sound slots and 4 song slots, or the indexing throws
            // IndexOutOfRangeException. The slot numbers are the only link between the two, so
            // reordering the loaded content means changing these indices too.
            this.sounds[0] = this.loadThread.sounds[0];
            this.sounds[1] = this.loadThread.sounds[1];
            this.sounds[2] = this.loadThread.sounds[2];
            this.sounds[3] = this.loadThread.sounds[3];
            this.sounds[4] = this.loadThread.sounds[4];
            this.sounds[5] = this.loadThread.sounds[5];
            this.sounds[6] = this.loadThread.sounds[6];
            this.sounds[7] = this.loadThread.sounds[7];
            this.sounds[8] = this.loadThread.sounds[8];
            this.sounds[9] = this.loadThread.sounds[9];
            this.sounds[10] = this.loadThread.sounds[10];
            this.sounds[11] = this.loadThread.sounds[11];

            this.songs[0] = this.loadThread.songs[0];
            this.songs[1] = this.loadThread.songs[1];
            this.songs[2] = this.loadThread.songs[2];
            this.songs[3] = this.loadThread.songs[3];
            // Textures are spread over named fields by fixed index, 0 through 22. Slot 13 is not
            // read here, so the later fields keep their numbers 14 to 22 rather than shifting
            // down.
            this.perk_image = this.loadThread.textures[0];
            this.planets = this.loadThread.textures[1];
            this.medal_image = this.loadThread.textures[2];
            this.redscreen = this.loadThread.textures[3];
            this.special_image = this.loadThread.textures[4];
            this.buttons = this.loadThread.textures[5];
            this.hover = this.loadThread.textures[6];
            this.black = this.loadThread.textures[7];
            this.blue = this.loadThread.textures[8];
            this.yellow = this.loadThread.textures[9];
            this.purple = this.loadThread.textures[10];
            this.debris_texture = this.loadThread.textures[11];
            this.bloods = this.loadThread.textures[12];
            this.locked = this.loadThread.textures[14];
            this.terrains = this.loadThread.textures[15];
            this.bullets = this.loadThread.textures[16];
            this.heads = this.loadThread.textures[17];
            this.bodies = this.loadThread.textures[18];
            this.guns = this.loadThread.textures[19];
            this.legs = this.loadThread.textures[20];

            // thoughts and lobbies use the highest indices, 21 and 22, so loadThread.textures
            // needs at least 23 elements.
            this.thoughts = this.loadThread.textures[21];
            this.lobbies = this.loadThread.textures[22];

            // Count<bool>() is the LINQ extension applied to the array, so each of these loops
            // covers the whole array whatever its length. Every special, perk and costume flag
            // starts false after this.
            for (int i = 0; i < this.special_unlocks.Count<bool>(); i++)
            {
                this.special_unlocks[i] = false;
            }
            for (int i = 0; i < this.perk_unlocks.Count<bool>(); i++)
            {
                this.perk_unlocks[i] = false;
            }
            for (int i = 0; i < this.costumes.Count<bool>(); i++)
            {
                this.costumes[i] = false;
            }
            // Ten 100 by 100 rectangles in two rows of five, at y = 0 and y = 116. The x offsets
            // are uneven (0, 103, 207, 311, 418 on the first row; 0, 107, 213, 317, 424 on the
            // second), so they cannot be rebuilt as index times a fixed step.
            this.specials[0].image = new Rectangle(0, 0, 100, 100);
            this.specials[1].image = new Rectangle(103, 0, 100, 100);
            this.specials[2].image = new Rectangle(207, 0, 100, 100);
            this.specials[3].image = new Rectangle(311, 0, 100, 100);
            this.specials[4].image = new Rectangle(418, 0, 100, 100);

            this.specials[5].image = new Rectangle(0, 116, 100, 100);
            this.specials[6].image = new Rectangle(107, 116, 100, 100);
            this.specials[7].image = new Rectangle(213, 116, 100, 100);
            this.specials[8].image = new Rectangle(317, 116, 100, 100);
            this.specials[9].image = new Rectangle(424, 116, 100, 100);

            // Each special gets a name, a description, a timer and a cooldown. Where a description
            // names a duration, timer holds the same number: Sword Rage 10, Vanish 3, Laser 8.
            // Syringe, Blink and Landmine have timer 0. Cooldowns here are 30, 45 or 60.
            this.specials[0].name = "Sword Rage";
            this.specials[0].desc = "10 seconds of sword play.";
            this.specials[0].timer = 10;
            this.specials[0].cooldown = 60;

            this.specials[1].name = "Hot Foot";
            this.specials[1].desc = "Speed boost that leaves a trail of fire.";
            this.specials[1].timer = 5;
            this.specials[1].cooldown = 30;
            this.specials[2].name = "Syringe";
            this.specials[2].desc = "Heal to full life instantly.";
            this.specials[2].timer = 0;
            this.specials[2].cooldown = 45;
            this.specials[3].name = "Shield";
            this.specials[3].desc = "Block enemy bullets.";
            this.specials[3].timer = 5;
            this.specials[3].cooldown = 30;
            this.specials[4].name = "Buzzsaws";
            this.specials[4].desc = "Throw buzzsaws in both directions at once.";
            this.specials[4].timer = 4;
            this.specials[4].cooldown = 45;
            this.specials[5].name = "Vanish";
            this.specials[5].desc = "Go invisible for 3 seconds.";
            this.specials[5].timer = 3;
            this.specials[5].cooldown = 30;
            this.specials[6].name = "Blink";
            this.specials[6].desc = "Instantly travel a short distance.";
            this.specials[6].timer = 0;
            this.specials[6].cooldown = 30;
            this.specials[7].name = "Landmine";
            this.specials[7].desc = "Plants a deadly landmine at your feet.";
            this.specials[7].timer = 0;
            this.specials[7].cooldown = 30;
            this.specials[8].name = "Smokescreen";
            this.specials[8].desc = "Smoke lingers and hides you.";
            this.specials[8].timer = 10;
            this.specials[8].cooldown = 45;
            this.specials[9].name = "Laser";
            this.specials[9].desc = "Your bullets go through walls for 8 seconds.";
            this.specials[9].timer = 8;
            this.specials[9].cooldown = 60;
            // Twelve perks, each with a name, a desc and a 100 by 100 rectangle on a four-by-three
            // grid: x at 0, 108, 215 or 323, and y at 0, 104 or 215. No timer or cooldown is set
            // for perks in this method.
            this.perks[0].name = "High Jump";
            this.perks[0].desc = "Jump much higher.";
            this.perks[0].image = new Rectangle(0, 0, 100, 100);
            this.perks[1].name = "Big Clips";
            this.perks[1].desc = "Extra ammo per clip.";
            this.perks[1].image = new Rectangle(108, 0, 100, 100);
            this.perks[2].name = "Vampiric";
            this.perks[2].desc = "Kills restore health.";
            this.perks[2].image = new Rectangle(215, 0, 100, 100);
            this.perks[3].name = "First Strike";
            this.perks[3].desc = "First bullet after spawn does 2x damage.";
            this.perks[3].image = new Rectangle(323, 0, 100, 100);
            this.perks[4].name = "U R Special";
            this.perks[4].desc = "Special ablities recharge faster.";
            this.perks[4].image = new Rectangle(0, 104, 100, 100);
            this.perks[5].name = "Quickness";
            this.perks[5].desc = "Fire bullets faster.";
            this.perks[5].image = new Rectangle(108, 104, 100, 100);
            this.perks[6].name = "Gold Kevlar";
            this.perks[6].desc = "Resistant to special damage.";
            this.perks[6].image = new Rectangle(215, 104, 100, 100);
            this.perks[7].name = "Recharge";
            this.perks[7].desc = "Kills greatly restore abilities.";
            this.perks[7].image = new Rectangle(323, 104, 100, 100);
            this.perks[8].name = "Lighter Mags";
            this.perks[8].desc = "Reload twice as fast.";
            this.perks[8].image = new Rectangle(0, 215, 100, 100);
            this.perks[9].name = "Radar";
            this.perks[9].desc = "Enemy locations shown.";
            this.perks[9].image = new Rectangle(108, 215, 100, 100);
            this.perks[10].name = "Bloody Boots";
            this.perks[10].desc = "Move faster when hurt.";
            this.perks[10].image = new Rectangle(215, 215, 100, 100);
            this.perks[11].name = "Ground Pound";
            this.perks[11].desc = "No falling damage.";
            this.perks[11].image = new Rectangle(323, 215, 100, 100);

            // Every medal count is zeroed first. The loop runs over the whole medals array via
            // Count<Game1.medal>(), independent of how many medals are named below.
            for (int i = 0; i < this.medals.Count<Game1.medal>(); i++)
            {
                this.medals[i].count = 0;
            }
            // Fifteen medals, indices 0 to 14, each get a name, an xp value and a rectangle in
            // three rows of five at y = 0, 107 and 220. xp runs from 50 (Special Ability, Shut
            // Out) up to 2500 (Nuclear).
            this.medals[0].name = "First Blood";
            this.medals[0].xp = 100;
            this.medals[0].image = new Rectangle(0, 0, 100, 100);
            this.medals[1].name = "One Shot";
            this.medals[1].xp = 300;
            this.medals[1].image = new Rectangle(107, 0, 100, 100);
            this.medals[2].name = "Head Shot";
            this.medals[2].xp = 300;
            this.medals[2].image = new Rectangle(212, 0, 100, 100);
            this.medals[3].name = "Survivor";
            this.medals[3].xp = 300;
            this.medals[3].image = new Rectangle(317, 0, 100, 100);
            this.medals[4].name = "RIP Kill";
            this.medals[4].xp = 300;
            this.medals[4].image = new Rectangle(422, 0, 100, 100);
            this.medals[5].name = "Special Ability";
            this.medals[5].xp = 50;
            this.medals[5].image = new Rectangle(0, 107, 100, 100);
            this.medals[6].name = "Grounded";
            this.medals[6].xp = 300;
            this.medals[6].image = new Rectangle(105, 107, 100, 100);
            this.medals[7].name = "Jump Shot";
            this.medals[7].xp = 300;
            this.medals[7].image = new Rectangle(210, 107, 100, 100);
            this.medals[8].name = "Untouched";
            this.medals[8].xp = 300;
            this.medals[8].image = new Rectangle(315, 107, 100, 100);
            this.medals[9].name = "Triple Kill";
            this.medals[9].xp = 100;
            this.medals[9].image = new Rectangle(424, 107, 100, 100);
            this.medals[10].name = "Kill Streak";
            this.medals[10].xp = 250;
            this.medals[10].image = new Rectangle(0, 220, 100, 100);
            this.medals[11].name = "Slaughter";
            this.medals[11].xp = 1000;
            this.medals[11].image = new Rectangle(105, 220, 100, 100);
            this.medals[12].name = "Nuclear";
            this.medals[12].xp = 2500;
            this.medals[12].image = new Rectangle(210, 220, 100, 100);
            this.medals[13].name = "Shut Out";
            this.medals[13].xp = 50;
            this.medals[13].image = new Rectangle(315, 220, 100, 100);
            this.medals[14].name = "Flag Kill";
            this.medals[14].xp = 100;
            this.medals[14].image = new Rectangle(424, 220, 100, 100);



            // announce and announce_color are parallel arrays: the text at index n pairs with the
            // color at the same n. Only index 1 (+1 UNLOCK) is yellow; indices 0 and 2 to 12 are
            // pink. Both arrays need at least 13 slots.
            this.announce[0] = "+1 MONEY";
            this.announce[1] = "+1 UNLOCK";
            this.announce_color[0] = Color.Pink;
            this.announce_color[1] = Color.Yellow;
            this.announce[2] = "Fire Dash!";
            this.announce_color[2] = Color.Pink;
            this.announce[3] = "Ice Block!";
            this.announce_color[3] = Color.Pink;
            this.announce[4] = "Blink!";
            this.announce_color[4] = Color.Pink;
            this.announce[5] = "2 X Damage!";
            this.announce_color[5] = Color.Pink;
            this.announce[6] = "Flame Burst!";
            this.announce_color[6] = Color.Pink;
            this.announce[7] = "Turret!";
            this.announce_color[7] = Color.Pink;
            this.announce[8] = "Armor Up!";
            this.announce_color[8] = Color.Pink;
            this.announce[9] = "Doom Blades!";
            this.announce_color[9] = Color.Pink;
            this.announce[10] = "Heal!";
            this.announce_color[10] = Color.Pink;
            this.announce[11] = "Dark Blast!";
            this.announce_color[11] = Color.Pink;
            this.announce[12] = "Shield!";
            this.announce_color[12] = Color.Pink;

            // Hard-coded bound: mpmessages needs at least 5 slots or this throws. Unlike the
            // Count-based loops, this loop does not follow the array length.
            for (int i = 0; i < 5; i++)
            {
                this.mpmessages[i] = "";
            }
            // After this every otherPlayers entry is null, unlike the debris, chest, heart, blood
            // and bullet arrays below, which get fresh inactive objects.
            for (int i = 0; i < this.otherPlayers.Count<tempPlayer>(); i++)
            {
                this.otherPlayers[i] = null;
            }
            // Also a fixed bound. new_item needs at least 18 slots, the same count as the
            // inventory slots cleared near the end of this method.
            for (int i = 0; i < 18; i++)
            {
                this.new_item[i] = false;
            }
            // Five menu labels at fixed indices 0 to 4, so menu_options needs at least five slots.
            this.menu_options[0] = "Start";
            this.menu_options[1] = "Join";
            this.menu_options[2] = "Market";
            this.menu_options[3] = "Quit";
            this.menu_options[4] = "Reset Game";

            // planet_name and planets_rectangles pair by index 0 to 2. Death Match, Flag King and
            // Zombies each get a rectangle 179 high, with widths 195, 207 and 156.
            this.planet_name[0] = "Death Match";
            this.planet_name[1] = "Flag King";
            this.planet_name[2] = "Zombies";


            this.planets_rectangles[0] = new Rectangle(0, 0, 195, 179);
            this.planets_rectangles[1] = new Rectangle(217, 0, 207, 179);
            this.planets_rectangles[2] = new Rectangle(451, 0, 156, 179);

            // Sixty debris rectangles, indices 0 to 59. Entries 0 to 37 all share y = 0. From 38
            // on, y ranges from 95 to 226. Index 56 is by far the largest at 394 by 267. Entries
            // 30, 31, 50 and 54 share the size 5 by 11.
            this.debris_rectangles[0] = new Rectangle(0, 0, 29, 30);
            this.debris_rectangles[1] = new Rectangle(34, 0, 30, 18);
            this.debris_rectangles[2] = new Rectangle(68, 0, 21, 14);
            this.debris_rectangles[3] = new Rectangle(99, 0, 21, 45);
            this.debris_rectangles[4] = new Rectangle(131, 0, 41, 79);
            this.debris_rectangles[5] = new Rectangle(178, 0, 27, 39);
            this.debris_rectangles[6] = new Rectangle(217, 0, 42, 48);
            this.debris_rectangles[7] = new Rectangle(280, 0, 38, 59);
            this.debris_rectangles[8] = new Rectangle(326, 0, 84, 84);
            this.debris_rectangles[9] = new Rectangle(417, 0, 51, 66);
            this.debris_rectangles[10] = new Rectangle(481, 0, 56, 34);
            this.debris_rectangles[11] = new Rectangle(558, 0, 69, 75);
            this.debris_rectangles[12] = new Rectangle(646, 0, 54, 103);
            this.debris_rectangles[13] = new Rectangle(717, 0, 30, 45);
            this.debris_rectangles[14] = new Rectangle(754, 0, 53, 47);
            this.debris_rectangles[15] = new Rectangle(815, 0, 14, 11);
            this.debris_rectangles[16] = new Rectangle(840, 0, 40, 56);
            this.debris_rectangles[17] = new Rectangle(890, 0, 59, 65);
            this.debris_rectangles[18] = new Rectangle(964, 0, 21, 29);
            this.debris_rectangles[19] = new Rectangle(1003, 0, 72, 78);
            this.debris_rectangles[20] = new Rectangle(1125, 0, 48, 42);
            this.debris_rectangles[21] = new Rectangle(1093, 0, 30, 26);
            this.debris_rectangles[22] = new Rectangle(1172, 0, 56, 78);
            this.debris_rectangles[23] = new Rectangle(1246, 0, 82, 117);
            this.debris_rectangles[24] = new Rectangle(1345, 0, 29, 29);
            this.debris_rectangles[25] = new Rectangle(1386, 0, 56, 76);
            this.debris_rectangles[26] = new Rectangle(1449, 0, 6, 6);
            this.debris_rectangles[27] = new Rectangle(1467, 0, 26, 30);
            this.debris_rectangles[28] = new Rectangle(1502, 0, 33, 33);
            this.debris_rectangles[29] = new Rectangle(1545, 0, 57, 17);
            this.debris_rectangles[30] = new Rectangle(1609, 0, 5, 11);
            this.debris_rectangles[31] = new Rectangle(1620, 0, 5, 11);
            this.debris_rectangles[32] = new Rectangle(1650, 0, 56, 56);
            this.debris_rectangles[33] = new Rectangle(1724, 0, 30, 74);
            this.debris_rectangles[34] = new Rectangle(1771, 0, 51, 40);
            this.debris_rectangles[35] = new Rectangle(1836, 0, 42, 34);
            this.debris_rectangles[36] = new Rectangle(1889, 0, 34, 29);
            this.debris_rectangles[37] = new Rectangle(1934, 0, 30, 33);
            this.debris_rectangles[38] = new Rectangle(0, 111, 37, 58);
            this.debris_rectangles[39] = new Rectangle(44, 111, 23, 29);
            this.debris_rectangles[40] = new Rectangle(81, 110, 27, 39);
            this.debris_rectangles[41] = new Rectangle(127, 104, 29, 69);
            this.debris_rectangles[42] = new Rectangle(179, 116, 36, 19);
            this.debris_rectangles[43] = new Rectangle(226, 116, 70, 51);
            this.debris_rectangles[44] = new Rectangle(323, 123, 56, 44);
            this.debris_rectangles[45] = new Rectangle(406, 101, 48, 69);
            this.debris_rectangles[46] = new Rectangle(486, 117, 27, 47);
            this.debris_rectangles[47] = new Rectangle(546, 127, 38, 27);
            this.debris_rectangles[48] = new Rectangle(618, 128, 118, 35);
            this.debris_rectangles[49] = new Rectangle(748, 131, 115, 48);
            this.debris_rectangles[50] = new Rectangle(906, 129, 5, 11);
            this.debris_rectangles[51] = new Rectangle(988, 96, 46, 79);
            this.debris_rectangles[52] = new Rectangle(1044, 95, 95, 83);
            this.debris_rectangles[53] = new Rectangle(1188, 133, 70, 5);
            this.debris_rectangles[54] = new Rectangle(1260, 159, 5, 11);
            this.debris_rectangles[55] = new Rectangle(1392, 108, 28, 80);
            this.debris_rectangles[56] = new Rectangle(141, 226, 394, 267);
            this.debris_rectangles[57] = new Rectangle(1476, 111, 66, 74);
            this.debris_rectangles[58] = new Rectangle(1553, 111, 63, 82);
            this.debris_rectangles[59] = new Rectangle(1631, 111, 58, 80);

            // Eleven blood rectangles. Entries 0 to 7 alternate between a small size at x = 0 and
            // a 19 by 19 size at x = 15, moving down in steps of about 22. Entry 8 is 5 by 5.
            // Entries 9 and 10 repeat the sizes of 0 and 1 further right, at x = 38 and x = 53.
            this.bloods_rectangles[0] = new Rectangle(0, 0, 12, 9);
            this.bloods_rectangles[1] = new Rectangle(15, 0, 19, 19);
            this.bloods_rectangles[2] = new Rectangle(0, 22, 12, 8);
            this.bloods_rectangles[3] = new Rectangle(15, 22, 19, 19);
            this.bloods_rectangles[4] = new Rectangle(0, 45, 12, 8);
            this.bloods_rectangles[5] = new Rectangle(15, 45, 19, 19);
            this.bloods_rectangles[6] = new Rectangle(0, 67, 12, 11);
            this.bloods_rectangles[7] = new Rectangle(15, 67, 19, 19);
            this.bloods_rectangles[8] = new Rectangle(0, 89, 5, 5);
            this.bloods_rectangles[9] = new Rectangle(38, 0, 12, 9);
            this.bloods_rectangles[10] = new Rectangle(53, 0, 19, 19);

            // 171 enemy rectangles, indices 0 to 170, each written out with its own position and
            // size. Some runs share a row or a size: 18 to 28 sit near y = 200 and are 224 to 236
            // high, and 77 to 81 are all 395 by 408 at y = 1374.
            this.enemies_rectangles[0] = new Rectangle(0, 0, 100, 75);
            this.enemies_rectangles[1] = new Rectangle(110, 0, 100, 75);
            this.enemies_rectangles[2] = new Rectangle(223, 0, 100, 75);
            this.enemies_rectangles[3] = new Rectangle(337, 0, 100, 75);
            this.enemies_rectangles[4] = new Rectangle(449, 0, 100, 75);
            this.enemies_rectangles[5] = new Rectangle(560, 0, 57, 69);
            this.enemies_rectangles[6] = new Rectangle(646, 0, 57, 69);

            this.enemies_rectangles[7] = new Rectangle(0, 88, 53, 37);
            this.enemies_rectangles[8] = new Rectangle(55, 88, 53, 37);
            this.enemies_rectangles[9] = new Rectangle(112, 88, 49, 37);
            this.enemies_rectangles[10] = new Rectangle(169, 88, 49, 37);
            this.enemies_rectangles[11] = new Rectangle(225, 88, 49, 37);
            this.enemies_rectangles[12] = new Rectangle(280, 88, 34, 28);
            this.enemies_rectangles[13] = new Rectangle(324, 88, 33, 28);
            this.enemies_rectangles[14] = new Rectangle(0, 134, 53, 48);
            this.enemies_rectangles[15] = new Rectangle(58, 134, 53, 53);
            this.enemies_rectangles[16] = new Rectangle(117, 134, 62, 48);
            this.enemies_rectangles[17] = new Rectangle(186, 134, 62, 49);

            this.enemies_rectangles[18] = new Rectangle(0, 199, 77, 234);
            this.enemies_rectangles[19] = new Rectangle(86, 205, 124, 228);
            this.enemies_rectangles[20] = new Rectangle(214, 205, 91, 228);
            this.enemies_rectangles[21] = new Rectangle(320, 209, 150, 224);
            this.enemies_rectangles[22] = new Rectangle(484, 209, 137, 224);
            this.enemies_rectangles[23] = new Rectangle(639, 205, 113, 228);
            this.enemies_rectangles[24] = new Rectangle(768, 200, 104, 233);
            this.enemies_rectangles[25] = new Rectangle(884, 200, 93, 233);
            this.enemies_rectangles[26] = new Rectangle(1017, 197, 116, 236);
            this.enemies_rectangles[27] = new Rectangle(1169, 205, 142, 228);
            this.enemies_rectangles[28] = new Rectangle(1324, 222, 149, 231);

            this.enemies_rectangles[29] = new Rectangle(0, 484, 184, 202);
            this.enemies_rectangles[30] = new Rectangle(199, 484, 155, 203);
            this.enemies_rectangles[31] = new Rectangle(378, 484, 180, 208);
            this.enemies_rectangles[32] = new Rectangle(737, 0, 89, 77);
            this.enemies_rectangles[33] = new Rectangle(836, 0, 107, 52);
            this.enemies_rectangles[34] = new Rectangle(952, 0, 126, 52);
            this.enemies_rectangles[35] = new Rectangle(1092, 0, 126, 52);
            this.enemies_rectangles[36] = new Rectangle(0, 754, 129, 138);
            this.enemies_rectangles[37] = new Rectangle(136, 758, 129, 134);
            this.enemies_rectangles[38] = new Rectangle(276, 752, 133, 140);
            this.enemies_rectangles[39] = new Rectangle(426, 759, 189, 133);
            this.enemies_rectangles[40] = new Rectangle(633, 753, 151, 139);
            this.enemies_rectangles[41] = new Rectangle(800, 759, 145, 133);
            this.enemies_rectangles[42] = new Rectangle(965, 762, 174, 130);
            this.enemies_rectangles[43] = new Rectangle(1153, 755, 162, 137);
            this.enemies_rectangles[44] = new Rectangle(0, 898, 129, 190);
            this.enemies_rectangles[45] = new Rectangle(148, 903, 129, 185);
            this.enemies_rectangles[46] = new Rectangle(1238, 0, 100, 100);
            this.enemies_rectangles[47] = new Rectangle(1360, 0, 100, 100);
            this.enemies_rectangles[48] = new Rectangle(1592, 0, 105, 104);
            this.enemies_rectangles[49] = new Rectangle(1711, 0, 100, 103);
            this.enemies_rectangles[50] = new Rectangle(1825, 0, 105, 102);
            this.enemies_rectangles[51] = new Rectangle(1940, 0, 105, 104);
            this.enemies_rectangles[52] = new Rectangle(385, 91, 37, 52);
            this.enemies_rectangles[53] = new Rectangle(430, 91, 37, 52);
            this.enemies_rectangles[54] = new Rectangle(476, 91, 37, 52);
            this.enemies_rectangles[55] = new Rectangle(525, 91, 69, 66);
            this.enemies_rectangles[56] = new Rectangle(610, 91, 98, 87);
            // Index 57 holds a zero-size rectangle at the origin. It still occupies the slot, so
            // entries 58 onward keep their indices.
            this.enemies_rectangles[57] = new Rectangle(0, 0, 0, 0);

            // Entries 58 to 70 share y = 1098 and height 179, with widths from 85 to 189.
            this.enemies_rectangles[58] = new Rectangle(0, 1098, 129, 179);
            this.enemies_rectangles[59] = new Rectangle(202, 1098, 157, 179);
            this.enemies_rectangles[60] = new Rectangle(420, 1098, 172, 179);
            this.enemies_rectangles[61] = new Rectangle(625, 1098, 149, 179);
            this.enemies_rectangles[62] = new Rectangle(836, 1098, 132, 179);
            this.enemies_rectangles[63] = new Rectangle(993, 1098, 132, 179);
            this.enemies_rectangles[64] = new Rectangle(1146, 1098, 118, 179);
            this.enemies_rectangles[65] = new Rectangle(1297, 1098, 133, 179);
            this.enemies_rectangles[66] = new Rectangle(1463, 1098, 130, 179);
            this.enemies_rectangles[67] = new Rectangle(1610, 1098, 85, 179);
            this.enemies_rectangles[68] = new Rectangle(1706, 1098, 107, 179);
            this.enemies_rectangles[69] = new Rectangle(1831, 1098, 115, 179);
            this.enemies_rectangles[70] = new Rectangle(1977, 1098, 189, 179);
            this.enemies_rectangles[71] = new Rectangle(756, 105, 141, 70);
            this.enemies_rectangles[72] = new Rectangle(906, 105, 141, 70);
            this.enemies_rectangles[73] = new Rectangle(623, 500, 99, 154);
            this.enemies_rectangles[74] = new Rectangle(772, 500, 103, 158);
            this.enemies_rectangles[75] = new Rectangle(896, 500, 132, 128);
            this.enemies_rectangles[76] = new Rectangle(1047, 500, 143, 115);
            this.enemies_rectangles[77] = new Rectangle(31, 1374, 395, 408);
            this.enemies_rectangles[78] = new Rectangle(497, 1374, 395, 408);
            this.enemies_rectangles[79] = new Rectangle(955, 1374, 395, 408);
            this.enemies_rectangles[80] = new Rectangle(1386, 1374, 395, 408);
            this.enemies_rectangles[81] = new Rectangle(1835, 1374, 395, 408);
            this.enemies_rectangles[82] = new Rectangle(1231, 477, 43, 59);
            this.enemies_rectangles[83] = new Rectangle(1291, 477, 96, 59);
            this.enemies_rectangles[84] = new Rectangle(1408, 477, 96, 59);
            this.enemies_rectangles[85] = new Rectangle(1516, 477, 100, 59);
            this.enemies_rectangles[86] = new Rectangle(1624, 477, 54, 59);
            this.enemies_rectangles[87] = new Rectangle(1109, 119, 46, 37);
            this.enemies_rectangles[88] = new Rectangle(1167, 119, 44, 42);
            this.enemies_rectangles[89] = new Rectangle(1225, 119, 37, 46);
            this.enemies_rectangles[90] = new Rectangle(1275, 119, 42, 44);
            this.enemies_rectangles[91] = new Rectangle(1435, 764, 197, 108);
            this.enemies_rectangles[92] = new Rectangle(1664, 172, 64, 74);
            this.enemies_rectangles[93] = new Rectangle(1742, 172, 58, 72);
            this.enemies_rectangles[94] = new Rectangle(1823, 172, 74, 76);
            this.enemies_rectangles[95] = new Rectangle(1923, 172, 70, 72);
            this.enemies_rectangles[96] = new Rectangle(1664, 254, 64, 74);
            this.enemies_rectangles[97] = new Rectangle(1742, 256, 58, 72);
            this.enemies_rectangles[98] = new Rectangle(1823, 252, 74, 76);
            this.enemies_rectangles[99] = new Rectangle(1923, 256, 70, 72);
            this.enemies_rectangles[100] = new Rectangle(1685, 837, 31, 27);
            this.enemies_rectangles[101] = new Rectangle(1737, 811, 31, 53);
            this.enemies_rectangles[102] = new Rectangle(1794, 770, 33, 94);
            this.enemies_rectangles[103] = new Rectangle(1860, 726, 32, 138);
            this.enemies_rectangles[104] = new Rectangle(1920, 724, 39, 140);
            this.enemies_rectangles[105] = new Rectangle(1982, 791, 33, 73);
            // Like 57, index 106 is a zero-size rectangle that keeps the following indices in
            // place.
            this.enemies_rectangles[106] = new Rectangle(0, 0, 0, 0);
            this.enemies_rectangles[107] = new Rectangle(1751, 390, 71, 93);
            this.enemies_rectangles[108] = new Rectangle(1840, 403, 90, 84);
            this.enemies_rectangles[109] = new Rectangle(1948, 393, 72, 93);
            this.enemies_rectangles[110] = new Rectangle(2048, 389, 71, 94);
            this.enemies_rectangles[111] = new Rectangle(2155, 392, 69, 90);
            this.enemies_rectangles[112] = new Rectangle(1830, 518, 79, 91);
            this.enemies_rectangles[113] = new Rectangle(1739, 518, 79, 91);
            this.enemies_rectangles[114] = new Rectangle(1954, 517, 72, 93);
            this.enemies_rectangles[115] = new Rectangle(2056, 515, 71, 94);
            this.enemies_rectangles[116] = new Rectangle(2166, 514, 69, 90);
            this.enemies_rectangles[117] = new Rectangle(1676, 894, 66, 142);
            this.enemies_rectangles[118] = new Rectangle(1766, 894, 82, 142);
            this.enemies_rectangles[119] = new Rectangle(1863, 894, 71, 142);
            this.enemies_rectangles[120] = new Rectangle(1956, 894, 90, 142);
            this.enemies_rectangles[121] = new Rectangle(2068, 894, 66, 142);
            this.enemies_rectangles[122] = new Rectangle(2108, 0, 103, 93);
            this.enemies_rectangles[123] = new Rectangle(2215, 0, 103, 93);
            this.enemies_rectangles[124] = new Rectangle(2326, 0, 103, 93);
            this.enemies_rectangles[125] = new Rectangle(2439, 0, 103, 93);
            this.enemies_rectangles[126] = new Rectangle(2550, 0, 103, 93);
            this.enemies_rectangles[127] = new Rectangle(2664, 0, 103, 93);
            this.enemies_rectangles[128] = new Rectangle(366, 963, 103, 57);
            this.enemies_rectangles[129] = new Rectangle(476, 964, 103, 56);
            this.enemies_rectangles[130] = new Rectangle(590, 964, 103, 56);
            this.enemies_rectangles[131] = new Rectangle(707, 964, 103, 56);
            this.enemies_rectangles[132] = new Rectangle(2101, 128, 191, 212);
            this.enemies_rectangles[133] = new Rectangle(2299, 128, 191, 212);
            this.enemies_rectangles[134] = new Rectangle(2502, 128, 191, 232);
            this.enemies_rectangles[135] = new Rectangle(2698, 128, 191, 232);

            this.enemies_rectangles[136] = new Rectangle(1241, 602, 92, 105);
            this.enemies_rectangles[137] = new Rectangle(1339, 602, 64, 105);
            this.enemies_rectangles[138] = new Rectangle(1410, 602, 82, 105);
            this.enemies_rectangles[139] = new Rectangle(2298, 444, 277, 141);
            this.enemies_rectangles[140] = new Rectangle(2618, 444, 278, 143);
            this.enemies_rectangles[141] = new Rectangle(2312, 602, 279, 141);
            this.enemies_rectangles[142] = new Rectangle(2416, 1027, 99, 99);
            this.enemies_rectangles[143] = new Rectangle(2367, 823, 64, 74);
            this.enemies_rectangles[144] = new Rectangle(2445, 824, 58, 71);
            this.enemies_rectangles[145] = new Rectangle(2526, 823, 75, 76);
            this.enemies_rectangles[146] = new Rectangle(2626, 823, 70, 72);
            this.enemies_rectangles[147] = new Rectangle(2367, 905, 64, 74);
            this.enemies_rectangles[148] = new Rectangle(2445, 907, 58, 71);
            this.enemies_rectangles[149] = new Rectangle(2526, 903, 75, 78);
            this.enemies_rectangles[150] = new Rectangle(2626, 907, 70, 72);
            this.enemies_rectangles[151] = new Rectangle(2403, 1174, 141, 70);
            this.enemies_rectangles[152] = new Rectangle(2553, 1174, 141, 70);
            this.enemies_rectangles[153] = new Rectangle(2369, 1297, 66, 142);
            this.enemies_rectangles[154] = new Rectangle(2459, 1297, 82, 142);
            this.enemies_rectangles[155] = new Rectangle(2556, 1297, 71, 142);
            this.enemies_rectangles[156] = new Rectangle(2649, 1297, 90, 142);
            this.enemies_rectangles[157] = new Rectangle(2761, 1297, 66, 142);
            this.enemies_rectangles[158] = new Rectangle(27, 1867, 102, 100);
            this.enemies_rectangles[159] = new Rectangle(153, 1867, 102, 100);
            this.enemies_rectangles[160] = new Rectangle(283, 1867, 102, 100);
            this.enemies_rectangles[161] = new Rectangle(416, 1867, 102, 100);
            this.enemies_rectangles[162] = new Rectangle(548, 1867, 102, 100);
            this.enemies_rectangles[163] = new Rectangle(680, 1867, 102, 100);
            this.enemies_rectangles[164] = new Rectangle(809, 1867, 102, 100);
            this.enemies_rectangles[165] = new Rectangle(1039, 1866, 95, 113);
            this.enemies_rectangles[166] = new Rectangle(1167, 1852, 84, 129);
            this.enemies_rectangles[167] = new Rectangle(1271, 1886, 154, 85);
            this.enemies_rectangles[168] = new Rectangle(1450, 1883, 192, 85);
            this.enemies_rectangles[169] = new Rectangle(1669, 1872, 124, 105);
            this.enemies_rectangles[170] = new Rectangle(1840, 1877, 95, 100);

            // Legs use 60 by 27 rectangles on rows y = 0, 29 and 58. Index 0 is (184, 29), a cell
            // from the second row. Slots 1 to 5 cover row y = 0, slots 6 to 9 cover row y = 29
            // skipping x = 184, and slot 10 starts row y = 58.
            this.legs_rectangles[0] = new Rectangle(184, 29, 60, 27);
            this.legs_rectangles[1] = new Rectangle(0, 0, 60, 27);
            this.legs_rectangles[2] = new Rectangle(62, 0, 60, 27);
            this.legs_rectangles[3] = new Rectangle(123, 0, 60, 27);
            this.legs_rectangles[4] = new Rectangle(184, 0, 60, 27);
            this.legs_rectangles[5] = new Rectangle(245, 0, 60, 27);
            this.legs_rectangles[6] = new Rectangle(0, 29, 60, 27);
            this.legs_rectangles[7] = new Rectangle(62, 29, 60, 27);
            this.legs_rectangles[8] = new Rectangle(123, 29, 60, 27);
            this.legs_rectangles[9] = new Rectangle(245, 29, 60, 27);
            this.legs_rectangles[10] = new Rectangle(0, 58, 60, 27);

            // Fixed bounds again: messages needs at least 6 slots and passive_amounts at least 7.
            // The 7 matches the seven passive_dictionary labels set after cameraSetup, so both
            // arrays cover indices 0 to 6.
            for (int i = 0; i < 6; i++)
            {
                this.messages[i] = "";
            }
            for (int i = 0; i < 7; i++)
            {
                this.passive_amounts[i] = 0;
            }
            // Each slot gets its own newly constructed object at position (0, 0) with active set
            // to false. After these four loops, no slot in debris, Chests, Heart_Pickups or blood
            // is null. Each loop follows its array's length through Count.
            for (int i = 0; i < this.debris.Count<Debris>(); i++)
            {
                this.debris[i] = new Debris(0, new Vector2(0f, 0f));
                this.debris[i].active = false;
            }
            for (int i = 0; i < this.Chests.Count<Chest>(); i++)
            {
                this.Chests[i] = new Chest(new Vector2(0f, 0f));
                this.Chests[i].active = false;
            }
            for (int i = 0; i < this.Heart_Pickups.Count<Heart_Pickup>(); i++)
            {
                this.Heart_Pickups[i] = new Heart_Pickup(new Vector2(0f, 0f));
                this.Heart_Pickups[i].active = false;
            }
            for (int i = 0; i < this.blood.Count<Blood>(); i++)
            {
                this.blood[i] = new Blood(0, new Vector2(0f, 0f));
                this.blood[i].active = false;
            }
            // Ten bullet rectangles, indices 0 to 9. The first three are 12 by 13 cells along y =
            // 0, and the later ones have their own sizes, from 15 by 15 up to 37 by 37.
            this.bullets_rectangles[0] = new Rectangle(0, 0, 12, 13);
            this.bullets_rectangles[1] = new Rectangle(17, 0, 12, 13);
            this.bullets_rectangles[2] = new Rectangle(33, 0, 12, 13);
            this.bullets_rectangles[3] = new Rectangle(525, 103, 15, 15);
            this.bullets_rectangles[4] = new Rectangle(363, 26, 37, 37);
            this.bullets_rectangles[5] = new Rectangle(554, 22, 21, 5);
            this.bullets_rectangles[6] = new Rectangle(433, 0, 22, 16);
            this.bullets_rectangles[7] = new Rectangle(359, 0, 22, 16);
            this.bullets_rectangles[8] = new Rectangle(141, 0, 21, 11);
            this.bullets_rectangles[9] = new Rectangle(166, 0, 21, 11);

            // Bullets are filled the same way as the other arrays: a new Bullet with zero values,
            // SpriteEffects.None and the string "player", then marked inactive.
            for (int i = 0; i < this.bullet.Count<Bullet>(); i++)
            {
                this.bullet[i] = new Bullet(0, new Vector2(0f, 0f), 0f, 0f, SpriteEffects.None, 0, "player");
                this.bullet[i].active = false;
            }
            // Popups are built with a zero position, 0, an empty string and Color.White. No active
            // flag is set here, unlike the other arrays, so their starting state is whatever the
            // Popup constructor gives.
            for (int i = 0; i < this.popups.Count<Popup>(); i++)
            {
                this.popups[i] = new Popup(new Vector2(0f, 0f), 0, "", Color.White);
            }
            // cameraSetup runs after all the object arrays above are filled and before the passive
            // labels and item slots are reset. There is no condition around it, so it runs in
            // trial and full mode alike.
            this.cameraSetup();
            // Seven passive labels, indices 0 to 6, which is the same range that passive_amounts
            // was zeroed over above.
            this.passive_dictionary[0] = "Health Per 10 Seconds";
            this.passive_dictionary[1] = "Movement Speed";
            this.passive_dictionary[2] = "Attack Speed";
            this.passive_dictionary[3] = "Cooldown Reduction";
            this.passive_dictionary[4] = "Critical Hit Chance";
            this.passive_dictionary[5] = "Life Steal Chance";
            this.passive_dictionary[6] = "Magic Find";
            // Clears the first 18 inventory slots field by field, with strings set to empty and
            // numbers to 0. my_inventory needs at least 18 elements, the same count used for
            // new_item.
            for (int i = 0; i < 18; i++)
            {
                this.my_inventory[i].type = "";
                this.my_inventory[i].which = 0;
                this.my_inventory[i].name = "";
                this.my_inventory[i].flavor = "";
                this.my_inventory[i].life = 0;
                this.my_inventory[i].armor = 0;
                this.my_inventory[i].damage = 0;
                this.my_inventory[i].passive = "";
                this.my_inventory[i].passive_amount = 0;
            }
            // The vault gets the same reset over 27 slots. Both loops clear the same nine fields,
            // so a field added to the item type needs a reset line in both loops.
            for (int i = 0; i < 27; i++)
            {
                this.my_vault[i].type = "";
                this.my_vault[i].which = 0;
                this.my_vault[i].name = "";
                this.my_vault[i].flavor = "";
                this.my_vault[i].life = 0;
                this.my_vault[i].armor = 0;
                this.my_vault[i].damage = 0;
                this.my_vault[i].passive = "";
                this.my_vault[i].passive_amount = 0;
            }
            // get_totals runs last, after every inventory and vault slot listed above is cleared,
            // so it works on the emptied values and not on any earlier contents.
            this.get_totals();
        }
    }
}
