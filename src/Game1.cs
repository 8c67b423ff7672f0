using System;
using Microsoft.Xna.Framework; // XNA Framework
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using System.Linq; // Searching game entity arrays
using System.Xml.Serialization;

namespace blockops
{
    // THIS INHERITS GAME (a game involves a simple GAME LOOP that reads, and manages data, and outputs to a screen at the same time)
    public partial class Game1 : Game
    {
        private Texture2D lobbies; // "WEAPONS" etc
        private float special1_timer; // time to lockout special
        private float special2_timer; // time to lockout special
        private Texture2D locked; // to show locked menu items
        private Texture2D redscreen; // graying out for zombie death

        private Texture2D perk_image; // perk icons
        private Texture2D medal_image;
        private Texture2D special_image; // special icons

        private int[] ammo_reload_frames; // frames of the reload animation

        private Texture2D anvil; // for score at the top
        private Texture2D heart_pickup; // for score
        private Texture2D vault;
        private Texture2D signs; // signs image to read in splitscreen
        private Texture2D flag_texture; // for pvp flags
        private Texture2D thoughts; // for zombie decision icons

        // The networking session
        NetworkSession networkSession;
        // When making or finding a session, what you're actually getting is one of these
        AvailableNetworkSessionCollection availableSessions;
        int selectedSessionIndex;
        Gamer myGamer;

        bool GameSaveRequested = false;
        bool GameLoadRequested = false;
        public StorageDevice Remember_Device;
        private IAsyncResult result; // Gets the storage device to record to
        private Texture2D door;
        private Texture2D planets;
        private bool can_down_check;
        private bool can_up_check;
        private bool can_left_check;
        private bool can_right_check;
        private bool delete_prompt;

        // Heart = firearms menu
        // Heart 2 = equipment menu
        private Texture2D heart;
        private Texture2D heart2;

        // THE FUNDAMENTAL TOOLS OF DATA PROCESSING
        GraphicsDeviceManager graphics; // handles various graphical outputs
        SpriteBatch spriteBatch; // holds data structures for drawing graphics
        SpriteFont text; // NORMAL TEXT DESIGN
        SpriteFont text2; // METAL STYLE
        SpriteFont title; // For the menu titles
        SpriteFont popup1; // Big damage
        SpriteFont popup2; // Med damage
        SpriteFont popup3; // Small damage

        /*-- LEVEL POS AND SIZE INFO -- MAIN LEVEL DESIGN --*/

        Vector2 levelsstarting_spot;
        int levelsmaxx; int levelsmaxy;
        string[] levelsmap = null;
        string[] levelsbackmap = null;
        Vector2 levelsdoor_spot; // where the door goes at the end of the level

        Rectangle inv_sourceB; // A "box" that represents the height and width of the backpack


        // TEXTURES (IMAGES)

        private Texture2D buttons; // All the buttons
        private Texture2D hover; // adds a white hover over the buttons as you mouse over them

        private Texture2D black;
        private Texture2D blue;
        private Texture2D yellow;
        private Texture2D purple;
        private Texture2D chest;

        private Texture2D debris_texture;
        private Texture2D terrains; // terrain image -- WORLD TILING IMAGE
        private Texture2D bullets; // Bullets for shooting... image

        private Texture2D heads; // for character creation
        private Texture2D bodies; // for character creation
        private Texture2D guns; // for character creation

        private Texture2D legs; // for character walking
        private Texture2D rings; // for character fighting
        private Texture2D enemies; // images for monsters
        private Texture2D bloods;
        const int headspintimermax = 200;

        const int ZOMBIE_X_SPEED = 2;
        const int ZOMBIE_Y_SPEED = 4;
        const int ZOMBIE_JUMP_TIME = 50;
        const int LIFEBACK_AMT = 10;
        const int LIFEBACK_SECONDS = 5;
        const int FLAG_SCORE_DISTANCE = 200;
        const int FLAG_CHANGE_TIME = 20;

