/*
 * Holds Game1's medal pacing, the plain data structs the game uses, and two parameterless wrappers
 * that pass the content manager and Remember_Device to saveThread for saving or loading.
 * check_for_medal is called repeatedly. It first waits out a cooldown, then moves one queued medal
 * into current_medal and adds that medal's xp to the xp queue.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;

namespace blockops
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        public bool check_for_medal()
        {
            //to keep bonus medals from spamming
            if (medal_timer < 120) { medal_timer += 3; 
                if (medal_timer >= 120){ medal_timer = 120; };
                // During the cooldown this returns true even when nothing is queued.
                return true;
            };
            // Once the cooldown is full, the first slot not holding -1 is chosen, and -1 marks an
            // empty slot. That slot is cleared and the timer restarts, so the next medal waits
            // another 40 calls (0 to 120 in steps of 3).
            for (int i = 0; i < medal_que.Count(); i++)
            {
                if (medal_que[i] != -1)
                {
                    medal_timer = 0;
                    current_medal = medal_que[i];

                    add_to_xp_que(medals[medal_que[i]].xp);

                    medal_que[i] = -1;
                    return true;
                }
            };
            // This is reached only when the cooldown is full and every slot holds -1.
            return false;
        }
        
        /// <summary>
        /// Holds only xp and level. Save_Thread and Load_Thread work with SaveThread.SaveGameData
        /// instead.
        /// </summary>
        public struct SaveGameData
        {
            public long xp;
            public int level;
        };
  


        public struct scorelist
        {
            public int score;
            public string name;
        }
        
        /// <summary>
        /// Per-enemy state held by value. Changing a copy taken out of a collection does not change
        /// the stored element.
        /// </summary>
        public struct enemy
        {
            public string last_hit_by;
            public bool can_up;
            public bool can_down;
            public bool can_forward;
            public int xspeed;
            public int yspeed;
            public SpriteEffects reverse;
            public int life;
    
            public Vector2 oldpos;
            public Vector2 bodypos;
    
            public int head;
            public int legs;

            public int decision_timer;
            public Vector2 target;
        };
        public struct enemy_spawn_point
        {
            public Vector2 pos;
            public int skull_spin_timer;
        };
        public struct inventory_entry
        {
            public string type;
            public int which;
            public string name;
            public string flavor;
            public int life;
            public int armor;
            public int damage;
            public string passive;
            public int passive_amount;
        };
        public struct item_dictionary_entry
        {
            public string type;
            public int which;
            public string name;
            public string flavor;
            public int life;
            public int armor;
            public int damage;
        };
        private struct gun
        {
            public int image;
            public string name;
            public int id;
            public int damage;
        };
        private struct medal
        {
            public int count;
            public int xp;
            public string name;
            public Rectangle image;
        };
        private struct special
        {
            public string desc;
            public string name;
            public Rectangle image;
            public int timer;
            public int cooldown;
        };
        private struct perk
        {
            public string desc;
            public string name;
            public Rectangle image;
        };
        private struct new_xp
        {
            public Vector2 pos;
            public int amt;
        };
        /// <summary>
        /// The call blocks until the container is open and the file is written, and
        /// saveThread.SavingDone becomes true at its end.
        /// </summary>
        private void Save_Thread()
        {
            saveThread.Save(Content, Remember_Device);
        }
        /// <summary>
        /// Blocks until the load finishes. Afterwards saveThread.Save_Data holds either the saved
        /// values or the defaults, and LoadingDone is true.
        /// </summary>
        private void Load_Thread()
        {
            saveThread.Load(Content, Remember_Device);
        }

    }
}
