/*
 * Loads every sound effect, song and texture the game uses through a ContentManager into three
 * fixed-size arrays, and raises LoadingDone once the last one is in. Other code reaches each asset
 * by its array index, so the index assigned here is the asset's identity. Load must run before any
 * slot is read; until then every slot is null.
 */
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
    class LoadThread
    {
        private bool bLoadingDone;
        /// <summary>
        /// Becomes true only at the very end of Load; if any Content.Load call throws, it stays
        /// false.
        /// </summary>
        public bool LoadingDone
        {
            get { return bLoadingDone; }
            set { bLoadingDone = value; }
        }

        /// <summary>
        /// Each length equals the highest index Load fills plus one; adding an asset means growing
        /// the array, or the assignment throws IndexOutOfRangeException.
        /// </summary>
        public Texture2D[] textures = new Texture2D[29];
        public SoundEffect[] sounds = new SoundEffect[12];
        public Song[] songs = new Song[4];

        public LoadThread()
        {
            LoadingDone = false;

            

        }

        /// <summary>
        /// Names are content pipeline asset names resolved under the ContentManager's root
        /// directory. A missing asset throws ContentLoadException and stops the load part way,
        /// leaving earlier slots filled. ContentManager caches assets by name, so calling Load
        /// again returns the same instances.
        /// </summary>
        public void Load(ContentManager Content)
        {
            sounds[0] = Content.Load<SoundEffect>("close_inventory");
            sounds[1] = Content.Load<SoundEffect>("open_inventory");
            sounds[2] = Content.Load<SoundEffect>("move_hover");
            sounds[3] = Content.Load<SoundEffect>("swap_gear");
            sounds[4] = Content.Load<SoundEffect>("gun1");
            sounds[5] = Content.Load<SoundEffect>("hit");
            sounds[6] = Content.Load<SoundEffect>("mehit");
            sounds[7] = Content.Load<SoundEffect>("death");
            sounds[8] = Content.Load<SoundEffect>("jump");
            sounds[9] = Content.Load<SoundEffect>("find_chest");
            sounds[10] = Content.Load<SoundEffect>("gun2");
            sounds[11] = Content.Load<SoundEffect>("flamer");
            
            
            songs[0] = Content.Load<Song>("epic");
            songs[1] = Content.Load<Song>("levelmusic");
            songs[2] = Content.Load<Song>("bossmusic");

            songs[3] = Content.Load<Song>("pvp_music");

            // Texture slots 0 to 28 are what drawing code must use; reordering these lines changes
            // which texture each index returns.
            textures[0] = Content.Load<Texture2D>("perks");
            textures[1] = Content.Load<Texture2D>("planets");
            textures[2] = Content.Load<Texture2D>("medals");
            textures[3] = Content.Load<Texture2D>("redscreen");
            textures[4] = Content.Load<Texture2D>("specials");
            textures[5] = Content.Load<Texture2D>("buttons");
            textures[6] = Content.Load<Texture2D>("hover");
            textures[7] = Content.Load<Texture2D>("black");
            textures[8] = Content.Load<Texture2D>("blue");
            textures[9] = Content.Load<Texture2D>("yellow");
            textures[10] = Content.Load<Texture2D>("purple");
            textures[11] = Content.Load<Texture2D>("debris_texture");
            textures[12] = Content.Load<Texture2D>("bloods");
            textures[13] = Content.Load<Texture2D>("enemies");
            textures[14] = Content.Load<Texture2D>("locked");
            textures[15] = Content.Load<Texture2D>("terrains");
            textures[16] = Content.Load<Texture2D>("bullets");
            textures[17] = Content.Load<Texture2D>("heads");
            textures[18] = Content.Load<Texture2D>("bodies");
            textures[19] = Content.Load<Texture2D>("guns");
            textures[20] = Content.Load<Texture2D>("legs");
            textures[21] = Content.Load<Texture2D>("thoughts");
            textures[22] = Content.Load<Texture2D>("backgrounds");
            textures[23] = Content.Load<Texture2D>("controls_pic");
            textures[24] = Content.Load<Texture2D>("heart_pickup");
            textures[25] = Content.Load<Texture2D>("flagpole");
            textures[26] = Content.Load<Texture2D>("vault");
            textures[27] = Content.Load<Texture2D>("signs");
            textures[28] = Content.Load<Texture2D>("anvil");

            LoadingDone = true;
        }

    }
}