        // Does something fall (for level problem)
        bool falling;

        const int HEAD_Y = -39;
        const int LEG_Y = 25;
        const int GUN_Y = -5;
        const int BODY_Y = -2;
        const int BODY_X = -1;

        // GAMEPADS
        GamePadState current; // current state of gamepad
        GamePadState old; // last one

        public const int total_heads = 1; public const int total_bodies = 1; public const int total_guns = 3;

        // MAIN METHOD OF CREATING ZOMBIES AT THE PROPER SPOTS, NOT ON TOP OF ANYONE
        public bool Spawn_Zombie()
        {
            // First we need to find a random spawn spot
            int spot = R.Next(0, zombie_spawns.Count());

            // Now if that spawn spot isn't already spewing a zombie...
            if (zombie_spawns[spot].skull_spin_timer == 0)
            {
                zombie_spawns[spot].skull_spin_timer = 1; // It has now started to spin...
                return true;
            } return false; // Didn't find one...
        }

        // Keeps track of currently living zombies
        public void Add_Zombie(Vector2 pos)
        {
            // Finds the first empty zombie spot and sets it to create a new zombie
            for (int i = 0; i < zombies.Count(); i++)
            {
                // A slot is free when its life is 0 or less. If every slot is in use, the zombie
                // is silently not added.
                if (zombies[i].life <= 0)
                {
                    zombies[i].last_hit_by = "";
                    zombies[i].xspeed = ZOMBIE_X_SPEED;
                    zombies[i].yspeed = ZOMBIE_Y_SPEED;
                    zombies[i].oldpos = new Vector2(0, 0);
                    zombies[i].reverse = SpriteEffects.None;
                    zombies[i].bodypos = pos;
                    // Health grows with the level: at level 4, 4*5+10 = 30.
                    zombies[i].life = (current_level * 5) + 10;
                    zombies[i].legs = 0;
                    zombies[i].head = R.Next(2, 9);
                    zombies[i].target = new Vector2(0, 0);
                    zombies[i].decision_timer = 0;
                    return;
                }
            }
        }

        // In Charge of the starting of a new zombie level
        public void NewZombieLevel()
        {
            legpos = new Vector2(-2, -8); // Reset legpos

            // Perk: 2x first strike
            if (perkCheck(3))
            {
                firststrike = true;
            }
            // Coming back from the depths of a complete dead end
            if (life <= 0)
            {
                // A player who died comes back full at the first PvP spawn spot when the next
                // level starts.
                life = 100;
                bodypos = pvp_spawn_spots[0];
            }
            Add_Message("ZOMBIES LEVEL: " + current_level);

            // Reset Zombies for the new level
            zombies_left = current_level * 5;
            zombie_spawns[0].pos = new Vector2(1200, 650); // 0
            zombie_spawns[1].pos = new Vector2(2650, 650); // 1
            zombie_spawns[2].pos = new Vector2(2350, 950); // 2
            zombie_spawns[3].pos = new Vector2(2450, 1450); // 3
            zombie_spawns[4].pos = new Vector2(1650, 1850); // 4
            zombie_spawns[5].pos = new Vector2(550, 1450); // 5
            zombie_spawns[6].pos = new Vector2(650, 950); // 6

            for (int i = 0; i < zombies.Count(); i++)
            {
                zombies[i].last_hit_by = "";
                zombies[i].xspeed = ZOMBIE_X_SPEED;
                zombies[i].yspeed = ZOMBIE_Y_SPEED;
                zombies[i].oldpos = new Vector2(0, 0);
                zombies[i].reverse = SpriteEffects.None;
                zombies[i].bodypos = new Vector2(0, 0);
                zombies[i].decision_timer = 0;
                zombies[i].head = R.Next(2, 9);
                zombies[i].legs = 0;
                // Every zombie slot is emptied, so zombies left over from the last level cannot
                // carry across.
                zombies[i].life = 0;
                zombies[i].target = new Vector2(0, 0);
            }
        }

