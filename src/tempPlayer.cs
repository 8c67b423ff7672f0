/*
 * A per-player state record: a GameComponent that only holds public fields for position,
 * rotations, body part and gun indices, timers and a Gamer reference. It does not override Update,
 * so other code reads and writes these fields directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace blockops
{
    public class tempPlayer : GameComponent
    {
        public int kills = 0;
        public int running;
        public float old_rot;
        public int vanish = 0;
        public int special_timer = 0;
        public bool isfiring;
        public int shield = 0;
        public int life;
        public Vector2 bodypos = new Vector2(250, 150);
        public Vector2 old_position = new Vector2(250, 150);
        /// <summary>
        /// active starts false while isalive starts true; both are left for other code to set.
        /// </summary>
        public bool active;
        public float bodyrot = 0;
        public float gunrot = 0;
        public float headrot = 0;
        public float legrot = 0;
        public Vector2 legpos = new Vector2(-2, -8);
        public Vector2 headpos = new Vector2(0, 0);

        public Vector2 gunpos = new Vector2(0, 0);

        public SpriteEffects reverse = SpriteEffects.None;
        public SpriteEffects gun_reverse = SpriteEffects.None;

        public float myblink = 1;
        public int got_hit = 0;
        public int muzzle_time = 0;

        public bool special_death = false;

        public bool headshot_last = false;
        public string killed_by = "";
        public int double_armor = 0;
        public int backup = 0;
        public int double_damage = 0;
        public int ice_block = 0;
        public int mybody = 0;
        public int mygun = 0;
        public int mygunimage = 0;
        public int mylegs = 0;
        public int myhead =0;
        /// <summary>
        /// life, mydamage, mylife and running have no initializer and start at 0, while damage
        /// starts at 1.
        /// </summary>
        public int mydamage;
        public int mylife;
        public int damage =1;

        public int lastMessageReceived = 0;
        
        public bool isalive = true;
        public Gamer theGamer;

        /// <summary>
        /// Passes the Game to GameComponent and sets nothing else, so every field keeps the initial
        /// value declared above.
        /// </summary>
        public tempPlayer(Game game):base (game )
        {

        }

    }
}
