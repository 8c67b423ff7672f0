/*
 * Declares the game's shared state and wires up platform services, sign-in handling, network
 * sessions and startup content. The constructor adds the gamer-services component and subscribes
 * to sign-in and sign-out events. Those handlers act only for the controller index in myIndex and
 * only when thePlayer is set, and they set or clear myGamer and the remembered storage device.
 * CreateSession builds an online or local session, and HookSessionEvents attaches join and leave
 * handlers that keep each remote gamer's Tag and the otherPlayers slots in step. LoadContent fills
 * the text and XP tables, resets enemy and spawn entries, loads fonts, then hands the rest of the
 * content loading to a background thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace blockops
{
    public partial class Game1 : Game
    {
        #region Variable declarations

        /// <summary>
        /// Name of the active screen; the game starts on "pick".
        /// </summary>
        public string currentscreen = "pick";

        bool spinRandomHead = false;
        int money = 0, pickhead = 0, headspintimer = 0, headreward = 0;

        //how it works.
        bool is_trial = false;
        /// <summary>
        /// Tutorial state; trial_text has exactly 15 slots, all filled in LoadContent, with slots 5
        /// and 8 left as empty lines.
        /// </summary>
        int trial_display = 0;
        float trial_fade_in = 0;
        string[] trial_text = new string[15];
        int trial_life = 0;
        int trial_counter = 0;
        int trial_swipe = 0;


        /// <summary>
        /// Four rectangles, each set to fixed values in LoadContent.
        /// </summary>
        Rectangle[] lobby_rectangles = new Rectangle[4];
        Vector2[] targets = new Vector2[4];

        /// <summary>
        /// Fixed vertical offsets kept as plain ints, so they can be changed at runtime.
        /// </summary>
        int ADJUST_ZHEIGHT = 4, ADJUST_ZHEIGHT2 = 22;
        

        int spawn_gap = 0;
        int zombies_alive = 0;
        /// <summary>
        /// Pool of 25 enemy entries reset in LoadContent; a life of 0 is the value written there
        /// for every entry.
        /// </summary>
        enemy[] zombies = new enemy[25];
        /// <summary>
        /// Seven spawn points, each zeroed in LoadContent.
        /// </summary>
        enemy_spawn_point[] zombie_spawns = new enemy_spawn_point[7];
        public int zombies_left = 0;

        int random_tip = 0;
        /// <summary>
        /// Twenty tips fill indices 0 to 19 in LoadContent, so any index picked from tips must stay
        /// below 20.
        /// </summary>
        string[] tips = new string[20];

        
        Vector2[] flag_positions = new Vector2[10];
        int flagspot = 0;
        Vector2 flagpos = new Vector2(0, 0);
        bool contested = false;
        int flagtimer = 0;

        
        /// <summary>
        /// Win thresholds kept as mutable ints.
        /// </summary>
        int KILL_REQUIREMENT = 50;
        int FLAG_REQUIREMENT = 200;
        bool debrief = false, already_readied = false;

        int mykills = 0, save_original_gun = 0, laser_image_timer = 0, buzzsaw_release_timer = 0, killcount = 0;
        bool firstblood_reward = false;
        int fire_release_timer = 0, sword_attack_timer = 0, sword_image_timer = 0, sword_timer = 0, hot_timer = 0, landmine_timer = 0;
        int laser_timer = 0, shield_timer = 0, smokescreen_timer = 0, vanish_timer = 0, buzzsaw_timer = 0;

        bool firststrike = false;

        /// <summary>
        /// -1 marks an empty perk slot; perkCheck compares against both slots, so perkCheck(-1)
        /// returns true while either slot is empty.
        /// </summary>
        int perk1 = -1, perk2 = -1;
        
        int unlock_select_row = 0, unlock_select_perk1 = 0, unlock_select_perk2 = 0, unlock_select_special1 = 0, unlock_select_special2 = 0;
        
        /// <summary>
        /// Sized to match the 12 perk and 10 special entries declared below.
        /// </summary>
        bool[] perk_unlocks = new bool[12];
        bool[] special_unlocks = new bool[10];
        bool[] costumes = new bool[40];
        
        /// <summary>
        /// Starting unlock count, matching the "4 unlocks for free" tutorial line.
        /// </summary>
        int unlocks = 4;

        /// <summary>
        /// XP needed per level, 22 entries filled in LoadContent.
        /// </summary>
        long[] level_max = new long[22];

        bool character_select = false;
        /// <summary>
        /// -1 means no special equipped in that slot, the same convention the perk slots use.
        /// </summary>
        public int special1 = -1, special2 = -1;
        public int fall_damage = 0;
        int xp_flash_timer = 0;

        int current_medal = 0, medal_timer = 100;
        /// <summary>
        /// Medal and XP queues hold up to 100 pending entries each.
        /// </summary>
        int[] medal_que = new int[100];
        new_xp[] xp_que = new new_xp[100];
        special[] specials = new special[10];
        perk[] perks = new perk[12];
        medal[] medals = new medal[15];
        /// <summary>
        /// A full magazine of 6 rounds at start; ammo starts equal to ammo_max.
        /// </summary>
        int ammo = 6;
        int ammo_max = 6;
        int ammo_reload_speed = 5;
        int ammo_reload_index = 0;
        bool ammo_reload = false;
        int ammo_reload_counter = 0;
        int aimAmt = 0;
        Vector2 head_tilt = new Vector2(0, 0);

        bool anvil_screen = false;
        int selected_for_upgrade = 0;

        Vector2 anvil_pos = new Vector2(2600, 1500);
        Vector2 quest_pos = new Vector2(400, 1751);

        /// <summary>
        /// Captured once, when the Game1 instance is constructed.
        /// </summary>
        DateTime quest_day = DateTime.Now;
        int quest_counter = -1;
        string quest_text = "";

        int tokens = 0;

        Vector2 vault_slot = new Vector2(0, 0);
        bool vault_inv = false;
        Vector2 vault_pos = new Vector2(1050, 1450);

        float sick_timer = 0, sick = 0;

        Vector2 top_left = new Vector2(0, 0);
        Vector2 final_cam = new Vector2(0, 0);
        Vector2 old_cam = new Vector2(0, 0);
        float cam_distance = 0, cam_distance_Y = 0;


        /// <summary>
        /// One timer per sound; both arrays have 12 slots and the timers are zeroed in LoadContent.
        /// </summary>
        int[] sound_timer = new int[12];


        /// <summary>
        /// Sixteen spawn spots, the same count as otherPlayers and the 16-player cap CreateSession
        /// uses for negative levels.
        /// </summary>
        Vector2[] pvp_spawn_spots = new Vector2[16];
        int respawning_in = 0;
        float current_timer2 = 0;
        Rectangle pvp = new Rectangle(1189, 18, 180, 146);
        Rectangle flag = new Rectangle(1626, 19, 167, 162);
        Rectangle home = new Rectangle(1851, 0, 113, 167);

        Vector2 flag_pos = new Vector2(0, 0);
        float flag_counter = 0;
        int flag_win_timer = 0;
        /// <summary>
        /// 300, written as 5 * 60.
        /// </summary>
        int flag_win_timer_max = 5 * 60;

        
        string killed_by = "";
        bool I_ASKED = false;
        bool saveOngoing = false;
        bool boss_bar = false;
        int boss_life = 0;
        int boss_lifemax = 0;
        public int double_damage = 0;
        bool unlocked = false;
        bool game_over = false;
        int foundPlayers = 0;
        int double_armor = 0, backup = 0, aoe = 0, ice_block = 0, fire_dash = 0, temp_speed = 0;
        bool host_left = false, you_win = false;
        public int fire_timer = 0;
        float lerp_amount = 0.2f;
        Vector2[] allies = new Vector2[4];
        int lifeback = 0;
        int shield = 0;
        int vanish = 0;
        bool multiplayer_switch_level = false;
        Vector2 speculate = new Vector2(0, 0);
        /// <summary>
        /// Remote player slots; null marks a free slot, Add_Temp_Camera fills the first free one
        /// and networkSession_GamerLeft frees it.
        /// </summary>
        tempPlayer[] otherPlayers = new tempPlayer[16];
        float timer = 0;
        float delay = 0.05f;
        bool fail_find = false;
        /// <summary>
        /// One reader and one writer, reused across packets.
        /// </summary>
        PacketReader packetReader = new PacketReader();
        PacketWriter packetWriter = new PacketWriter();
        int finding_matches = 2, joining_match = 2;
        string game_type = "single";

        /// <summary>
        /// The load thread runs in the background once LoadContent starts it.
        /// </summary>
        LoadThread loadThread = new LoadThread();
        SaveThread saveThread = new SaveThread();             //thread for saving;

        
        bool wait_on_A = true;
        bool thePlayer = false;
        /// <summary>
        /// Left unassigned, so it holds the enum default PlayerIndex.One until set; both sign-in
        /// handlers compare against it.
        /// </summary>
        PlayerIndex myIndex;
        SaveGameData Save = new SaveGameData();
        bool know_device = false;
        bool ask_once = false;
        int loading = 0;
        int is_saving = 0;
        int arrow_bounce = 0;
        bool prompt_me = false;
        int door_beat = 0;
        bool door_option = false;
        int current_level = 0;
        bool back_to_main_menu = false;
        bool[] new_item = new bool[18];
        bool item_warning = false;
        int show_level = 0;
        int show_level_background = 0;
        int show_level_text = 0;
        float menu_transition = 0;
        bool planet_pick = false;
        float planet_rot = 0;
        int planet_select = 0;
        
        
        bool game_start = false;
        string[] announce = new string[13];
        string[] planet_name = new string[6];
        Rectangle[] planets_rectangles = new Rectangle[3];
        Color[] announce_color = new Color[13];
        int item_min = 0, item_max = 12;
        Song[] songs = new Song[4];
        long xp = 0;
        int level = 0;
        bool switch_music = true;
        int new_music = 0;

        string[] menu_options = new string[5];
        bool menu = true;
        int menu_select = 0;
        int menu_decision = 0;
        float menu_rot_target = 0;
        int menu_letter = 0;
        string menu_dir = "right";

        int myspeed = 8;

        /// <summary>
        /// Four parallel per-index arrays; an index must stay within 0 to 3 in all of them.
        /// </summary>
        int[] speedx_ = new int[4];
        int[] speedy_ = new int[4];
        string[] direction_ = new string[4];
        float[] rot_ = new float[4];
        bool[] draw_ = new bool[4];

        //Character
        int got_hit = 0;
        SoundEffect[] sounds = new SoundEffect[12];
        Heart_Pickup[] Heart_Pickups = new Heart_Pickup[30];
        Chest[] Chests = new Chest[30];

        /// <summary>
        /// Shared random source, also used to pick enemy heads in LoadContent.
        /// </summary>
        System.Random R = new Random();

        /// <summary>
        /// Fixed-size pools for short-lived effects.
        /// </summary>
        Debris[] debris = new Debris[200];
        Blood[] blood = new Blood[300];
        Popup[] popups = new Popup[50];
        string[] mpmessages = new String[5];
        int mpmessage_life = 0;

        int heartbeat = 0;

        float current_timer = 0;
        float special1_cooldown = 0;
        float special2_cooldown = 0;
        /// <summary>
        /// Five equipment slots, 18 inventory slots (matching new_item) and 27 vault slots.
        /// </summary>
        inventory_entry[] my_equipment = new inventory_entry[5];
        inventory_entry[] my_inventory = new inventory_entry[18];
        inventory_entry[] my_vault = new inventory_entry[27];
        /// <summary>
        /// Parallel arrays; entry k of the names goes with entry k of the amounts.
        /// </summary>
        string[] passive_dictionary = new String[7];
        int[] passive_amounts = new int[7];
        string[] messages = new string[6];

        //basic stats
        int life = 100, lifemax = 100, armor = 0, armormax = 0, damage = 1, damagemax = 1;
        bool inventory = false;
        Vector2 inv_hover = new Vector2(0, 0);
        float inventory_delay = 0, inventory_delay2 = 0;
        Vector2 inv_source = new Vector2(0, 0);
        Vector2 inv_destination = new Vector2(0, 0);
        int gdirection = 0;
        Camera2d cam = new Camera2d();
        Viewport view = new Viewport();
        Matrix projectionMatrix;
        /// <summary>
        /// Tile grids fixed at 50 by 50; max_x and max_y start much smaller.
        /// </summary>
        int[,] map = new int[50,50];
        int[,] backmap = new int[50, 50];
        int max_x = 12, max_y = 10;
        /// <summary>
        /// Public bullet pool of 500 entries.
        /// </summary>
        public Bullet[] bullet = new Bullet[500];
        Rectangle[] debris_rectangles = new Rectangle[60];
        Rectangle[] bloods_rectangles = new Rectangle[11];
        Rectangle[] enemies_rectangles = new Rectangle[171];
        Rectangle[] bullets_rectangles = new Rectangle[33];
        Rectangle[] legs_rectangles = new Rectangle[11];

        
        int full_bags_message = 0;
        
        int myhead = 0, mybody = 0;
        gun mygun;
        
        int mylegs = 0, myring1 = 0, myring2 = 1;
        int reloading_time = 0, reload_time = 10, muzzle_time = 0, jump_time = 0;
        bool move_right = false, move_left = false;
        Vector2 bodypos = new Vector2(250, 150);
        float bodyrot = 0, gunrot = 0,  headrot = 0, legrot = 0;
        Vector2 legpos = new Vector2(-2, -8);
        Vector2 headpos = new Vector2(0, 0);
        Vector2 gunpos = new Vector2(0, 0);
        SpriteEffects reverse = new SpriteEffects();
        SpriteEffects gun_reverse = new SpriteEffects();
        float myblink = 1.0f;

        int running = 0;
        #endregion

        #region Functions
        /// <summary>
        /// Sets up the graphics manager and gamer services before Initialize runs, then subscribes
        /// to profile sign-in changes.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // The gamer-services component must be registered for the Guide and SignedInGamer APIs
            // used throughout this class to work.
            Components.Add(new GamerServicesComponent(this));
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
        }
        #endregion

        /// <summary>
        /// Reacts only when the gamer signing out holds myIndex and thePlayer is set, then drops
        /// the gamer, the remembered device and result, and sets ask_once.
        /// </summary>
        void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            if (e.Gamer.PlayerIndex == myIndex)
            {
                if (thePlayer == true)
                {
                    myGamer = null;
                    know_device = false;
                    Remember_Device = null;
                    result = null;
                    ask_once = true;
                }
            }
        }
        /// <summary>
        /// The braceless "if (thePlayer == true)" guards the whole next if, so all four conditions
        /// must hold together. Only a non-guest Live profile with online-session privilege is
        /// taken; that stores the gamer, raises GameLoadRequested so a load follows, and sets
        /// ask_once.
        /// </summary>
        void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            if (e.Gamer.PlayerIndex == myIndex)
            {
                if(thePlayer == true)
                if (e.Gamer.IsSignedInToLive &&
                    !e.Gamer.IsGuest &&
                    e.Gamer.Privileges.AllowOnlineSessions)
                {
                    myGamer = e.Gamer;
                    GameLoadRequested = true;
                    ask_once = true;
                }
            }
        }

        #region action/network stuff

        /// <summary>
        /// Replaces any existing session with a new one that carries current_level in property slot
        /// 0, so joining machines can read the level. A full game with a gamer uses an online
        /// player match; trial mode or no gamer gives a local session for four local players. Only
        /// the local branch hooks the events and starts the game here.
        /// </summary>
        public void CreateSession()
        {
            // Close any aleady-active session.
            if (networkSession != null)
            {
                networkSession.Dispose();
                networkSession = null;
            }

            // Create a new session.
            NetworkSessionProperties props = new NetworkSessionProperties();
            // Must be set before Create, because the properties are passed in at creation.
            props[0] = current_level;

            if (Guide.IsTrialMode == false && myGamer != null)
            {
                // For example, current_level -1 allows up to 16 players, while level 3 allows 4.
                if (current_level < 0)
                {
                    networkSession = NetworkSession.Create(NetworkSessionType.PlayerMatch, 1, 16, 0, props);
                }
                else
                {
                    networkSession = NetworkSession.Create(NetworkSessionType.PlayerMatch, 1, 4, 0, props);
                }
                // Host migration and join-in-progress let the match carry on when the host leaves
                // and let others join mid-game.
                networkSession.AllowHostMigration = true;
                networkSession.AllowJoinInProgress = true;
            }
            else
            {
                networkSession = NetworkSession.Create(NetworkSessionType.Local, 4, 4, 0, props);
                HookSessionEvents();
                networkSession.StartGame();
            }
        }

        /// <summary>
        /// Attaches the join and leave handlers; each call adds one more subscription of each.
        /// </summary>
        public void HookSessionEvents()
        {
            networkSession.GamerJoined += new EventHandler<GamerJoinedEventArgs>(networkSession_GamerJoined);
            networkSession.GamerLeft += new EventHandler<GamerLeftEventArgs>(networkSession_GamerLeft);
        }


        /// <summary>
        /// Scans every otherPlayers slot for the departing gamer, then disposes and frees the
        /// matching slot. No quit message is shown when the leaver is the host. The Tag is cleared
        /// at the end even if no slot matched.
        /// </summary>
        public void networkSession_GamerLeft(object sender, GamerLeftEventArgs e)
        {
            for (int k = 0; k < otherPlayers.Count(); k++)
            {
                if (otherPlayers[k] != null)
                    if (otherPlayers[k].theGamer == e.Gamer)
                    {
                        if (e.Gamer != networkSession.Host)
                        {
                            Add_Message(otherPlayers[k].theGamer + " quit.");
                        }
                        otherPlayers[k].Dispose();
                        otherPlayers[k] = null;
                    }
            }
            e.Gamer.Tag = null;
        }

        /// <summary>
        /// Only remote gamers get a tempPlayer in their Tag; local gamers keep theirs unset.
        /// </summary>
        public void networkSession_GamerJoined(object sender, GamerJoinedEventArgs e)
        {
            if (e.Gamer.IsLocal == false)
            {
                e.Gamer.Tag = new tempPlayer(this);
            }
        }

        /// <summary>
        /// Outside trial mode the condition holds for the first signed-in gamer, so that gamer's
        /// Tag is returned whatever gamertag is passed. In trial mode the gamer must match the
        /// gamertag and be a non-guest Live account with online privileges. The "as" cast yields
        /// null when the Tag is not a tempPlayer, and a fresh tempPlayer is returned when no gamer
        /// qualifies.
        /// </summary>
        private tempPlayer GetPlayer(string gamertag)
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {

                if (Guide.IsTrialMode == false || (gamer.Gamertag == gamertag && gamer.IsGuest == false && gamer.IsSignedInToLive == true && gamer.Privileges.AllowOnlineSessions))
                {
                    return gamer.Tag as tempPlayer;
                }
            }
            // If we couldn't find the target player,  
            // return a dummy object instead.  
            return new tempPlayer(this);
        }

        /// <summary>
        /// Puts temp into the first null slot and marks it active; when all 16 slots are taken,
        /// temp is not stored.
        /// </summary>
        public void Add_Temp_Camera(tempPlayer temp)
        {
            for (int k = 0; k < otherPlayers.Count(); k++)
            {
                if (otherPlayers[k] == null)
                {
                    otherPlayers[k] = temp;
                    otherPlayers[k].active = true;
                    break;
                }
            }
        }

        #endregion

        protected override void Initialize()
        {
            
            base.Initialize();
        }
        #region something
        /// <summary>
        /// True when check equals either equipped perk slot.
        /// </summary>
        public bool perkCheck(int check)
        {

            if (perk1 == check || perk2 == check)
            {
                return true;
            }
            else
                return false;

        }

        #endregion

        #region load content

        /// <summary>
        /// Fills the text and XP tables, resets the enemy pool and spawn points, creates the sprite
        /// batch and fonts, then starts background loading.
        /// </summary>
        protected override void LoadContent()
        {
            trial_text[0] = "Block Ops features a unique control scheme.";
            trial_text[1] = "Use Thumb-sticks to run and aim.";
            trial_text[2] = "Try running/aiming in different directions.";
            trial_text[3] = "Press Left trigger to jump.";
            trial_text[4] = "Press Right trigger to shoot.";
            trial_text[5] = "";
            trial_text[6] = "You can reload your gun with the Y button.";
            trial_text[7] = "Otherwise it will reload on its own.";
            trial_text[8] = "";
            trial_text[9] = "Special abilities, unlocked from leveling,";
            trial_text[10] = "can be used with the left/right bumpers.";
            trial_text[11] = "Or use X/B, but not recommended.";
            trial_text[12] = "Perks are also unlocked from leveling.";
            trial_text[13] = "You start with 4 unlocks for free.";
            trial_text[14] = "Remember to activate them right away!";

            lobby_rectangles[0] = new Rectangle(14, 80, 355, 175);
            lobby_rectangles[1] = new Rectangle(468, 8, 339, 336);
            lobby_rectangles[2] = new Rectangle(938, 51, 332, 279);
            lobby_rectangles[3] = new Rectangle(170, 437, 189, 292);

            int k = 0;
            // Sets fields in place on each pool entry, with life 0, a zero position and target,
            // and a random head.
            for (k = 0; k < zombies.Count(); k++)
            {
                zombies[k].last_hit_by = "";
                zombies[k].bodypos = new Vector2(0, 0);
                zombies[k].decision_timer = 0;
                // Random.Next excludes its upper bound, so the head is 2 to 8.
                zombies[k].head = R.Next(2, 9);

                zombies[k].legs = 0;
                zombies[k].life = 0;
                zombies[k].target = new Vector2(0, 0);

            }

            for (k = 0; k < zombie_spawns.Count(); k++)
            {
                zombie_spawns[k].pos = new Vector2(0, 0);
                zombie_spawns[k].skull_spin_timer = 0;
            }
            tips[0] = "Double XP weekends are every weekend!";
            tips[1] = "Play the creator Sundays at 6:00 PM EST";
            tips[2] = "Mix special abilities to try out new combos.";
            tips[3] = "Some passive perks compliment each other well.";
            tips[4] = "Tweet @SampleDev1 with game ideas/requests.";

            tips[5] = "Hold jump to go higher.";
            tips[6] = "Don't shoot to hide from enemies.";
            tips[7] = "You get 10% life back every 5 seconds.";
            tips[8] = "Falling hurts, unless you have a perk!";

            tips[9] = "The sword can deflect bullets when swung.";
            tips[10] = "The laser shoots through walls.";
            tips[11] = "Your mines are nearly invisible to others.";
            tips[12] = "Smokescreens can be used to distract others.";
            tips[13] = "Hold select to see score screen in game.";
            tips[14] = "Your bullets are visible during vanish.";
            tips[15] = "Buzzsaws will stop if you die.";
            tips[16] = "The shield blocks specials and bullets alike.";
            tips[17] = "Heal with the syringe mid fight.";
            tips[18] = "Blink can be used to dodge bullets.";
            tips[19] = "Hot foot evades enemies, leaving fire behind!";






            // Levels 0 to 9 rise by 1000 from 1500 to 10500, and levels 10 to 21 rise by 2000 from
            // 12000 to 34000.
            level_max[0] = 1500;
            level_max[1] = 2500;
            level_max[2] = 3500;
            level_max[3] = 4500;
            level_max[4] = 5500;
            level_max[5] = 6500;
            level_max[6] = 7500;
            level_max[7] = 8500;
            level_max[8] = 9500;
            level_max[9] = 10500;
            level_max[10] = 12000;
            level_max[11] = 14000;
            level_max[12] = 16000;
            level_max[13] = 18000;
            level_max[14] = 20000;
            level_max[15] = 22000;
            level_max[16] = 24000;
            level_max[17] = 26000;
            level_max[18] = 28000;
            level_max[19] = 30000;
            level_max[20] = 32000;
            level_max[21] = 34000;
            // The sprite batch needs the GraphicsDevice, which exists once LoadContent runs.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            text = Content.Load<SpriteFont>("SpriteFont1");
            text2 = Content.Load<SpriteFont>("SpriteFont2");
            title = Content.Load<SpriteFont>("SpriteFont3");
            popup1 = Content.Load<SpriteFont>("SpriteFont4");
            popup2 = Content.Load<SpriteFont>("SpriteFont5");
            popup3 = Content.Load<SpriteFont>("SpriteFont6");
            for (k = 0; k < sound_timer.Count(); k++)
            {
                sound_timer[k] = 0;
            }
            // Loads the remaining content on a new thread given the same ContentManager;
            // LoadContent returns without waiting for it.
            new Thread(new ThreadStart(delegate() { loadThread.Load(Content); })).Start();
        }
        #endregion

        #region Basic Methods
        #endregion
    }
}