        public void ZombieWallCollisionLeftRight(int e)
        {
            // Start pretty much assuming you can pass... 
            zombies[e].can_forward = true;

            // Store original position
            Vector2 temppos = zombies[e].bodypos;

            // Get dimensions
            int width = 15;
            int height = ADJUST_ZHEIGHT2;

            // Add speed to shift to new position
            if (zombies[e].reverse == SpriteEffects.None)
            {
                temppos.X += zombies[e].xspeed; // move facing right
            }
            else
            {
                temppos.X -= zombies[e].xspeed; // Move facing left
            }

            // Find a grid position from it
            Vector2 grid;
            // Integer grid cell of the probe point: subtracting the remainder leaves a multiple of
            // 100, so X 1234 gives cell 12. A negative coordinate truncates toward zero, so -50
            // lands in cell 0, not -1.
            grid.X = (int)(temppos.X - temppos.X % 100) / 100;
            grid.Y = (int)(temppos.Y - temppos.Y % 100) / 100;

            // For each piece in the grid between - and +
            for (int i = (int)grid.X - 2; i < (int)grid.X + 3; i++)
            {
                for (int j = (int)grid.Y - 2; j < (int)grid.Y + 3; j++)
                {
                    // When its a real grid box
                    if (i > -1 && i < max_x && j > -1 && j < max_y)
                    {
                        // And that grid box is a wall...
                        if (map[i, j] > 0)
                        {
                            // If I'm between the sides of a wall then buddy you can't go that way
                            if (temppos.X + width >= i * 100 && temppos.X - width <= i * 100 + 100 &&
                                temppos.Y + height >= j * 100 && temppos.Y - height <= j * 100 + 100)
                            {
                                if (zombies[e].reverse == SpriteEffects.None)
                                {
                                    // Buddy, if you're left of a wall, you can't go right
                                    if (temppos.X - width < i * 100)
                                    {
                                        // Snaps one unit clear of the wall's left edge. With the
                                        // wall at cell 12 and width 15, X becomes 1184, so the
                                        // next probe at speed 2 starts outside the overlap.
                                        zombies[e].bodypos.X = i * 100 - width - 1; // Stop at the left side of this wall
                                        zombies[e].can_forward = false; // Can't go that way...
                                    }
                                }
                                else
                                {
                                    // Buddy, if you're right of a wall, you can't go left
                                    if (temppos.X + width > i * 100 + 100)
                                    {
                                        zombies[e].bodypos.X = i * 100 + 100 + width + 1; // Stop at the right side of this wall
                                        zombies[e].can_forward = false; // Can't go that way...
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (zombies[e].can_forward)
            {
                if (zombies[e].reverse == SpriteEffects.None)
                {
                    zombies[e].bodypos.X += +zombies[e].xspeed; // Start going right...
                }
                else
                {
                    zombies[e].bodypos.X += -zombies[e].xspeed; // Start going left...
                }
            }
            else
            {
                // A blocked zombie still on the ground decides here. If its target lies past the
                // wall it switches to the jump state at 100, otherwise it turns round and walks
                // the other way.
                if (zombies[e].decision_timer < 100)
                {
                    if (zombies[e].reverse == SpriteEffects.None)
                    {
                        if (zombies[e].target.X > zombies[e].bodypos.X)
                        {
                            zombies[e].decision_timer = 100;
                        }
                        else
                        {
                            zombies[e].reverse = SpriteEffects.FlipHorizontally;
                        }
                    }
                    else
                    {
                        if (zombies[e].target.X < zombies[e].bodypos.X)
                        {
                            zombies[e].decision_timer = 100;
                        }
                        else
                        {
                            zombies[e].reverse = SpriteEffects.None;
                        }
                    }
                }
            }
        }

        public void ZombieWallCollisionUpDown(int e)
        {
            // Start pretty much assuming you can pass... 
            zombies[e].can_up = true;
            zombies[e].can_down = true;

            // Store original position
            Vector2 temppos = zombies[e].bodypos;

            // Get dimensions
            int width = 15;
            int height = ADJUST_ZHEIGHT2;

            // Add up speed to shift to new position
            if (zombies[e].decision_timer >= 100 && zombies[e].decision_timer < 200)
            {
                temppos.Y -= zombies[e].yspeed; // Wall collision check upward
            }
            else
            {
                temppos.Y += zombies[e].yspeed; // Wall collision check downward
            }

            // Find a grid position from it
            Vector2 grid;
            grid.X = (int)(temppos.X - temppos.X % 100) / 100;
            grid.Y = (int)(temppos.Y - temppos.Y % 100) / 100;

            // For each piece in the grid between - and +
            for (int i = (int)grid.X - 2; i < (int)grid.X + 3; i++)
            {
                for (int j = (int)grid.Y - 2; j < (int)grid.Y + 3; j++)
                {
                    // When its a real grid box
                    if (i > -1 && i < max_x && j > -1 && j < max_y)
                    {
                        // And that grid box is a wall...
                        if (map[i, j] > 0)
                        {
                            // If I'm between the sides of a wall then buddy you can't go that way
                            if (temppos.X + width >= i * 100 && temppos.X - width <= i * 100 + 100 &&
                                temppos.Y + height >= j * 100 && temppos.Y - height <= j * 100 + 100)
                            {
                                // Standing on top of the block
                                if (zombies[e].bodypos.Y <= j * 100 + 50)
                                {
                                    // Places the zombie on the cell top, raised by ADJUST_ZHEIGHT
                                    // plus the half-height, so the next downward probe overlaps
                                    // again and can_down stays false.
                                    zombies[e].bodypos.Y = j * 100 - ADJUST_ZHEIGHT - height; // Now the zombie won't drop through ground
                                    if (zombies[e].decision_timer > 90)
                                    {
                                        // Landing mid-jump drops the timer to 89 so the walking
                                        // state ends on its next tick. The check in ZombieAI at 89
                                        // then picks a new target and restarts the cycle at 0.
                                        zombies[e].decision_timer = 89; // Time to land on the ground (stop jumping up)
                                    }
                                    zombies[e].can_down = false; // Can't go that way...
                                }
                                else
                                {
                                    zombies[e].decision_timer = 200;
                                    zombies[e].can_up = false; // Can't go that way...
                                }
                            }
                        }
                    }
                }
            }
        }

        // MAIN METHOD OF OVERALL ZOMBIE TARGETING AND MOVEMENT
        public void CalculateZombieTarget(int e) // This header passes in the zombie being run (e)
        {
            // Operates a brute force search to find the distance
            zombies[e].target = targets[0];
            float comparison = Vector2.Distance(zombies[e].bodypos, zombies[e].target);

            for (int i = 1; i < targets.Count(); i++)
            {
                // Zero marks an empty or vanished slot, so a player standing exactly at the origin
                // is ignored.
                if (targets[i] != Vector2.Zero)
                {
                    float comparison1 = Vector2.Distance(zombies[e].bodypos, targets[i]);
                    if (comparison1 < comparison || zombies[e].target == Vector2.Zero)
                    {
                        comparison = comparison1;
                        zombies[e].target = targets[i];
                    }
                }
            }

            // Handle glitches where the zombie loses track of where to go
            if (zombies[e].target == Vector2.Zero)
            {
                // With no visible target, the zombie wanders to a random point within 100 left or
                // right of where it last stood.
                zombies[e].target = zombies[e].oldpos;
                zombies[e].target.X += R.Next(-100, 100);
            }

            // MAP 2 RULES (WHERE THINGS DIFFER IN TOTAL HEIGHT)
            // NOW THE ZOMBIE GETS A NEW TARGET THAT LEADS TO THE RIGHT FLOOR
            if (zombies[e].decision_timer < 100)
            {
                // The floors are told apart by fixed Y bands at 1674, 1274, 974/1074 and 674. When
                // the zombie and its target are on different floors, the target is swapped for a
                // fixed waypoint at a floor crossing. These constants depend on the layout of this
                // one map.
                if ((zombies[e].bodypos.Y > 1674 && zombies[e].target.Y < 1674) || // ON FLOOR 2
                    (zombies[e].bodypos.Y < 1674 && zombies[e].bodypos.Y >= (1674 - 400) && zombies[e].target.Y > 1674))
                {
                    // Pick the closest one of the two positions
                    if (Vector2.Distance(new Vector2(250, 1674), zombies[e].bodypos) < Vector2.Distance(new Vector2(2750, 1674), zombies[e].bodypos))
                    {
                        zombies[e].target = new Vector2(250, 1674);
                    }
                    else
                    {
                        zombies[e].target = new Vector2(2750, 1674);
                    }
                }
                else if ((zombies[e].bodypos.Y < 1674 && zombies[e].bodypos.Y > 1274 && zombies[e].target.Y < 1274) || // ON FLOOR 3
                    (zombies[e].bodypos.Y < 1274 && zombies[e].bodypos.Y >= (1274 - 300) && zombies[e].target.Y > 1274))
                {
                    zombies[e].target = new Vector2(1700, 1274);
                }
                else if (((zombies[e].bodypos.Y == 974 || zombies[e].bodypos.Y == (974 + 100)) && zombies[e].target.Y <= 674 ||  // ON TOP FLOOR
                    zombies[e].bodypos.Y <= 674 && zombies[e].target.Y > 674 ||
                    zombies[e].bodypos.Y == 1274 && zombies[e].target.Y <= 674))
                {
                    // Pick the closest one of the two positions
                    if (Vector2.Distance(new Vector2(150, 774), zombies[e].bodypos) < Vector2.Distance(new Vector2(2850, 774), zombies[e].bodypos))
                    {
                        zombies[e].target = new Vector2(150, 774);
                    }
                    else
                    {
                        zombies[e].target = new Vector2(2850, 774);
                    }
                }

                // Set zombie face rotation to follow target
                if (zombies[e].target.X > zombies[e].bodypos.X)
                {
                    zombies[e].reverse = SpriteEffects.None;
                }
                else
                {
                    zombies[e].reverse = SpriteEffects.FlipHorizontally;
                }
            }
        }

        // MAIN ZOMBIE AI HANDLING METHOD
        public void ZombieAI()
        {
            // First find which targets want the zombies
            for (int j = 0; j < zombie_spawns.Count(); j++)
            {
                if (zombie_spawns[j].skull_spin_timer > 0) // If one of them are currently spinning in the ground...
                {
                    zombie_spawns[j].skull_spin_timer++; // +1 since spin
                }
                // A spawner that reaches 100 ticks resets to 0 before Add_Zombie. If every zombie
                // slot is full, that spawn is lost, but zombies_left has already been decremented.
                if (zombie_spawns[j].skull_spin_timer >= 100) // It's finished its celebratory 100-loop spin...
                {
                    zombie_spawns[j].skull_spin_timer = 0; // Stop this
                    Add_Zombie(zombie_spawns[j].pos); // Spawn a zombie at it's position
                }
            }

            zombies_alive = 0; // Haven't found any zombies yet

            // First determine targets:
            {
                // Target 0 - this player
                targets[0] = bodypos; // Vanish here
                // A vanished local player is left as Zero so CalculateZombieTarget skips it.
                if (vanish > 0) // In vanish state
                {
                    targets[0] = Vector2.Zero; // This target is not included
                }

                // The other clients
                targets[1] = new Vector2(0, 0);
                targets[2] = new Vector2(0, 0);
                targets[3] = new Vector2(0, 0);

                int k = 0;
                for (int i = 0; i < otherPlayers.Count(); i++)
                {
                    if (otherPlayers[i] != null) // Another player has to actually exist for this to record his position
                    {
                        // Don't want to let zombies know when another player is in the vanish state
                        if (otherPlayers[i].vanish <= 0)
                        {
                            // k is incremented before the write, so other players fill slots 1-3.
                            // The break comes only after k passes 3, so a fourth visible player
                            // would write targets[4] before the loop stops. This needs the targets
                            // array to have at least five entries, or a fourth player will run
                            // past its end.
                            k++;
                            targets[k] = otherPlayers[i].bodypos;

                            if (k > 3)  // Stop once enough targets are recorded
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Then begin active recognition of zombies and targets...
            for (int i = 0; i < zombies.Count(); i++)
            {
                // But only if the zombie is active anyway...
                if (zombies[i].life > 0)
                {
                    // Zombie will now primarily be handled with a decision timer
                    // It will be in one of three states:
                    // 0-90, where it is walking left and right, no jumping
                    // 100-200, where the zombie jumps up a floor
                    // 200-300, where the zombie falls down a floor
                    // Update zombie position
                    zombies[i].oldpos = zombies[i].bodypos;

                    zombies_alive++;

                    zombies[i].decision_timer++;

                    // 45 is the time between intelligent target selection for the zombies - otherwise they just glitch out and just repeat their bad decisions
                    if (zombies[i].decision_timer == 45) // Means recheck for zombie target...
                    {
                        CalculateZombieTarget(i);
                    }

                    // This method does all he wall checks for the left and right of the zombies
                    ZombieWallCollisionLeftRight(i);
                    ZombieWallCollisionUpDown(i);

                    // In the middle of a decision, the zombie falls to the ground...
                    if (zombies[i].decision_timer < 100 && zombies[i].can_down)
                    {
                        if (zombies[i].bodypos.Y < zombies[i].target.Y)
                        {
                            zombies[i].decision_timer = 200; // Got left behind, so go down a floor
                        }
                        else
                        {
                            zombies[i].decision_timer = 100; // Zombie was determined to be upstairs... 
                        }
                    }

                    // First state: ON GROUND, CHECK FOR WALLS AND RUN TO THEM...
                    if (zombies[i].decision_timer < 90)
                    {
                        // Determine leg direction
                        int frame = zombies[i].decision_timer;
                        if (frame > 45)
                        {
                            frame -= 45;
                        }
                        zombies[i].legs = (frame - frame % 5) / 5;

                        if (zombies[i].decision_timer == 89)
                        {
                            CalculateZombieTarget(i);
                            zombies[i].decision_timer = 0;
                        }
                    }
                    else if (zombies[i].decision_timer < 200)
                    {
                        // Second state: JUMPING...
                        zombies[i].legs = 10; // Forward jump leg pose

                        if (zombies[i].can_up)
                        {
                            zombies[i].bodypos.Y -= zombies[i].yspeed; // Start going up
                        }
                        else
                        {
                            // Failsafe for jump failure
                            zombies[i].decision_timer = 200;
                        }

                        // A jump lasts at most 50 ticks (100 to 150). At yspeed 4 that is up to
                        // 200 units before it turns into a fall.
                        if (zombies[i].decision_timer == 150)
                        {
                            zombies[i].decision_timer = 200;
                        }
                    }
                    else if (zombies[i].decision_timer < 300)
                    {
                        // Third state: FALLING...
                        zombies[i].legs = 9; // Crouch pose

                        // The fall timer wraps from 299 back to 200, so a fall keeps going until
                        // ground is hit, however far it is.
                        if (zombies[i].decision_timer == 299)
                        {
                            zombies[i].decision_timer = 200;
                        }

                        if (zombies[i].can_down)
                        {
                            zombies[i].bodypos.Y += zombies[i].yspeed; // Start falling
                        }
                        else
                        {
                            // Landing returns to 89, which triggers a retarget and resets the walk
                            // on the next tick.
                            zombies[i].decision_timer = 89; // Back on ground
                        }
                    }
                }
            }

            ShouldISpawnZombies();
        }

        public void ShouldISpawnZombies()
        {
            // Check for adding new zombies... first count the zombies_alive and the ones warping in...
            int real_zombies_alive = zombies_alive;
            for (int i = 0; i < zombie_spawns.Count(); i++)
            {
                if (zombie_spawns[i].skull_spin_timer > 0)
                {
                    real_zombies_alive++; // On its way in!
                }
            }
            // If the number is under the zombie limit...
            if (zombies_left > 0 && real_zombies_alive < zombies.Count())
            {
                // Spawn a zombie after a short gap...
                spawn_gap--;
                if (spawn_gap <= 0)
                {
                    // One spawn attempt every 10 ticks. A failed attempt on a busy spawner still
                    // waits the full gap, and zombies_left only drops on success.
                    spawn_gap = 10;
                    if (Spawn_Zombie())
                    {
                        zombies_left--; // If successfully spawned...
                    }
                }
            }
            else if (zombies_left <= 0 && zombies_alive == 0)
            {
                bool isSpinning = false;

                // Before allowing you to go to the next level, test if any spawners are going
                for (int i = 0; i < zombie_spawns.Count(); i++)
                {
                    if (zombie_spawns[i].skull_spin_timer > 0)
                    {
                        isSpinning = true;
                        break;
                    }
                }

                if (!isSpinning)
                {
                    // Move to the next level
                    current_level++;
                    NewZombieLevel();
                }
            }
        }

        // -- RESET GAME METHOD --

        // Method for complete character reset
        public void reset_game()
        {
            for (int loop = 0; loop < special_unlocks.Count(); loop++)
            {
                special_unlocks[loop] = false;
            }

            for (int loop = 0; loop < perk_unlocks.Count(); loop++)
            {
                perk_unlocks[loop] = false;
            }

            for (int loop = 0; loop < costumes.Count(); loop++)
            {
                costumes[loop] = false;
            }

            // pickhead starts one past the last costume index.
            pickhead = costumes.Count();
            myhead = 0;
            money = 0;
            unlock_select_perk1 = -1;
            unlock_select_perk2 = -1;
            unlock_select_special1 = -1;
            unlock_select_special2 = -1;
            special1 = -1;
            special2 = -1;
            perk1 = -1;
            perk2 = -1;
            unlocks = 4;
            level = 0;
            xp = 0;
        }

        // -- OTHER METHODS --
        public void get_gun_ammo_max(int which)
        {
            // Which is which gun you've equipped
            switch (which)
            {
                case 0:
                    ammo_max = 6;
                    if (perkCheck(1))
                    {
                        ammo_max = 9;
                    }
                    mygun.name = "Enforcer";
                    mygun.image = 0;
                    reload_time = 30;
                    mygun.damage = 20;
                    break;
                case 1:
                    mygun.name = "Scout";
                    mygun.image = 6;
                    ammo_max = 20;
                    if (perkCheck(1))
                    {
                        ammo_max = 30;
                    }
                    reload_time = 8;
                    mygun.damage = 20;
                    break;
                case 2:
                    mygun.name = "Assassin";
                    mygun.image = 12;
                    ammo_max = 1;
                    if (perkCheck(1))
                    {
                        ammo_max = 2;
                    }
                    reload_time = 16;
                    mygun.damage = 50;
                    break;
                // There is no case 3. For 3 or any other value, the gun fields stay as they were,
                // and ammo is refilled to the previous ammo_max.
                case 4:
                    mygun.name = "Laser";
                    mygun.image = 22;
                    ammo_max = 999;
                    reload_time = 6;
                    mygun.damage = 20;
                    break;
                default:
                    break;
            }
            // Equipping always refills the magazine, with the extended-magazine perk already
            // counted.
            ammo = ammo_max;
        }

        public void get_gun_attributes_to_reload(int which)
        {
            switch (which)
            {
                case 0:
                    // - animation for the gun -
                    int shots_to_fire = ammo_max - ammo;
                    ammo_reload_frames = new int[(shots_to_fire * 4) + 5];
                    for (int i = 0; i < shots_to_fire; i++)
                    {
                        int n = i * 4;
                        // calc ammo frames
                        ammo_reload_frames[n + 0] = 3;
                        ammo_reload_frames[n + 1] = 1;
                        ammo_reload_frames[n + 2] = 2;
                        ammo_reload_frames[n + 3] = 4; // puff
                    }
                    ammo_reload_frames[(shots_to_fire * 4) + 0] = 0;
                    ammo_reload_frames[(shots_to_fire * 4) + 1] = 5;
                    ammo_reload_frames[(shots_to_fire * 4) + 2] = 5;
                    ammo_reload_frames[(shots_to_fire * 4) + 3] = 5;
                    ammo_reload_frames[(shots_to_fire * 4) + 4] = 0;
                    break;
                case 1:
                    ammo_reload_frames = new int[12];
                    ammo_reload_frames[0] = 7;
                    ammo_reload_frames[1] = 8;
                    ammo_reload_frames[2] = 9;
                    ammo_reload_frames[3] = 9;
                    ammo_reload_frames[4] = 9;
                    ammo_reload_frames[5] = 9;
                    ammo_reload_frames[6] = 10;
                    ammo_reload_frames[7] = 10;
                    ammo_reload_frames[8] = 11;
                    ammo_reload_frames[9] = 11;
                    ammo_reload_frames[10] = 11;
                    ammo_reload_frames[11] = 11;
                    break;
                case 2:
                    ammo_reload_frames = new int[10];
                    ammo_reload_frames[0] = 13;
                    ammo_reload_frames[1] = 14;
                    ammo_reload_frames[2] = 15;
                    ammo_reload_frames[3] = 15;
                    ammo_reload_frames[4] = 16;
                    ammo_reload_frames[5] = 16;
                    ammo_reload_frames[6] = 15;
                    ammo_reload_frames[7] = 15;
                    ammo_reload_frames[8] = 14;
                    ammo_reload_frames[9] = 13;
                    break;
                default:
                    break;
            }
            ammo_reload_index = 0;
            ammo_reload_speed = 5;
            ammo_reload = true;
            ammo_reload_counter = 0;
            // The reload perk cuts the frame delay from 5 to 2 updates.
            if (perkCheck(8))
            {
                ammo_reload_speed = 2;
            }
        }

        public Vector2 Move(Vector2 mypos, float myrot, float moveDistance)
        {
            Vector2 delta = new Vector2();
            // Angle is in radians, measured from +X. Screen Y grows downward, so positive angles
            // turn clockwise on screen.
            delta.X = moveDistance * (float)(Math.Cos(myrot));
            delta.Y = moveDistance * (float)(Math.Sin(myrot));

            mypos.X += delta.X;
            mypos.Y += delta.Y;

            return mypos;
        }

        // Plays a sound at a specific position if close to you
        public void play_sound_nearby(int mysound, Vector2 nearby)
        {
            // Only events within 1200 units of this player's own body are heard.
            if (Vector2.Distance(bodypos, nearby) <= 1200) // Let's say you're close to someone
            {
                // Each sound index has its own cooldown, so a burst of the same sound plays once
                // per 5 updates, even from different sources.
                if (sound_timer[mysound] == 0)
                {
                    sounds[mysound].Play(); // Hear the sound
                    sound_timer[mysound] = 5; // Block repeats for 5 updates
                }
            }
        }

        public void update_sound_timer()
        {
            // Goes through the sounds and removes 1 from each sound priority
            for (int i = 0; i < sound_timer.Count(); i++)
            {
                if (sound_timer[i] > 0)
                {
                    sound_timer[i]--;
                }
            }
        }
    }
}
