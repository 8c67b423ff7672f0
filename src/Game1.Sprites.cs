/*
 * Turns sprite-sheet indexes into source rectangles and recycles fixed pools of popups, blood,
 * debris and bullets between frames and areas. The five lookup methods are switch tables over
 * hard-coded pixel positions for heads, bodies, rings, guns and terrain. An index with no case
 * gets a zero-size rectangle at the origin instead of an exception. Add_Popup, Add_Blood and
 * Add_Debris never allocate: each scans its shared collection for the first free slot, fills it in
 * place, and drops the request if no slot is free. Reset_Before_Next_Area marks every pooled slot
 * free so these scans can hand them out again.
 */
using System;
using System.Linq;
using System.Timers;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

using System.Xml.Serialization;

namespace blockops
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Maps a head index to its source area on the head sheet. Every cell is a square
        /// 50 wide and high, and columns step 52 px. For example, head 12 is the
        /// fourth cell of the second row, at (156, 52). Row 0 holds indexes 0 to 8 and each later
        /// row holds ten. The rows start at y = 0, 52, 103, 154 and 219, so their spacing is not
        /// uniform. New rows must use the measured y, not a multiple of 52.
        /// </summary>
        public Rectangle get_heads_rectangle(int which_head)
        {
            switch (which_head)
            {
                case 0:
                    return new Rectangle(0, 0, 50, 50);
                case 1:
                    return new Rectangle(52, 0, 50, 50);
                case 2:
                    return new Rectangle(104, 0, 50, 50);
                case 3:
                    return new Rectangle(156, 0, 50, 50);
                case 4:
                    return new Rectangle(208, 0, 50, 50);
                case 5:
                    return new Rectangle(260, 0, 50, 50);
                case 6:
                    return new Rectangle(312, 0, 50, 50);
                case 7:
                    return new Rectangle(364, 0, 50, 50);
                case 8:
                    return new Rectangle(416, 0, 50, 50);
                case 9:
                    return new Rectangle(0, 52, 50, 50);
                case 10:
                    return new Rectangle(52, 52, 50, 50);
                case 11:
                    return new Rectangle(104, 52, 50, 50);
                case 12:
                    return new Rectangle(156, 52, 50, 50);
                case 13:
                    return new Rectangle(208, 52, 50, 50);
                case 14:
                    return new Rectangle(260, 52, 50, 50);
                case 15:
                    return new Rectangle(312, 52, 50, 50);
                case 16:
                    return new Rectangle(364, 52, 50, 50);
                case 17:
                    return new Rectangle(416, 52, 50, 50);
                case 18:
                    return new Rectangle(468, 52, 50, 50);
                case 19:
                    return new Rectangle(0, 103, 50, 50);
                case 20:
                    return new Rectangle(52, 103, 50, 50);
                case 21:
                    return new Rectangle(104, 103, 50, 50);
                case 22:
                    return new Rectangle(156, 103, 50, 50);
                case 23:
                    return new Rectangle(208, 103, 50, 50);
                case 24:
                    return new Rectangle(260, 103, 50, 50);
                case 25:
                    return new Rectangle(312, 103, 50, 50);
                case 26:
                    return new Rectangle(364, 103, 50, 50);
                case 27:
                    return new Rectangle(416, 103, 50, 50);
                case 28:
                    return new Rectangle(468, 103, 50, 50);
                case 29:
                    return new Rectangle(0, 154, 50, 50);
                case 30:
                    return new Rectangle(52, 154, 50, 50);
                case 31:
                    return new Rectangle(104, 154, 50, 50);
                case 32:
                    return new Rectangle(156, 154, 50, 50);
                case 33:
                    return new Rectangle(208, 154, 50, 50);
                case 34:
                    return new Rectangle(260, 154, 50, 50);
                case 35:
                    return new Rectangle(312, 154, 50, 50);
                case 36:
                    return new Rectangle(364, 154, 50, 50);
                case 37:
                    return new Rectangle(416, 154, 50, 50);
                case 38:
                    return new Rectangle(468, 154, 50, 50);
                case 39:
                    return new Rectangle(0, 219, 50, 50);
                case 40:
                    return new Rectangle(52, 219, 50, 50);
                case 41:
                    return new Rectangle(104, 219, 50, 50);
                case 42:
                    return new Rectangle(156, 219, 50, 50);
                case 43:
                    return new Rectangle(208, 219, 50, 50);
                case 44:
                    return new Rectangle(260, 219, 50, 50);
                case 45:
                    return new Rectangle(312, 219, 50, 50);
                case 46:
                    return new Rectangle(364, 219, 50, 50);
                case 47:
                    return new Rectangle(416, 219, 50, 50);
                case 48:
                    return new Rectangle(468, 219, 50, 50);
                // Any index outside 0 to 48, negatives included, lands here, so a bad head index
                // gives an empty source area rather than an error.
                default:
                    return new Rectangle(0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Only body index 0 exists, a 7 by 24 strip at the sheet's top-left corner; any other
        /// index gets the empty rectangle from the default case.
        /// </summary>
        public Rectangle get_bodies_rectangle(int which_body)
        {
            switch (which_body)
            {
                case 0:
                    return new Rectangle(0, 0, 7, 24);
                default:
                    return new Rectangle(0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Ring cells are not on a grid: width, height, x and even y vary per index. For example,
        /// ring 6 starts at y = 4 and is 16 by 20, and ring 7 is 7 by 25 at y = 1. A new ring must
        /// take its measured position from the sheet, not a computed offset. Valid indexes are 0 to
        /// 11.
        /// </summary>
        public Rectangle get_rings_rectangle(int which_ring)
        {
            switch (which_ring)
            {
                case 0:
                    return new Rectangle(0, 0, 27, 27);
                case 1:
                    return new Rectangle(31, 0, 27, 27);
                case 2:
                    return new Rectangle(63, 0, 21, 17);
                case 3:
                    return new Rectangle(88, 0, 21, 17);
                case 4:
                    return new Rectangle(114, 0, 16, 27);
                case 5:
                    return new Rectangle(137, 0, 16, 25);
                case 6:
                    return new Rectangle(162, 4, 16, 20);
                case 7:
                    return new Rectangle(188, 1, 7, 25);
                case 8:
                    return new Rectangle(205, 0, 22, 27);
                case 9:
                    return new Rectangle(234, 0, 22, 27);
                case 10:
                    return new Rectangle(259, 0, 27, 27);
                case 11:
                    return new Rectangle(288, 0, 27, 27);
                default:
                    return new Rectangle(0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Gun cells are 100 by 50, with columns stepping 102 px and rows stepping 52 px, but the
        /// rows have unequal lengths. Rows 0 and 1 hold six guns (0 to 5, 6 to 11), rows 2 and 3
        /// hold five (12 to 16, 17 to 21) and row 4 holds three (22 to 24). For example, gun 19 is
        /// the third cell of row 3, at (204, 156). No single formula maps index to position.
        /// </summary>
        public Rectangle get_guns_rectangle(int which_gun)
        {
            switch (which_gun)
            {
                case 0: return new Rectangle(0, 0, 100, 50);
                case 1: return new Rectangle(102, 0, 100, 50);
                case 2: return new Rectangle(204, 0, 100, 50);
                case 3: return new Rectangle(306, 0, 100, 50);
                case 4: return new Rectangle(408, 0, 100, 50);
                case 5: return new Rectangle(510, 0, 100, 50);
                case 6: return new Rectangle(0, 52, 100, 50);
                case 7: return new Rectangle(102, 52, 100, 50);
                case 8: return new Rectangle(204, 52, 100, 50);
                case 9: return new Rectangle(306, 52, 100, 50);
                case 10: return new Rectangle(408, 52, 100, 50);
                case 11: return new Rectangle(510, 52, 100, 50);
                case 12: return new Rectangle(0, 104, 100, 50);
                case 13: return new Rectangle(102, 104, 100, 50);
                case 14: return new Rectangle(204, 104, 100, 50);
                case 15: return new Rectangle(306, 104, 100, 50);
                case 16: return new Rectangle(408, 104, 100, 50);
                case 17: return new Rectangle(0, 156, 100, 50);
                case 18: return new Rectangle(102, 156, 100, 50);
                case 19: return new Rectangle(204, 156, 100, 50);
                case 20: return new Rectangle(306, 156, 100, 50);
                case 21: return new Rectangle(408, 156, 100, 50);
                case 22: return new Rectangle(0, 208, 100, 50);
                case 23: return new Rectangle(102, 208, 100, 50);
                case 24: return new Rectangle(204, 208, 100, 50);
                default: return new Rectangle(0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Terrain cells are 100 by 100 and step 102 px in both directions, but the index order is
        /// not plain row-major. Indexes 0 to 47 fill six columns over rows 0 to 7, and 48 and 49
        /// start row 8. Indexes 50 to 55 then run down a seventh column at x = 612 through rows 0
        /// to 5. Indexes 56 to 59 finish row 8 from x = 204, and 60 to 62 begin row 9. For example,
        /// terrain 53 is at (612, 306) and terrain 57 at (306, 816).
        /// </summary>
        public Rectangle get_terrain_rectangle(int which_terrain)
        {
            switch (which_terrain)
            {
                case 0: return new Rectangle(0, 0, 100, 100);
                case 1: return new Rectangle(102, 0, 100, 100);
                case 2: return new Rectangle(204, 0, 100, 100);
                case 3: return new Rectangle(306, 0, 100, 100);
                case 4: return new Rectangle(408, 0, 100, 100);
                case 5: return new Rectangle(510, 0, 100, 100);
                case 6: return new Rectangle(0, 102, 100, 100);
                case 7: return new Rectangle(102, 102, 100, 100);
                case 8: return new Rectangle(204, 102, 100, 100);
                case 9: return new Rectangle(306, 102, 100, 100);
                case 10: return new Rectangle(408, 102, 100, 100);
                case 11: return new Rectangle(510, 102, 100, 100);
                case 12: return new Rectangle(0, 204, 100, 100);
                case 13: return new Rectangle(102, 204, 100, 100);
                case 14: return new Rectangle(204, 204, 100, 100);
                case 15: return new Rectangle(306, 204, 100, 100);
                case 16: return new Rectangle(408, 204, 100, 100);
                case 17: return new Rectangle(510, 204, 100, 100);
                case 18: return new Rectangle(0, 306, 100, 100);
                case 19: return new Rectangle(102, 306, 100, 100);
                case 20: return new Rectangle(204, 306, 100, 100);
                case 21: return new Rectangle(306, 306, 100, 100);
                case 22: return new Rectangle(408, 306, 100, 100);
                case 23: return new Rectangle(510, 306, 100, 100);
                case 24: return new Rectangle(0, 408, 100, 100);
                case 25: return new Rectangle(102, 408, 100, 100);
                case 26: return new Rectangle(204, 408, 100, 100);
                case 27: return new Rectangle(306, 408, 100, 100);
                case 28: return new Rectangle(408, 408, 100, 100);
                case 29: return new Rectangle(510, 408, 100, 100);
                case 30: return new Rectangle(0, 510, 100, 100);
                case 31: return new Rectangle(102, 510, 100, 100);
                case 32: return new Rectangle(204, 510, 100, 100);
                case 33: return new Rectangle(306, 510, 100, 100);
                case 34: return new Rectangle(408, 510, 100, 100);
                case 35: return new Rectangle(510, 510, 100, 100);
                case 36: return new Rectangle(0, 612, 100, 100);
                case 37: return new Rectangle(102, 612, 100, 100);
                case 38: return new Rectangle(204, 612, 100, 100);
                case 39: return new Rectangle(306, 612, 100, 100);
                case 40: return new Rectangle(408, 612, 100, 100);
                case 41: return new Rectangle(510, 612, 100, 100);
                case 42: return new Rectangle(0, 714, 100, 100);
                case 43: return new Rectangle(102, 714, 100, 100);
                case 44: return new Rectangle(204, 714, 100, 100);
                case 45: return new Rectangle(306, 714, 100, 100);
                case 46: return new Rectangle(408, 714, 100, 100);
                case 47: return new Rectangle(510, 714, 100, 100);
                case 48: return new Rectangle(0, 816, 100, 100);
                case 49: return new Rectangle(102, 816, 100, 100);
                // The seventh column starts here, so indexes 50 to 55 sit at x = 612 although they
                // come between the two halves of row 8.
                case 50: return new Rectangle(612, 0, 100, 100);
                case 51: return new Rectangle(612, 102, 100, 100);
                case 52: return new Rectangle(612, 204, 100, 100);
                case 53: return new Rectangle(612, 306, 100, 100);
                case 54: return new Rectangle(612, 408, 100, 100);
                case 55: return new Rectangle(612, 510, 100, 100);
                // Row 8 resumes after the x = 612 column; 56 takes the third cell, next to 48 and
                // 49.
                case 56: return new Rectangle(204, 816, 100, 100);
                case 57: return new Rectangle(306, 816, 100, 100);
                case 58: return new Rectangle(408, 816, 100, 100);
                case 59: return new Rectangle(510, 816, 100, 100);
                case 60: return new Rectangle(0, 918, 100, 100);
                case 61: return new Rectangle(102, 918, 100, 100);
                case 62: return new Rectangle(204, 918, 100, 100);
                default: return new Rectangle(0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Overrides the framework's unload hook with an empty body, so nothing beyond the
        /// framework's own work is released here.
        /// </summary>
        protected override void UnloadContent()
        {

        }
        /// <summary>
        /// Reuses the first popup whose lifespan is 0 and fills it with the given position,
        /// lifespan, text and colour. If every popup still has a nonzero lifespan, the loop ends
        /// without a match and the popup is silently dropped. Only the first free slot is used
        /// because of the break.
        /// </summary>
        public void Add_Popup(Vector2 npos, int nlifespan, String ntext, Color ncolor)
        {
            for (int i = 0; i < popups.Count(); i++)
            {
                // A lifespan of 0 marks a popup slot as free. Reset_Before_Next_Area relies on
                // this by zeroing every lifespan to release all popups at once.
                if (popups[i].lifespan == 0)
                {
                    popups[i].Reset(npos, nlifespan, ntext, ncolor);
                    break;
                }
            }
        }
        /// <summary>
        /// Activates the first inactive blood particle with a random facing, height and horizontal
        /// speed, then passes the blood type and position to Reset. If no particle is inactive,
        /// nothing happens and no error is reported. Direction, height, rotation and speed are
        /// assigned before Reset is called on the slot.
        /// </summary>
        public void Add_Blood(int myblood, Vector2 npos)
        {
            for (int i = 0; i < blood.Count(); i++)
            {
                if (blood[i].active == false)
                {
                    // Random.Next(0, 2) excludes its upper bound, so it returns only 0 or 1. That
                    // makes left and right about equally likely, and left pairs with a horizontal
                    // flip of the sprite.
                    if (R.Next(0, 2) == 0)
                    {
                        blood[i].direction = "left";
                        blood[i].reverse = SpriteEffects.FlipHorizontally;
                    }
                    else
                    {
                        blood[i].direction = "right";
                        blood[i].reverse = SpriteEffects.None;
                    }
                    // Upper bounds are exclusive here too: height falls in 0 to 49 and xspeed in 1
                    // to 3.
                    blood[i].height = R.Next(0, 50);
                    blood[i].rot = 0;
                    blood[i].xspeed = R.Next(1, 4);
                    blood[i].Reset(myblood, npos);
                    break;
                }
            }
        }
        /// <summary>
        /// Works like Add_Blood but returns the index of the slot it filled, so a caller can adjust
        /// that piece further. It returns -1 when every debris slot is active, so callers must
        /// check for -1 before indexing.
        /// </summary>
        public int Add_Debris(int myDebris, Vector2 npos)
        {
            for (int i = 0; i < debris.Count(); i++)
            {
                if (debris[i].active == false)
                {
                    // Picks a facing from Random.Next(0, 2), either 0 or 1, and flips the sprite
                    // horizontally for the left direction.
                    if (R.Next(0, 2) == 0)
                    {
                        debris[i].direction = "left";
                        debris[i].reverse = SpriteEffects.FlipHorizontally;
                    }
                    else
                    {
                        debris[i].direction = "right";
                        debris[i].reverse = SpriteEffects.None;
                    }
                    // Height is 0 to 49 and is set before Reset, like the direction above.
                    debris[i].height = R.Next(0, 50);
                    debris[i].Reset(myDebris, npos);
                    // Rotation, rotation speed and horizontal speed are assigned after Reset.
                    // Whatever Reset leaves in these fields is overwritten with a zero angle, a
                    // spin of 0.1 and a speed of 1 to 3.
                    debris[i].rot = 0f;
                    debris[i].rot_speed = 0.1f;
                    debris[i].xspeed = R.Next(1, 4);
                    // Debris type 53 gets 3 added to its random speed, so it moves at 4 to 6
                    // instead of 1 to 3.
                    if (myDebris == 53)
                        debris[i].xspeed += 3;
                    // Debris type 56 replaces the random speed with a fixed 300. Because this
                    // check comes after the type 53 bump, the two types never combine.
                    if (myDebris == 56)
                        debris[i].xspeed = 300;
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Frees every pooled object before a new area loads. Bullets, blood and debris are marked
        /// inactive, and popups get lifespan 0, so the next Add_Popup, Add_Blood or Add_Debris call
        /// can reuse any slot. The collections keep their length; only their entries change.
        /// </summary>
        public void Reset_Before_Next_Area()
        {
            for (int i = 0; i < bullet.Count(); i++)
            {
                bullet[i].active = false;
            }
            for (int i = 0; i < blood.Count(); i++)
            {
                blood[i].active = false;
            }
            for (int i = 0; i < popups.Count(); i++)
            {
                popups[i].lifespan = 0;
            }
            for (int i = 0; i < debris.Count(); i++)
            {
                debris[i].active = false;
            }
            // Each otherPlayers entry is set to null, not removed, so the collection keeps its
            // size. Any code that reads otherPlayers after this reset must handle null entries.
            for (int i = 0; i < otherPlayers.Count(); i++)
            {
                otherPlayers[i] = null;
            }
        }
    }

}
