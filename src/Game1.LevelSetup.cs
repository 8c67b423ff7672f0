/*
 * Builds the playfield for the level held in current_level and resets the player's per-life state
 * before play starts. Level_Setup first clears kill counts, life, and the medal and xp queues. It
 * then calls one level routine chosen by current_level, and only after that call reads the level
 * fields: levelsmaxx, levelsmaxy, levelsstarting_spot, levelsmap, levelsbackmap and
 * pvp_spawn_spots. Whatever those routines store there is what gets built. It allocates fresh map
 * and backmap grids and turns each numeric code in the flat level data into an Mtile value, row by
 * row. Finally it pins both camera positions to the spawn point, restarts the flag timer and
 * copies ten spawn spots into flag_positions.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace blockops
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region level setup
        /// <summary>
        /// Expects current_level to be set already, since nothing here changes it. Each call
        /// rebuilds both grids from scratch, because map and backmap are reallocated rather than
        /// cleared, so calling it again for the same level gives a fresh copy of that level.
        /// </summary>
        public void Level_Setup()
        {
            // Reset on every setup so the readied state from a previous level or life does not
            // carry over into this one.
            already_readied = false;
            // Both kill tallies restart at zero for the new level or life.
            mykills = 0;
            killcount = 0;
            firstblood_reward = true; //redundant but safer

            // firststrike is recomputed from perkCheck on every setup instead of being kept. A
            // change in the perk result between setups therefore takes effect here, and a missing
            // perk clears a flag left set earlier.
            if (perkCheck(PerkId.FIRSTSTRIKE)) firststrike = true;
            else firststrike = false;
            // Full life on every setup, whatever life remained when the previous level ended.
            life = 100;
            medal_timer = 100; //make no medal show because you are newly spawned
            // Zero stops any xp flash still running from before this setup.
            xp_flash_timer = 0;

            // The bound comes from medal_que's length, taken with LINQ Count(), but the body also
            // indexes xp_que. xp_que therefore needs at least as many slots as medal_que.
            for (int i = 0; i< medal_que.Count(); i++)
            {
                // Every slot in both queues becomes -1, so no medal or xp entry queued before this
                // setup survives into the new level.
                medal_que[i] = -1;
                xp_que[i].amt = -1;
            }

            // Negative levels come in pairs that share one routine: -6 and -3, -5 and -2, -4 and
            // -1. For example, current_level -5 runs level_neg2 exactly as -2 does. Level 0 and
            // anything below -6 match no case here and, not being positive, also skip
            // level_zombies. The level fields are then left as they already were.
            switch (current_level)
            {
                case -6:
                case -3:
                    level_neg3(); //homepage
                    break;
                case -5:
                case -2:
                    level_neg2(); //pro char select
                    break;
                case -4:
                case -1:
                    level_neg1(); //slums
                    break;
            }
            // Every positive level goes through this single routine. The switch above only covers
            // negative values, so at most one loader runs per call.
            if (current_level > 0) level_zombies(); //this loads the actual map (also zombie data is stored before this because the counts are  used in the bot itertions which are used by everything later)

            // The grid size comes from the level fields, read after loading. Both grids are
            // indexed [x, y], with x below max_x and y below max_y.
            max_x = levelsmaxx;
            max_y = levelsmaxy;
            // New arrays each call, which C# fills with zeros. No tile from the previous level
            // survives, and a cell whose code matches no case below stays 0.
            map = new int[max_x, max_y];
            backmap = new int[max_x, max_y];

            // Player spawn is taken from the loaded level and used again at the end to place both
            // camera positions.
            bodypos = levelsstarting_spot;
            // get_totals runs after bodypos is set but before the tile loops. At this point map
            // and backmap still hold only zeros.
            get_totals();
            // Flat index into levelsmap and levelsbackmap, shared by both lookups and advanced
            // once per cell.
            int count = 0;

            // Row-major walk with y outer and x inner, so count equals y * max_x + x when the
            // inner lookup runs. With max_x 40, cell (3, 2) reads element 2 * 40 + 3 = 83. Both
            // level arrays need at least max_x * max_y elements.
            for (int y = 0; y < max_y; y++)
            {
                for (int x = 0; x < max_x; x++)
                {
                    // Each element is turned into text and matched against "1" through "63", with
                    // each code naming one Mtile value. There is no case for "0" or for anything
                    // above 63, so those cells keep the zero the array was created with.
                    switch (levelsmap[count].ToString())
                    {
                        // Code 1 is the lowest code the foreground layer recognises.
                        case "1":
                            map[x, y] = (int)Mtile.GRAYTILE;
                            break;
                        case "2":
                            map[x, y] = (int)Mtile.TAN;
                            break;
                        case "3":
                            map[x, y] = (int)Mtile.WHITE;
                            break;
                        case "4":
                            map[x, y] = (int)Mtile.SEEYT;
                            break;
                        case "5":
                            map[x, y] = (int)Mtile.FSHD;
                            break;
                        case "6":
                            map[x, y] = (int)Mtile.PLKS;
                            break;
                        case "7":
                            map[x, y] = (int)Mtile.FANCY;
                            break;
                        case "8":
                            map[x, y] = (int)Mtile.SPIKEDROP;
                            break;
                        case "9":
                            map[x, y] = (int)Mtile.RICHARD;
                            break;
                        case "10":
                            map[x, y] = (int)Mtile.LIFE;
                            break;
                        case "11":
                            map[x, y] = (int)Mtile.ZOMBIE; 
                            break;
                        case "12":
                            map[x, y] = (int)Mtile.ZOMBIEBASE;
                            break;
                        case "13":
                            map[x, y] = (int)Mtile.SPIKEBLOCK;
                            break;
                        case "14":
                            map[x, y] = (int)Mtile.CIRCLESAW;
                            break;
                        case "15":
                            map[x, y] = (int)Mtile.CIRCLEX;
                            break;
                        case "16":
                            map[x, y] = (int)Mtile.CIRCLEY;
                            break;
                        case "17":
                            map[x, y] = (int)Mtile.POINTDIAG;
                            break;
                        case "18":
                            map[x, y] = (int)Mtile.POINTDIAG2;
                            break;
                        case "19":
                            map[x, y] = (int)Mtile.SPINNINGSAWV;
                            break;
                        case "20":
                            map[x, y] = ((int)Mtile.FLAGVIS);
                            break;
                        case "21":
                            map[x, y] = (int)Mtile.SPRINGY;
                            break;
                        case "22":
                            map[x, y] = (int)Mtile.SIMPLESPIKES;
                            break;
                        case "23":
                            map[x, y] = (int)Mtile.ARROW_R;
                            break;
                        case "24":
                            map[x, y] = (int)Mtile.ARROW_L;
                            break;
                        case "25":
                            map[x, y] = ((int)Mtile.DROPPINGBLOCK);
                            break;
                        case "26":
                            map[x, y] = (int)Mtile.ARROW_D;
                            break;
                        case "27" :
                            map[x, y] = (int)Mtile.ARROW_U;
                            break;
                        case "28":
                            map[x, y] = (int)Mtile.BRIDGE;
                            break;
                        case "29":
                            map[x, y] = (int)Mtile.WARPSPOT;
                            break;
                        case "30":
                            map[x, y] = (int)Mtile.BUTTONJUMP;
                            break;
                        case "31":
                            map[x, y] = (int)Mtile.SPIKEUP;
                            break;
                        case "32":
                            map[x, y] = (int)Mtile.SPIDERWEB;
                            break;
                        case "33":
                            map[x, y] = (int)Mtile.REGENERO;
                            break;
                        case "34":
                            map[x, y] = (int)Mtile.WATER;
                            break;
                        case "35":
                            map[x, y] = (int)Mtile.ICE;
                            break;
                        case "36":
                            map[x, y] = (int)Mtile.LIGHTP1;
                            break;
                        case "37":
                            map[x, y] = (int)Mtile.LIGHTP2;
                            break;
                        case "38":
                            map[x, y] = (int)Mtile.LIGHTP3;
                            break;
                        case "39":
                            map[x, y] = (int)Mtile.LIGHTP4;
                            break;
                        case "40":
                            map[x, y] = (int)Mtile.LIGHTP5;
                            break;
                        case "41":
                            map[x, y] = (int)Mtile.PAPERSIGNS;
                            break;
                        case "42":
                            map[x, y] = (int)Mtile.TREES1;
                            break;
                        case "43":
                            map[x, y] = (int)Mtile.RICHARD2;
                            break;
                        case "44":
                            map[x, y] = (int)Mtile.FENCE;
                            break;
                        case "45":
                            map[x, y] = (int)Mtile.CONSTRUCTBLOCK;
                            break;
                        case "46":
                            map[x, y] = (int)Mtile.SPINNERPUSHH;
                            break;
                        case "47":
                            map[x, y] = (int)Mtile.LVL4A;
                            break;
                        case "48":
                            map[x, y] = (int)Mtile.TEMP_BOLLARDSC;
                            break;
                        case "49":
                            map[x, y] = (int)Mtile.EYE;
                            break;
                        case "50":
                            map[x, y] = (int)Mtile.ZOMBIEJUMP;
                            break;
                        case "51":
                            map[x, y] = (int)Mtile.STEEL;
                            break;
                        case "52":
                            map[x, y] = (int)Mtile.POTBELLY;
                            break;
                        case "53":
                            map[x, y] = (int)Mtile.SIGNS1;
                            break;
                        case "54":
                            map[x, y] = (int)Mtile.EYELID;
                            break;
                        case "55":
                            map[x, y] = (int)Mtile.FIREBALL;
                            break;
                        case "56":
                            map[x, y] = (int)Mtile.PIPE;
                            break;
                        case "57":
                            map[x, y] = (int)Mtile.GRASS;
                            break;
                        case "58":
                            map[x, y] = (int)Mtile.STPPOINT;
                            break;
                        case "59":
                            map[x, y] = (int)Mtile.STPBASE;
                            break;
                        case "60":
                            map[x, y] = (int)Mtile.STPJUMP;
                            break;
                        case "61":
                            map[x, y] = (int)Mtile.MECHANICAL;
                            break;
                        case "62":
                            map[x, y] = (int)Mtile.PORTJUMP;
                            break;
                        case "63":
                            // 63 is the highest code in the table. A larger value falls through
                            // every case and leaves the foreground cell at 0.
                            map[x, y] = (int)Mtile.ARROW_BTN;
                            break;
                    }
                    // The background layer uses the same code-to-tile table as the foreground,
                    // plus an explicit "0" case. Matching is on the element's text, so map and
                    // backmap decode identically for codes 1 to 63.
                    switch (levelsbackmap[count].ToString())
                    {
                        case "0":
                            // Only the background switch lists code 0, writing Mtile.ZERO instead
                            // of relying on the array's default.
                            backmap[x, y] = (int)Mtile.ZERO;
                            break;
                        case "1":
                            backmap[x, y] = (int)Mtile.GRAYTILE;
                            break;
                        case "2":
                            backmap[x, y] = (int)Mtile.TAN;
                            break;
                        case "3":
                            backmap[x, y] = (int)Mtile.WHITE;
                            break;
                        case "4":
                            backmap[x, y] = (int)Mtile.SEEYT;
                            break;
                        case "5":
                            backmap[x, y] = (int)Mtile.FSHD;
                            break;
                        case "6":
                            backmap[x, y] = (int)Mtile.PLKS;
                            break;
                        case "7":
                            backmap[x, y] = (int)Mtile.FANCY;
                            break;
                        case "8":
                            backmap[x, y] = (int)Mtile.SPIKEDROP;
                            break;
                        case "9":
                            backmap[x, y] = (int)Mtile.RICHARD;
                            break;
                        case "10":
                            backmap[x, y] = (int)Mtile.LIFE;
                            break;
                        case "11":
                            backmap[x, y] = (int)Mtile.ZOMBIE;
                            break;
                        case "12":
                            backmap[x, y] = (int)Mtile.ZOMBIEBASE;
                            break;
                        case "13":
                            backmap[x, y] = (int)Mtile.SPIKEBLOCK;
                            break;
                        case "14":
                            backmap[x, y] = (int)Mtile.CIRCLESAW;
                            break;
                        case "15":
                            backmap[x, y] = (int)Mtile.CIRCLEX;
                            break;
                        case "16":
                            backmap[x, y] = (int)Mtile.CIRCLEY;
                            break;
                        case "17":
                            backmap[x, y] = (int)Mtile.POINTDIAG;
                            break;
                        case "18":
                            backmap[x, y] = (int)Mtile.POINTDIAG2;
                            break;
                        case "19":
                            backmap[x, y] = (int)Mtile.SPINNINGSAWV;
                            break;
                        case "20":
                            backmap[x, y] = (int)Mtile.FLAGVIS;
                            break;
                        case "21":
                            backmap[x, y] = (int)Mtile.SPRINGY;
                            break;
                        case "22":
                            backmap[x, y] = (int)Mtile.SIMPLESPIKES;
                            break;
                        case "23":
                            backmap[x, y] = (int)Mtile.ARROW_R;
                            break;
                        case "24":
                            backmap[x, y] = (int)Mtile.ARROW_L;
                            break;
                        case "25":
                            backmap[x, y] = (int)Mtile.DROPPINGBLOCK;
                            break;
                        case "26":
                            backmap[x, y] = (int)Mtile.ARROW_D;
                            break;
                        case "27":
                            backmap[x, y] = (int)Mtile.ARROW_U;
                            break;
                        case "28":
                            backmap[x, y] = (int)Mtile.BRIDGE;
                            break;
                        case "29":
                            backmap[x, y] = (int)Mtile.WARPSPOT;
                            break;
                        case "30":
                            backmap[x, y] = (int)Mtile.BUTTONJUMP;
                            break;
                        case "31":
                            backmap[x, y] = (int)Mtile.SPIKEUP;
                            break;
                        case "32":
                            backmap[x, y] = (int)Mtile.SPIDERWEB;
                            break;
                        case "33":
                            backmap[x, y] = (int)Mtile.REGENERO;
                            break;
                        case "34":
                            backmap[x, y] = (int)Mtile.WATER;
                            break;
                        case "35":
                            backmap[x, y] = (int)Mtile.ICE;
                            break;
                        case "36":
                            backmap[x, y] = (int)Mtile.LIGHTP1;
                            break;
                        case "37":
                            backmap[x, y] = (int)Mtile.LIGHTP2;
                            break;
                        case "38":
                            backmap[x, y] = (int)Mtile.LIGHTP3;
                            break;
                        case "39":
                            backmap[x, y] = (int)Mtile.LIGHTP4;
                            break;
                        case "40":
                            backmap[x, y] = (int)Mtile.LIGHTP5;
                            break;
                        case "41":
                            backmap[x, y] = (int)Mtile.PAPERSIGNS;
                            break;
                        case "42":
                            backmap[x, y] = (int)Mtile.TREES1;
                            break;
                        case "43":
                            backmap[x, y] = (int)Mtile.RICHARD2;
                            break;
                        case "44":
                            backmap[x, y] = (int)Mtile.FENCE;
                            break;
                        case "45":
                            backmap[x, y] = (int)Mtile.CONSTRUCTBLOCK;
                            break;
                        case "46":
                            backmap[x, y] = (int)Mtile.SPINNERPUSHH;
                            break;
                        case "47":
                            backmap[x, y] = (int)Mtile.LVL4A;
                            break;
                        case "48":
                            backmap[x, y] = (int)Mtile.TEMP_BOLLARDSC;
                            break;
                        case "49":
                            backmap[x, y] = (int)Mtile.EYE;
                            break;
                        case "50":
                            backmap[x, y] = (int)Mtile.ZOMBIEJUMP;
                            break;
                        case "51":
                            backmap[x, y] = (int)Mtile.STEEL;
                            break;
                        case "52":
                            backmap[x, y] = (int)Mtile.POTBELLY;
                            break;
                        case "53":
                            backmap[x, y] = (int)Mtile.SIGNS1;
                            break;
                        case "54":
                            backmap[x, y] = (int)Mtile.EYELID;
                            break;
                        case "55":
                            backmap[x, y] = (int)Mtile.FIREBALL;
                            break;
                        case "56":
                            backmap[x, y] = (int)Mtile.PIPE;
                            break;
                        case "57":
                            backmap[x, y] = (int)Mtile.GRASS;
                            break;
                        case "58":
                            backmap[x, y] = (int)Mtile.STPPOINT;
                            break;
                        case "59":
                            backmap[x, y] = (int)Mtile.STPBASE;
                            break;
                        case "60":
                            backmap[x, y] = (int)Mtile.STPJUMP;
                            break;
                        case "61":
                            backmap[x, y] = (int)Mtile.MECHANICAL;
                            break;
                        case "62":
                            backmap[x, y] = (int)Mtile.PORTJUMP;
                            break;
                        case "63":
                            // 63 is also the highest background code. Codes past it, like
                            // unmatched codes in the foreground, leave the cell at 0.
                            backmap[x, y] = (int)Mtile.ARROW_BTN;
                            break;
                    }
                    // Incremented once, after both lookups, so map and backmap read the same
                    // element index for each cell. Moving it between the two switches would shift
                    // the background layer by one cell.
                    count++;
                }
            }
            
            // The chained assignment gives final_cam and old_cam the same spawn position. bodypos
            // must already be set, which happens above before the tile loops.
            final_cam = old_cam = bodypos; //so at the start it does not move around
            // Restarted on every setup, so time already spent waiting in a previous level does not
            // count toward this one.
            flagtimer = FLAG_CHANGE_TIME; //after this time goes by you can win the level
            // The first 10 spawn spots become the flag positions. Pvp_spawn_spots and
            // flag_positions must each hold at least 10 entries.
            for (int i = 0; i < 10; i++) flag_positions[i] = pvp_spawn_spots[i]; //just load the pvp spawn spots into the flags
        }
        #endregion
    }

  
}
