/*
 * Draws one frame by picking a single screen from state flags tested in a fixed order: the press-A
 * prompt, loading and saving notices, the trial screen, match joining and listing, the session
 * browser, the planet and loadout pickers, the main menu, the network lobby, and last the live
 * match view. Each branch clears the device, opens the shared spriteBatch once and queues its
 * sprites, and the single End at the bottom closes every path. The match view eases a camera
 * toward a look-ahead point, then draws terrain, remote players, the local player, zombies,
 * projectiles, effects and the HUD. Draw also writes state: handshake counters, timers,
 * interpolated positions and some debris flags.
 */
using System;
using System.Collections.Generic;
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
        /// The framework calls this once per frame. Branches are tested top-down and the first
        /// match wins, so a lower screen never shows while an earlier flag holds; for example,
        /// is_saving at 0 or 1 hides the menu even when menu is true. Every branch below calls
        /// spriteBatch.Begin exactly once, which is what lets the single End near the bottom pair
        /// with it whichever screen was chosen.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // Until thePlayer is true nothing else is drawn. The prompt is the same string queued
            // three times at offsets +4, +2 and 0 in red, yellow and orange, each centred by
            // subtracting half its measured width from x = 400, so the orange copy sits on a
            // two-step shadow. The same layering is reused by the loading, saving and
            // session-ended texts.
            if (!thePlayer)
            {
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin();
                spriteBatch.DrawString(title, "Press A...", new Vector2(400.0f - title.MeasureString("Press A...").X / 2.0f + 4.0f,
                    200.0f + 4.0f), Color.Red);
                spriteBatch.DrawString(title, "Press A...", new Vector2(400.0f - title.MeasureString("Press A...").X / 2.0f + 2.0f,
                    200.0f + 2.0f), Color.Yellow);
                spriteBatch.DrawString(title, "Press A...", new Vector2(400.0f - title.MeasureString("Press A...").X / 2.0f,
                    200.0f), Color.Orange);
            }
            else if (loading < 3)
            {
                // Reached once thePlayer is set while loading is 0, 1 or 2; all three values show
                // the same loading text.
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin();
                spriteBatch.DrawString(title, "Loading...", new Vector2(400.0f - title.MeasureString("Loading...").X / 2.0f + 4.0f,
                    200.0f + 4.0f), Color.Red);
                spriteBatch.DrawString(title, "Loading...", new Vector2(400.0f - title.MeasureString("Loading...").X / 2.0f + 2.0f,
                    200.0f + 2.0f), Color.Yellow);
                spriteBatch.DrawString(title, "Loading...", new Vector2(400.0f - title.MeasureString("Loading...").X / 2.0f,
                    200.0f), Color.Orange);
                // Draw itself moves loading from 1 to 2, so a value of 2 means the loading text
                // has been queued at least once since loading became 1. This method leaves 0 and 2
                // unchanged and never sets 3, which is the value that moves past this screen.
                if (loading == 1)
                {
                    loading = 2;
                }
            }
            else if (is_saving < 2)
            {
                // Shown once loading has reached 3 while is_saving is 0 or 1, with the same
                // centred three-layer text as the loading screen.
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin();
                spriteBatch.DrawString(title, "Saving...", new Vector2(400.0f - title.MeasureString("Saving...").X / 2.0f + 4.0f,
                    200.0f + 4.0f), Color.Red);
                spriteBatch.DrawString(title, "Saving...", new Vector2(400.0f - title.MeasureString("Saving...").X / 2.0f + 2.0f,
                    200.0f + 2.0f), Color.Yellow);
                spriteBatch.DrawString(title, "Saving...", new Vector2(400.0f - title.MeasureString("Saving...").X / 2.0f,
                    200.0f), Color.Orange);
                // The first frame that draws the saving text moves is_saving from 0 to 1. This
                // method never raises it to 2, the value at which the screens below become
                // reachable.
                if (is_saving == 0)
                {
                    is_saving = 1;
                }
            }
            else if (is_trial)
            {
                // The trial screen clears to white and opens the batch before drawTrial, so
                // whatever drawTrial queues lands in this frame's batch and is flushed by the End
                // at the bottom.
                GraphicsDevice.Clear(Color.White);
                spriteBatch.Begin();
                drawTrial();
            }
            else
            {
                // Every remaining screen starts from a black clear; some inner branches clear
                // again, which repeats the same fill and has no other effect.
                GraphicsDevice.Clear(Color.Black);
                // While joining_match is 0 or 1 the join screen is shown. The message is queued
                // only when the counter is 0, and the counter becomes 1 in that same frame, so the
                // text is visible for one frame and later frames at 1 show plain black until
                // joining_match reaches 2.
                if (joining_match < 2)
                {
                    spriteBatch.Begin();
                    if (joining_match == 0)
                    {
                        spriteBatch.DrawString(title, "Attempting to Join", new Vector2(400.0f - title.MeasureString("Attempting to Join").X / 2.0f,
                            200.0f), Color.Green);
                        joining_match = 1;
                    }
                }
                else if (finding_matches < 2)
                {
                    // finding_matches follows the same pattern as joining_match: the listing text
                    // is queued only at 0 and the counter is set to 1 in that frame, so the
                    // message shows for one frame and the screen stays black at 1.
                    GraphicsDevice.Clear(Color.Black);
                    spriteBatch.Begin();
                    if (finding_matches == 0)
                    {
                        // After a failed join both lines are shown, the failure at y 200 and the
                        // listing notice pushed down to y 300; otherwise only the listing notice
                        // is drawn at y 200.
                        if (fail_find)
                        {
                            spriteBatch.DrawString(title, "Failed to Join", new Vector2(400.0f - title.MeasureString("Failed to Join").X / 2.0f,
                                200.0f), Color.Green);
                            spriteBatch.DrawString(title, "Listing Matches", new Vector2(400.0f - title.MeasureString("Listing Matches").X / 2.0f,
                                300.0f), Color.Green);
                        }
                        else
                        {
                            spriteBatch.DrawString(title, "Listing Matches", new Vector2(400.0f - title.MeasureString("Listing Matches").X / 2.0f,
                                200.0f), Color.Green);

                        }
                        finding_matches = 1;
                    }
                }
                else
                {
                    // The session browser is chosen by comparing game_type with this exact string
                    // literal, so whatever sets game_type must use the same spelling and case.
                    if (game_type == "find match")
                    {
                        GraphicsDevice.Clear(Color.Black);
                        spriteBatch.Begin();
                        // With an empty availableSessions list the else branch shows the retry and
                        // back prompts and never indexes the list, so selectedSessionIndex is only
                        // read when at least one session exists.
                        if (availableSessions.Count > 0)
                        {
                            // SessionProperties[0] holds a level number read with the same ranges
                            // the lobby uses for current_level: below -3 picks planet frame 1, -3
                            // to -1 picks frame 0, and 0 or above picks frame 2. For example, a
                            // value of -5 gives picker 1 and a value of -2 gives picker 0.
                            int picker = 0;
                            if ((int)availableSessions[selectedSessionIndex].SessionProperties[0] < -3)
                            {
                                picker = 1;
                            }
                            else if ((int)availableSessions[selectedSessionIndex].SessionProperties[0] < 0)
                            {
                                picker = 0;
                            }
                            else
                            {
                                picker = 2;
                            }
                            // The planet frame spins by planet_rot around origin (100, 100) inside
                            // a 200 px square placed at (400, 200), tinted gray; a
                            // half-transparent black panel 400 px wide from x 200 is then laid
                            // over it so the session details stay readable.
                            spriteBatch.Draw(planets, new Rectangle(400, 200, 200, 200), planets_rectangles[picker],
                                Color.Gray, planet_rot, new Vector2(100.0f, 100.0f), SpriteEffects.None, 1.0f);
                            spriteBatch.Draw(black, new Rectangle(200, 0, 400, 400), Color.White * 0.5f);
                            if (selectedSessionIndex > 0)
                            {
                                // arrow_bounce modulo 10 nudges the arrows outward and
                                // back so they bounce. The left arrow shows only when there is an
                                // earlier session and the right only when there is a later one.
                                spriteBatch.Draw(buttons, new Rectangle(200 - arrow_bounce % 10, 150, 100, 100), new Rectangle(79, 96, 54, 102), Color.White);
                            }
                            if (selectedSessionIndex < availableSessions.Count - 1)
                            {
                                spriteBatch.Draw(buttons, new Rectangle(550 + arrow_bounce % 10, 150, 100, 100), new Rectangle(0, 96, 54, 102), Color.White);
                            }
                            // The host line is an outline effect: two black copies at -2 and +2
                            // pixels, then the YellowGreen copy on top. Each call builds and
                            // measures the same "Host: " string from the selected session, so the
                            // three copies stay aligned.
                            spriteBatch.DrawString(text2, "Host: " + availableSessions[selectedSessionIndex].HostGamertag, new Vector2(400.0f - text2.MeasureString("Host: " + availableSessions[selectedSessionIndex].HostGamertag).X / 2.0f - 2.0f,
                                180.0f - 2.0f), Color.Black);
                            spriteBatch.DrawString(text2, "Host: " + availableSessions[selectedSessionIndex].HostGamertag, new Vector2(400.0f - text2.MeasureString("Host: " + availableSessions[selectedSessionIndex].HostGamertag).X / 2.0f + 2.0f,
                                180.0f + 2.0f), Color.Black);
                            spriteBatch.DrawString(text2, "Host: " + availableSessions[selectedSessionIndex].HostGamertag, new Vector2(400.0f - text2.MeasureString("Host: " + availableSessions[selectedSessionIndex].HostGamertag).X / 2.0f,
                                180.0f), Color.YellowGreen);
                            // Sessions with at least one open public slot show occupancy; a
                            // session with none shows the red FULL line at y 350 instead of the
                            // count at y 270.
                            if (availableSessions[selectedSessionIndex].OpenPublicGamerSlots > 0)
                            {
                                // A property value of 1 reports occupancy against 4 slots, any
                                // other value against 16. Occupancy is the capacity minus
                                // OpenPublicGamerSlots, so 12 open slots read "Slots: 4 / 16" and
                                // 3 open slots in the four-slot case read "Slots: 1 / 4".
                                if (availableSessions[selectedSessionIndex].SessionProperties[0] != 1 || availableSessions[selectedSessionIndex].SessionProperties[0] == null)
                                {
                                    spriteBatch.DrawString(text2, "Slots: " + (16 - availableSessions[selectedSessionIndex].OpenPublicGamerSlots) + " / 16", new Vector2(400.0f - text2.MeasureString("Slots: " + (16 - availableSessions[selectedSessionIndex].OpenPublicGamerSlots) + " / 16").X / 2.0f - 2.0f,
                                        270.0f - 2.0f), Color.Black);
                                    spriteBatch.DrawString(text2, "Slots: " + (16 - availableSessions[selectedSessionIndex].OpenPublicGamerSlots) + " / 16", new Vector2(400.0f - text2.MeasureString("Slots: " + (16 - availableSessions[selectedSessionIndex].OpenPublicGamerSlots) + " / 16").X / 2.0f + 2.0f,
                                        270.0f + 2.0f), Color.Black);
                                    spriteBatch.DrawString(text2, "Slots: " + (16 - availableSessions[selectedSessionIndex].OpenPublicGamerSlots) + " / 16", new Vector2(400.0f - text2.MeasureString("Slots: " + (16 - availableSessions[selectedSessionIndex].OpenPublicGamerSlots) + " / 16").X / 2.0f,
                                        270.0f), Color.YellowGreen);
                                }
                                else
                                {
                                    spriteBatch.DrawString(text2, "Slots: " + (4 - availableSessions[selectedSessionIndex].OpenPublicGamerSlots) + " / 4", new Vector2(400.0f - text2.MeasureString("Slots: " + (4 - availableSessions[selectedSessionIndex].OpenPublicGamerSlots) + " / 4").X / 2.0f - 2.0f,
                                        270.0f - 2.0f), Color.Black);
                                    spriteBatch.DrawString(text2, "Slots: " + (4 - availableSessions[selectedSessionIndex].OpenPublicGamerSlots) + " / 4", new Vector2(400.0f - text2.MeasureString("Slots: " + (4 - availableSessions[selectedSessionIndex].OpenPublicGamerSlots) + " / 4").X / 2.0f + 2.0f,
                                        270.0f + 2.0f), Color.Black);
                                    spriteBatch.DrawString(text2, "Slots: " + (4 - availableSessions[selectedSessionIndex].OpenPublicGamerSlots) + " / 4", new Vector2(400.0f - text2.MeasureString("Slots: " + (4 - availableSessions[selectedSessionIndex].OpenPublicGamerSlots) + " / 4").X / 2.0f,
                                        270.0f), Color.YellowGreen);

                                }
                            }
                            else
                            {
                                spriteBatch.DrawString(text2, "Slots: (FULL)", new Vector2(400.0f - text2.MeasureString("Slots: (FULL)").X / 2.0f - 2.0f,
                                    350.0f - 2.0f), Color.Black);
                                spriteBatch.DrawString(text2, "Slots: (FULL)", new Vector2(400.0f - text2.MeasureString("Slots: (FULL)").X / 2.0f + 2.0f,
                                    350.0f + 2.0f), Color.Black);
                                spriteBatch.DrawString(text2, "Slots: (FULL)", new Vector2(400.0f - text2.MeasureString("Slots: (FULL)").X / 2.0f,
                                    350.0f), Color.Red);
                            }
                            // The control hint is queued for every non-empty list, after the
                            // session details, at y 50.
                            spriteBatch.DrawString(title, "A to Join, B to Go Back", new Vector2(400.0f - title.MeasureString("A to Join, B to Go Back").X / 2.0f,
                                50.0f), Color.Green);
                        }
                        else
                        {
                            // Empty-list screen: the red heading and two orange prompts are
                            // stacked 50 px apart from y 200.
                            spriteBatch.DrawString(title, "No Matches Found", new Vector2(400.0f - title.MeasureString("No Matches Found").X / 2.0f,
                                   200.0f), Color.Red);
                            spriteBatch.DrawString(title, "X - Try Again", new Vector2(400.0f - title.MeasureString("X - Try Again").X / 2.0f,
                                250.0f), Color.Orange);
                            spriteBatch.DrawString(title, "B - Back to Menu", new Vector2(400.0f - title.MeasureString("B - Back to Menu").X / 2.0f,
                                300.0f), Color.Orange);
                        }
                    }
                    else if (planet_pick)
                    {
                        // planet_select indexes both planets_rectangles and planet_name, so the
                        // two collections need the same length and order; the right arrow below
                        // stops at the last index of planets_rectangles.
                        GraphicsDevice.Clear(Color.Black);
                        spriteBatch.Begin();
                        spriteBatch.Draw(planets, new Rectangle(400, 200, 200, 200), planets_rectangles[planet_select],
                            Color.White, planet_rot, new Vector2(100.0f, 100.0f), SpriteEffects.None, 1.0f);
                        // After game_start the planet name blinks: menu_transition % 8 above 4
                        // draws red, otherwise white. For example, 13 % 8 = 5 gives red and 12 % 8
                        // = 4 gives white, so red shows for three of every eight steps.
                        if (game_start && (menu_transition % 8.0f) > 4.0f)
                        {
                            spriteBatch.DrawString(title, planet_name[planet_select], new Vector2(400.0f - title.MeasureString(planet_name[planet_select]).X / 2.0f,
                                320.0f), Color.Red);
                        }
                        else if (game_start)
                        {
                            spriteBatch.DrawString(title, planet_name[planet_select], new Vector2(400.0f - title.MeasureString(planet_name[planet_select]).X / 2.0f,
                                320.0f), Color.White);
                        }
                        // Before the start the name is green only when a gamer is signed in
                        // outside trial mode, or when the selected planet's name is exactly
                        // "Zombies"; every other case replaces the name with a red "Online Only".
                        if (!game_start)
                        {
                            if (((!Guide.IsTrialMode && myGamer != null) || planet_name[planet_select] == "Zombies"))
                            {
                                spriteBatch.DrawString(title, planet_name[planet_select], new Vector2(400.0f - title.MeasureString(planet_name[planet_select]).X / 2.0f,
                                    320.0f), Color.Green);
                            }
                            else
                            {
                                spriteBatch.DrawString(title, "Online Only", new Vector2(400.0f - title.MeasureString("Online Only").X / 2.0f,
                                    320.0f), Color.Red);

                            }
                        }
                        // Both arrows disappear once game_start is set, and each hides at its end
                        // of the range: the left one at planet_select 0, the right one at the last
                        // planet.
                        if (!game_start && planet_select > 0)
                        {
                            spriteBatch.Draw(buttons, new Rectangle(200 - arrow_bounce % 10, 150, 100, 100), new Rectangle(79, 96, 54, 102), Color.White);

                        }
                        if (!game_start && planet_select < planets_rectangles.Count() - 1)
                        {
                            spriteBatch.Draw(buttons, new Rectangle(550 + arrow_bounce % 10, 150, 100, 100), new Rectangle(0, 96, 54, 102), Color.White);

                        }
                        // menu_transition doubles as a fade: the black overlay's alpha is
                        // menu_transition × 0.01, so 50 gives a half-dark screen and 100 or more
                        // covers it fully.
                        if (menu_transition > 0)
                        {
                            spriteBatch.Draw(black, new Rectangle(0, 0, 800, 500), Color.White * (menu_transition * 0.01f));
                        }
                    }
                    else if (spinRandomHead)
                    {
                        // The random-head spinner shows the costume head for pickhead over a faint
                        // pink square; costume heads are looked up at pickhead + 9 in
                        // get_heads_rectangle, the same offset the costume picker uses.
                        GraphicsDevice.Clear(Color.Snow);
                        spriteBatch.Begin();
                        spriteBatch.Draw(yellow, new Rectangle(350, 100, 100, 100), Color.Pink * 0.33f);
                        spriteBatch.Draw(heads, new Rectangle(375, 75, get_heads_rectangle(pickhead + 9).Width, get_heads_rectangle(pickhead + 9).Height), get_heads_rectangle(pickhead + 9), Color.White);
                    }
                    else if (character_select)
                    {
                        // Each loadout sub-screen shares this header: unlock and money counts in
                        // layered text at the right, then a screen chosen by the currentscreen
                        // string.
                        GraphicsDevice.Clear(Color.Snow);
                        spriteBatch.Begin();
                        drawLayeredText(text2, unlocks + " Unlocks", new Vector2(600, 100), Color.Gold, 1.0f);
                        drawLayeredText(text2, money + " Money", new Vector2(600, 130), Color.GreenYellow, 1.0f);
                        // The "pick" screen is the loadout overview; every other currentscreen
                        // value gets the fixed arrows and the Use/Unlock/Buy prompt in the else
                        // branch instead.
                        if (currentscreen == "pick")
                        {
                            spriteBatch.DrawString(text2, "Selected Loadout", new Vector2(400.0f - text2.MeasureString("Selected Loadout").X / 2.0f - 2.0f,
                                150.0f - 2.0f), Color.Gray);
                            spriteBatch.DrawString(text2, "Selected Loadout", new Vector2(400.0f - text2.MeasureString("Selected Loadout").X / 2.0f + 2.0f,
                                150.0f + 2.0f), Color.Black);
                            spriteBatch.DrawString(text2, "Selected Loadout", new Vector2(400.0f - text2.MeasureString("Selected Loadout").X / 2.0f,
                                150.0f), Color.Orange);

                            // bodypos is a shared field, so placing the preview figure here
                            // overwrites whatever position it held; the pickgun screen below
                            // writes its own value in the same way.
                            bodypos = new Vector2(150.0f, 250.0f);
                            // The preview figure is drawn legs, body, head, gun; with the default
                            // deferred batch later sprites land on top, so the gun overlaps the
                            // head and body. Legs and body flip with reverse while head and gun
                            // flip with gun_reverse, so the upper half can face a different way.
                            spriteBatch.Draw(legs, new Rectangle((int)bodypos.X, (int)(bodypos.Y + legpos.Y + LEG_Y), legs_rectangles[mylegs].Width, legs_rectangles[mylegs].Height), legs_rectangles[mylegs], Color.White * myblink, 0.0f,
                                   new Vector2(legs_rectangles[mylegs].Width / 2, legs_rectangles[mylegs].Height / 2), reverse, 1.0f);
                            spriteBatch.Draw(bodies, new Rectangle((int)(bodypos.X + BODY_X), (int)(bodypos.Y + BODY_Y), get_bodies_rectangle(mybody).Width, get_bodies_rectangle(mybody).Height), get_bodies_rectangle(mybody), Color.White * myblink, 0.0f,
                                   new Vector2(get_bodies_rectangle(mybody).Width / 2, get_bodies_rectangle(mybody).Height / 2), reverse, 1.0f);
                            spriteBatch.Draw(heads, new Rectangle((int)(headpos.X + bodypos.X + head_tilt.X), (int)(headpos.Y + bodypos.Y + HEAD_Y + head_tilt.Y), get_heads_rectangle(myhead).Width, get_heads_rectangle(myhead).Height),
                                   get_heads_rectangle(myhead), Color.White * myblink, 0.0f,
                                   new Vector2(get_heads_rectangle(myhead).Width / 2, get_heads_rectangle(myhead).Height / 2), gun_reverse, 1.0f);
                            spriteBatch.Draw(guns, new Rectangle((int)(gunpos.X + bodypos.X), (int)(gunpos.Y + bodypos.Y + GUN_Y), get_guns_rectangle(mygun.image).Width, get_guns_rectangle(mygun.image).Height),
                                   get_guns_rectangle(mygun.image), Color.White * myblink, 0.0f,
                                   new Vector2(get_guns_rectangle(mygun.image).Width / 2, get_guns_rectangle(mygun.image).Height / 2), gun_reverse, 1.0f);
                            // An empty slot holds -1 and shows a pink 40 px square centred on the
                            // slot's position, for example 230 to 270 around x 250 for the first
                            // perk.
                            if (perk1 != -1)
                            {
                                draw_perk(perk1, new Vector2(250.0f, 250.0f), false);
                            }
                            else
                            {
                                spriteBatch.Draw(yellow, new Rectangle(230, 230, 40, 40), Color.Pink);
                            }
                            if (perk2 != -1)
                            {
                                draw_perk(perk2, new Vector2(350.0f, 250.0f), false);

                            }
                            else
                            {
                                spriteBatch.Draw(yellow, new Rectangle(330, 230, 40, 40), Color.Pink);

                            }
                            if (special1 != -1)
                            {
                                draw_special(special1, new Vector2(450.0f, 250.0f), Color.White, false);

                            }
                            else
                            {
                                spriteBatch.Draw(yellow, new Rectangle(430, 230, 40, 40), Color.Pink);

                            }
                            if (special2 != -1)
                            {
                                draw_special(special2, new Vector2(550.0f, 250.0f), Color.White, false);

                            }
                            else
                            {
                                spriteBatch.Draw(yellow, new Rectangle(530, 230, 40, 40), Color.Pink);

                            }
                            // The current head is shown again at (625, 225) as the sixth column's
                            // item, unscaled at its source-rectangle size.
                            spriteBatch.Draw(heads, new Rectangle(625, 225, get_heads_rectangle(myhead).Width, get_heads_rectangle(myhead).Height), get_heads_rectangle(myhead), Color.White);
                            // unlock_select_row picks one of six 100 px columns from x 100: row 0
                            // covers 100–200 and row 5 covers 600–700. The columns line up with
                            // the figure at 150, the two perks at 250 and 350, the two specials at
                            // 450 and 550 and the head at 625.
                            spriteBatch.Draw(yellow, new Rectangle(100 + unlock_select_row * 100, 200, 100, 100), Color.Red * 0.25f);
                            if (unlock_select_row > 0)
                            {
                                // The side arrows sit just outside the highlighted column: the
                                // left one 35 px wide ends at the column's left edge, the right
                                // one starts at its right edge, and both bounce by arrow_bounce %
                                // 20, twice the range used on other screens.
                                spriteBatch.Draw(buttons, new Rectangle(100 + unlock_select_row * 100 - 35 - arrow_bounce % 20, 225, 35, 100), new Rectangle(79, 96, 54, 102), Color.White);

                            }
                            if (unlock_select_row < 5)
                            {
                                spriteBatch.Draw(buttons, new Rectangle(200 + unlock_select_row * 100 + arrow_bounce % 20, 225, 35, 100), new Rectangle(0, 96, 54, 102), Color.White);

                            }
                            drawLayeredText(text2, "Press A to Modify", new Vector2(400, 330),
                                    Color.Red, 1.0f);
                            drawLayeredText(text2, "Press B to Save", new Vector2(400, 360),
                                    Color.Red, 1.0f);
                        }
                        else
                        {
                            // Sub-screens use fixed arrows either side of the central item box at
                            // x 350–450 instead of following a column.
                            spriteBatch.Draw(buttons, new Rectangle(300 - arrow_bounce % 20, 100, 35, 100), new Rectangle(79, 96, 54, 102), Color.White);
                            spriteBatch.Draw(buttons, new Rectangle(475 + arrow_bounce % 20, 100, 35, 100), new Rectangle(0, 96, 54, 102), Color.White);
                            drawLayeredText(text2, "Press A to Use/Unlock/Buy", new Vector2(400, 330),
                                    Color.Red, 1.0f);
                            drawLayeredText(text2, "Press B to Go Back", new Vector2(400, 360),
                                    Color.Red, 1.0f);
                        }
                        if (currentscreen == "pickcostume")
                        {
                            // A pickhead equal to or past costumes.Count() shows head 0 instead,
                            // and that branch draws no lock overlay, so that choice is never shown
                            // as locked.
                            if (pickhead < costumes.Count())
                            {
                                spriteBatch.Draw(heads, new Rectangle(375, 75, get_heads_rectangle(pickhead + 9).Width, get_heads_rectangle(pickhead + 9).Height), get_heads_rectangle(pickhead + 9), Color.White);
                                // A costume that is not owned gets a 33 percent black square over
                                // the head, the padlock image above and the red purchase text; the
                                // button icon appears only while money is above zero.
                                if (!costumes[pickhead])
                                {
                                    spriteBatch.Draw(black, new Rectangle(350, 100, 100, 100), Color.White * 0.33f);
                                    spriteBatch.Draw(locked, new Vector2(350, 50), Color.White * 0.8f);
                                    spriteBatch.DrawString(text, "BUY WITH MONEY", new Vector2(400.0f - text.MeasureString("BUY WITH MONEY").X / 2.0f,
                                        260.0f), Color.Red);
                                    if (money > 0)
                                    {
                                        spriteBatch.Draw(buttons, new Rectangle(380, 190, 40, 40), new Rectangle(127, 0, 93, 93), Color.White);
                                    }

                                }
                            }
                            else
                            {
                                spriteBatch.Draw(heads, new Rectangle(375, 75, get_heads_rectangle(0).Width, get_heads_rectangle(0).Height), get_heads_rectangle(0), Color.White);

                            }

                        }
                        // The gun screen redraws the full figure at (400, 100) and forces mylegs
                        // to 0, which also changes the shared mylegs field that later frames and
                        // screens read.
                        if (currentscreen == "pickgun")
                        {
                            spriteBatch.DrawString(text2, "Gun", new Vector2(200.0f - text2.MeasureString("Gun").X / 2.0f,
                                 50.0f), Color.Green);
                            spriteBatch.DrawString(text2, mygun.name, new Vector2(200.0f - text2.MeasureString(mygun.name).X / 2.0f,
                                100.0f), Color.Green);

                            spriteBatch.Draw(yellow, new Rectangle(350, 100, 100, 100), Color.White);

                            bodypos = new Vector2(400.0f, 100.0f);
                            mylegs = 0;
                            spriteBatch.Draw(legs, new Rectangle((int)bodypos.X, (int)(bodypos.Y + legpos.Y + LEG_Y), legs_rectangles[mylegs].Width, legs_rectangles[mylegs].Height), legs_rectangles[mylegs], Color.White * myblink, 0.0f,
                                    new Vector2(legs_rectangles[mylegs].Width / 2, legs_rectangles[mylegs].Height / 2), reverse, 1.0f);
                            spriteBatch.Draw(bodies, new Rectangle((int)(bodypos.X + BODY_X), (int)(bodypos.Y + BODY_Y), get_bodies_rectangle(mybody).Width, get_bodies_rectangle(mybody).Height), get_bodies_rectangle(mybody), Color.White * myblink, 0.0f,
                                   new Vector2(get_bodies_rectangle(mybody).Width / 2, get_bodies_rectangle(mybody).Height / 2), reverse, 1.0f);
                            spriteBatch.Draw(heads, new Rectangle((int)(headpos.X + bodypos.X + head_tilt.X), (int)(headpos.Y + bodypos.Y + HEAD_Y + head_tilt.Y), get_heads_rectangle(myhead).Width, get_heads_rectangle(myhead).Height),
                                   get_heads_rectangle(myhead), Color.White * myblink, 0.0f,
                                   new Vector2(get_heads_rectangle(myhead).Width / 2, get_heads_rectangle(myhead).Height / 2), gun_reverse, 1.0f);
                            spriteBatch.Draw(guns, new Rectangle((int)(gunpos.X + bodypos.X), (int)(gunpos.Y + bodypos.Y + GUN_Y), get_guns_rectangle(mygun.image).Width, get_guns_rectangle(mygun.image).Height),
                                   get_guns_rectangle(mygun.image), Color.White * myblink, 0.0f,
                                   new Vector2(get_guns_rectangle(mygun.image).Width / 2, get_guns_rectangle(mygun.image).Height / 2), gun_reverse, 1.0f);
                        }
                        else if (currentscreen == "pickperk1")
                        {
                            // unlock_select_perk1 indexes perks and perk_unlocks in parallel, so
                            // both collections need matching order and length.
                            spriteBatch.DrawString(text2, "Perk 1", new Vector2(200.0f - text2.MeasureString("Perk 1").X / 2.0f,
                                 50.0f), Color.Green);
                            spriteBatch.DrawString(text2, perks[unlock_select_perk1].name, new Vector2(200.0f - text2.MeasureString(perks[unlock_select_perk1].name).X / 2.0f,
                                100.0f), Color.Green);
                            spriteBatch.DrawString(text, perks[unlock_select_perk1].desc, new Vector2(400.0f - text.MeasureString(perks[unlock_select_perk1].desc).X / 2.0f,
                                150.0f), Color.Green);
                            // The LOCKED label is shown for any perk not in perk_unlocks; the
                            // button icon beside it appears only while at least one unlock is
                            // available.
                            if (!perk_unlocks[unlock_select_perk1])
                            {
                                spriteBatch.DrawString(text, "LOCKED", new Vector2(400.0f - text.MeasureString("LOCKED").X / 2.0f,
                                    260.0f), Color.Red);
                                if (unlocks > 0)
                                {
                                    spriteBatch.Draw(buttons, new Rectangle(380, 190, 40, 40), new Rectangle(127, 0, 93, 93), Color.White);
                                }
                            }
                            // The box colour shows the perk's state. Green means the highlighted
                            // perk is already equipped in either slot, blue means unlocked but
                            // unequipped. When locked, the icon is drawn first and then covered by
                            // the dark square and padlock, so that overlay order has to stay as it
                            // is.
                            if (unlock_select_perk1 == perk1 || unlock_select_perk1 == perk2)
                            {
                                spriteBatch.Draw(yellow, new Rectangle(350, 100, 100, 100), Color.Green);
                                draw_perk(unlock_select_perk1, new Vector2(400.0f, 100.0f), false);

                            }
                            else if (perk_unlocks[unlock_select_perk1])
                            {
                                spriteBatch.Draw(blue, new Rectangle(350, 100, 100, 100), Color.White);
                                draw_perk(unlock_select_perk1, new Vector2(400.0f, 100.0f), false);
                            }
                            else
                            {
                                draw_perk(unlock_select_perk1, new Vector2(400.0f, 100.0f), false);
                                spriteBatch.Draw(black, new Rectangle(350, 100, 100, 100), Color.White * 0.33f);
                                spriteBatch.Draw(locked, new Vector2(350, 50), Color.White * 0.8f);
                            }
                        }
                        else if (currentscreen == "pickperk2")
                        {
                            // Mirrors the perk 1 screen using unlock_select_perk2; the equipped
                            // test still compares against both perk slots, so a perk fitted in
                            // slot 1 also shows green here.
                            spriteBatch.DrawString(text2, "Perk 2", new Vector2(200.0f - text2.MeasureString("Perk 2").X / 2.0f,
                                 50.0f), Color.Green);
                            spriteBatch.DrawString(text2, perks[unlock_select_perk2].name, new Vector2(200.0f - text2.MeasureString(perks[unlock_select_perk2].name).X / 2.0f,
                                100.0f), Color.Green);
                            spriteBatch.DrawString(text, perks[unlock_select_perk2].desc, new Vector2(400.0f - text.MeasureString(perks[unlock_select_perk2].desc).X / 2.0f,
                                150.0f), Color.Green);
                            if (!perk_unlocks[unlock_select_perk2])
                            {
                                spriteBatch.DrawString(text, "LOCKED", new Vector2(400.0f - text.MeasureString("LOCKED").X / 2.0f,
                                    260.0f), Color.Red);
                                if (unlocks > 0)
                                {
                                    spriteBatch.Draw(buttons, new Rectangle(380, 190, 40, 40), new Rectangle(127, 0, 93, 93), Color.White);
                                }
                            }
                            if (unlock_select_perk2 == perk1 || unlock_select_perk2 == perk2)
                            {
                                spriteBatch.Draw(yellow, new Rectangle(350, 100, 100, 100), Color.Green);
                                draw_perk(unlock_select_perk2, new Vector2(400.0f, 100.0f), false);

                            }
                            else if (perk_unlocks[unlock_select_perk2])
                            {
                                spriteBatch.Draw(blue, new Rectangle(350, 100, 100, 100), Color.White);
                                draw_perk(unlock_select_perk2, new Vector2(400.0f, 100.0f), false);
                            }
                            else
                            {
                                draw_perk(unlock_select_perk2, new Vector2(400.0f, 100.0f), false);
                                spriteBatch.Draw(black, new Rectangle(350, 100, 100, 100), Color.White * 0.33f);
                                spriteBatch.Draw(locked, new Vector2(350, 50), Color.White * 0.8f);
                            }
                        }
                        else if (currentscreen == "pickspecial1")
                        {
                            // Special slots follow the same pattern as perks, reading specials and
                            // special_unlocks by unlock_select_special1, with draw_special taking
                            // an explicit white tint.
                            spriteBatch.DrawString(text2, "Special 1", new Vector2(200.0f - text2.MeasureString("Special 1").X / 2.0f,
                                 50.0f), Color.Green);
                            spriteBatch.DrawString(text2, specials[unlock_select_special1].name, new Vector2(200.0f - text2.MeasureString(specials[unlock_select_special1].name).X / 2.0f,
                                100.0f), Color.Green);
                            spriteBatch.DrawString(text, specials[unlock_select_special1].desc, new Vector2(400.0f - text.MeasureString(specials[unlock_select_special1].desc).X / 2.0f,
                                150.0f), Color.Green);
                            if (!special_unlocks[unlock_select_special1])
                            {
                                spriteBatch.DrawString(text, "LOCKED", new Vector2(400.0f - text.MeasureString("LOCKED").X / 2.0f,
                                    260.0f), Color.Red);
                                if (unlocks > 0)
                                {
                                    spriteBatch.Draw(buttons, new Rectangle(380, 190, 40, 40), new Rectangle(127, 0, 93, 93), Color.White);
                                }
                            }
                            if (unlock_select_special1 == special1 || unlock_select_special1 == special2)
                            {
                                spriteBatch.Draw(yellow, new Rectangle(350, 100, 100, 100), Color.Green);
                                draw_special(unlock_select_special1, new Vector2(400.0f, 100.0f), Color.White, false);

                            }
                            else if (special_unlocks[unlock_select_special1])
                            {
                                spriteBatch.Draw(blue, new Rectangle(350, 100, 100, 100), Color.White);
                                draw_special(unlock_select_special1, new Vector2(400.0f, 100.0f), Color.White, false);

                            }
                            else
                            {
                                draw_special(unlock_select_special1, new Vector2(400.0f, 100.0f), Color.White, false);
                                spriteBatch.Draw(black, new Rectangle(350, 100, 100, 100), Color.White * 0.33f);
                                spriteBatch.Draw(locked, new Vector2(350, 50), Color.White * 0.8f);
                            }
                        }
                        else if (currentscreen == "pickspecial2")
                        {
                            // The name and title are queued in the opposite order to the other
                            // screens, but their positions are the same, so the result looks
                            // identical.
                            spriteBatch.DrawString(text2, specials[unlock_select_special2].name, new Vector2(200.0f - text2.MeasureString(specials[unlock_select_special2].name).X / 2.0f,
                                100.0f), Color.Green);
                            spriteBatch.DrawString(text2, "Special 2", new Vector2(200.0f - text2.MeasureString("Special 2").X / 2.0f,
                                 50.0f), Color.Green);
                            spriteBatch.DrawString(text, specials[unlock_select_special2].desc, new Vector2(400.0f - text.MeasureString(specials[unlock_select_special2].desc).X / 2.0f,
                                150.0f), Color.Green);

                            if (!special_unlocks[unlock_select_special2])
                            {
                                spriteBatch.DrawString(text, "LOCKED", new Vector2(400.0f - text.MeasureString("LOCKED").X / 2.0f,
                                    260.0f), Color.Red);
                                if (unlocks > 0)
                                {
                                    spriteBatch.Draw(buttons, new Rectangle(380, 190, 40, 40), new Rectangle(127, 0, 93, 93), Color.White);
                                }
                            }
                            if (unlock_select_special2 == special1 || unlock_select_special2 == special2)
                            {
                                spriteBatch.Draw(yellow, new Rectangle(350, 100, 100, 100), Color.Green);
                                draw_special(unlock_select_special2, new Vector2(400.0f, 100.0f), Color.White, false);

                            }
                            else if (special_unlocks[unlock_select_special2])
                            {
                                spriteBatch.Draw(blue, new Rectangle(350, 100, 100, 100), Color.White);
                                draw_special(unlock_select_special2, new Vector2(400.0f, 100.0f), Color.White, false);

                            }
                            else
                            {
                                draw_special(unlock_select_special2, new Vector2(400.0f, 100.0f), Color.White, false);
                                spriteBatch.Draw(black, new Rectangle(350, 100, 100, 100), Color.White * 0.33f);
                                spriteBatch.Draw(locked, new Vector2(350, 50), Color.White * 0.8f);
                            }
                        }
                        // The fade overlay is queued after every sub-screen so it darkens the
                        // whole loadout screen evenly.
                        if (menu_transition > 0)
                        {
                            spriteBatch.Draw(black, new Rectangle(0, 0, 800, 500), Color.White * (menu_transition * 0.01f));
                        }
                    }
                    else
                    {
                        if (menu)
                        {
                            GraphicsDevice.Clear(Color.White);

                            spriteBatch.Begin();
                            // The info line and a tip show only while no transition is running;
                            // tips[random_tip] picks which tip is drawn.
                            if (menu_transition == 0)
                            {

                                spriteBatch.DrawString(text, "Find players at matchfinder.example", new Vector2(400.0f - text.MeasureString("Find players at matchfinder.example").X / 2.0f,
                                  50.0f), Color.Black);
                                spriteBatch.DrawString(text, tips[random_tip], new Vector2(400.0f - text.MeasureString(tips[random_tip]).X / 2.0f,
                                  360.0f), Color.Black);
                            }
                            // The main menu figure uses the current bodypos and the rotations
                            // legrot, bodyrot, headrot and gunrot, unlike the preview figures,
                            // which draw at zero rotation.
                            spriteBatch.Draw(legs, new Rectangle((int)bodypos.X, (int)(bodypos.Y + legpos.Y + LEG_Y), legs_rectangles[mylegs].Width, legs_rectangles[mylegs].Height), legs_rectangles[mylegs], Color.White * myblink, legrot,
                                    new Vector2(legs_rectangles[mylegs].Width / 2, legs_rectangles[mylegs].Height / 2), reverse, 1.0f);
                            spriteBatch.Draw(bodies, new Rectangle((int)(bodypos.X + BODY_X), (int)(bodypos.Y + BODY_Y), get_bodies_rectangle(mybody).Width, get_bodies_rectangle(mybody).Height), get_bodies_rectangle(mybody), Color.White * myblink, bodyrot,
                                   new Vector2(get_bodies_rectangle(mybody).Width / 2, get_bodies_rectangle(mybody).Height / 2), reverse, 1.0f);
                            spriteBatch.Draw(heads, new Rectangle((int)(headpos.X + bodypos.X + head_tilt.X), (int)(headpos.Y + bodypos.Y + HEAD_Y + head_tilt.Y), get_heads_rectangle(myhead).Width, get_heads_rectangle(myhead).Height),
                                   get_heads_rectangle(myhead), Color.White * myblink, headrot, new Vector2(get_heads_rectangle(myhead).Width / 2, get_heads_rectangle(myhead).Height / 2), gun_reverse, 1.0f);
                            spriteBatch.Draw(guns, new Rectangle((int)(gunpos.X + bodypos.X), (int)(gunpos.Y + bodypos.Y + GUN_Y), get_guns_rectangle(mygun.image).Width, get_guns_rectangle(mygun.image).Height),
                                   get_guns_rectangle(mygun.image), Color.White * myblink, gunrot,
                                   new Vector2(get_guns_rectangle(mygun.image).Width / 2, get_guns_rectangle(mygun.image).Height / 2), gun_reverse, 1.0f);
                            // The try block guards the letter highlight, whose character index
                            // comes from menu_letter and can point past the end of the selected
                            // option.
                            try
                            {
                                for (int i = 0; i < menu_options.Count(); i++)
                                {
                                    if (menu_transition == 0)
                                    {
                                        Color my_color = Color.Orange;
                                        // On the selected row, a black single letter is queued at
                                        // +4 before the row text and a gold copy at -4 after it,
                                        // so the row text sits between a shadow below and a gold
                                        // highlight above.
                                        if (menu_select == i)
                                        {
                                            // Option 1 is greyed out instead of blue when no gamer
                                            // is signed in, even while it is selected.
                                            if (menu_select == 1 && myGamer == null)
                                            {
                                                my_color = Color.DarkGray;
                                            }
                                            else
                                            {
                                                my_color = Color.Blue;
                                            }
                                            // menu_letter minus its remainder mod 5, divided by 5,
                                            // is menu_letter / 5 rounded down, so the highlight
                                            // moves one character every five counts; menu_letter
                                            // 12 gives index 2, the third character. old_point is
                                            // the width of the characters before it, less one
                                            // pixel, which places the lone letter over its spot in
                                            // the full string.
                                            string temp_string = menu_options[i].ToCharArray()[((menu_letter - (menu_letter % 5))) / 5].ToString();
                                            int old_point = (int)(title.MeasureString(menu_options[i].Substring(0, ((menu_letter - (menu_letter % 5))) / 5)).X - 1.0f);
                                            spriteBatch.DrawString(title, temp_string, new Vector2(300 + old_point + 4, i * 50 + 90 + 4),
                                            Color.Black);

                                        }
                                        spriteBatch.DrawString(title, menu_options[i], new Vector2(300, i * 50 + 90),
                                            my_color);
                                        if (menu_select == i)
                                        {
                                            string temp_string = menu_options[i].ToCharArray()[((menu_letter - (menu_letter % 5))) / 5].ToString();
                                            int old_point = (int)(title.MeasureString(menu_options[i].Substring(0, ((menu_letter - (menu_letter % 5))) / 5)).X - 1.0f);
                                            spriteBatch.DrawString(title, temp_string, new Vector2(300 + old_point - 4, i * 50 + 90 - 4),
                                            Color.Gold);

                                        }
                                    }
                                    else if (menu_select == i && !back_to_main_menu)
                                    {
                                        // During a transition the chosen row blinks:
                                        // (int)menu_transition % 8 above 4 is red, so red shows
                                        // for remainders 5, 6 and 7 and white for the other five.
                                        if (((int)menu_transition % 8) > 4)
                                        {
                                            spriteBatch.DrawString(title, menu_options[i], new Vector2(300, i * 50 + 90),
                                            Color.Red);
                                        }
                                        else
                                        {
                                            spriteBatch.DrawString(title, menu_options[i], new Vector2(300, i * 50 + 90),
                                            Color.White);
                                        }
                                    }
                                    else
                                    {
                                        // Rows not chosen are dimmed to 75 percent gray while the
                                        // transition runs.
                                        spriteBatch.DrawString(title, menu_options[i], new Vector2(300, i * 50 + 90),
                                        Color.Gray * 0.75f);
                                    }
                                }
                            }
                            catch
                            {
                                // If the letter index falls past the end of the option text, the
                                // index or Substring throws. The catch resets the selection to the
                                // first option, restarts the letter count and sets menu_dir to
                                // right; rows after the failing one are not drawn this frame.
                                menu_select = 0;
                                menu_letter = 0;
                                menu_dir = "right";
                            }
                            // While sick is positive, a blue strip as wide as the "Wait: " text
                            // and half the height of "Join" is placed under the countdown.
                            if (sick > 0)
                            {
                                spriteBatch.Draw(blue, new Rectangle(304, 160, (int)title.MeasureString("Wait: " + sick).X, (int)title.MeasureString("Join").Y / 2), Color.White * 0.9f);
                                spriteBatch.DrawString(title, "Wait: " + sick, new Vector2(304, 144), Color.Orange);
                            }
                            if (menu_transition > 0)
                            {
                                spriteBatch.Draw(black, new Rectangle(0, 0, 800, 500), Color.White * (menu_transition * 0.01f));
                            }
                            // The session-ended box is queued after the fade, so it stays readable
                            // even while the menu is fading.
                            if (host_left)
                            {
                                spriteBatch.Draw(blue, new Rectangle(100, 100, 600, 200), Color.White * 0.9f);
                                spriteBatch.DrawString(title, "Session Ended", new Vector2(400.0f - title.MeasureString("Session Ended").X / 2.0f + 4.0f,
                                    150.0f + 4.0f), Color.Red);
                                spriteBatch.DrawString(title, "Session Ended", new Vector2(400.0f - title.MeasureString("Session Ended").X / 2.0f + 2.0f,
                                    150.0f + 2.0f), Color.Yellow);
                                spriteBatch.DrawString(title, "Session Ended", new Vector2(400.0f - title.MeasureString("Session Ended").X / 2.0f,
                                    150.0f), Color.Orange);
                                spriteBatch.DrawString(title, "Press A", new Vector2(400.0f - title.MeasureString("Press A").X / 2.0f + 4.0f,
                                    200.0f + 4.0f), Color.Red);
                                spriteBatch.DrawString(title, "Press A", new Vector2(400.0f - title.MeasureString("Press A").X / 2.0f + 2.0f,
                                    200.0f + 2.0f), Color.Yellow);
                                spriteBatch.DrawString(title, "Press A", new Vector2(400.0f - title.MeasureString("Press A").X / 2.0f,
                                    200.0f), Color.Orange);
                            }
                        }
                        else
                        {
                            GraphicsDevice.Clear(Color.Black);
                            // The lobby shows either the pre-match roster or, once already_readied
                            // is set, the post-match results; any other session state falls
                            // through to the live match view.
                            if (networkSession.SessionState == NetworkSessionState.Lobby)
                            {
                                spriteBatch.Begin();
                                if (!already_readied)
                                {
                                    // Lobby art is centred on x 400 with its bottom edge at y 480,
                                    // taking its size from the source rectangle; index 3 is used
                                    // before the match, and 0, 1 or 2 afterwards depending on the
                                    // mode.
                                    spriteBatch.Draw(lobbies, new Rectangle(400 - lobby_rectangles[3].Width / 2, 480 - lobby_rectangles[3].Height, lobby_rectangles[3].Width, lobby_rectangles[3].Height), lobby_rectangles[3],
                                                Color.White * 0.6f);

                                    // Mode labels follow current_level: -1 to -3 is Slaughter,
                                    // below -3 is Flag King, and 0 or above is Zombies.
                                    if (current_level < 0 && current_level > -4)
                                    {
                                        spriteBatch.DrawString(text, "Slaughter (50 Kills)", new Vector2(400.0f - text.MeasureString("Slaughter (50 Kills)").X / 2.0f,
                                            50.0f), Color.White);
                                    }
                                    else if (current_level < -3)
                                    {
                                        spriteBatch.DrawString(text, "Flag King (200 Points)", new Vector2(400.0f - text.MeasureString("Flag King (200 Points)").X / 2.0f,
                                           50.0f), Color.White);
                                    }
                                    else
                                    {
                                        spriteBatch.DrawString(text, "Zombies", new Vector2(400.0f - text.MeasureString("Zombies").X / 2.0f,
                                           50.0f), Color.White);
                                    }
                                }
                                else
                                {
                                    // Negative levels page between the scoreboard and the medal
                                    // grid by debrief, and each label names the A-press page.
                                    // Zombie games, at 0 or above, always show the levels
                                    // survived.
                                    if (current_level < 0)
                                    {
                                        if (!debrief)
                                        {
                                            spriteBatch.DrawString(text, "Mission Debrief (A)", new Vector2(400.0f - text.MeasureString("Mission Debrief (A)").X / 2.0f,
                                                50.0f), Color.White);
                                            if (current_level < -3)
                                            {
                                                spriteBatch.Draw(lobbies, new Rectangle(400 - lobby_rectangles[2].Width / 2, 480 - lobby_rectangles[2].Height, lobby_rectangles[2].Width, lobby_rectangles[2].Height), lobby_rectangles[2],
                                                Color.White * 0.6f);
                                            }
                                            else
                                            {
                                                spriteBatch.Draw(lobbies, new Rectangle(400 - lobby_rectangles[1].Width / 2, 480 - lobby_rectangles[1].Height, lobby_rectangles[1].Width, lobby_rectangles[1].Height), lobby_rectangles[1],
                                                Color.White * 0.6f);
                                            }
                                        }
                                        else
                                        {
                                            spriteBatch.DrawString(text, "Medals Earned (A)", new Vector2(400.0f - text.MeasureString("Medals Earned (A)").X / 2.0f,
                                                50.0f), Color.White);
                                        }
                                    }
                                    else
                                    {
                                        spriteBatch.DrawString(text, "You Survived " + current_level + " Levels", new Vector2(400.0f - text.MeasureString("You Survived " + current_level + " Levels").X / 2.0f,
                                                50.0f), Color.White);
                                        spriteBatch.Draw(lobbies, new Rectangle(400 - lobby_rectangles[0].Width / 2, 480 - lobby_rectangles[0].Height, lobby_rectangles[0].Width, lobby_rectangles[0].Height), lobby_rectangles[0],
                                        Color.White * 0.6f);
                                    }
                                }
                                if (!already_readied)
                                {
                                    // The local line starts as the gamertag in red; if any local
                                    // gamer reports IsReady it gains "(Ready!)" and turns
                                    // YellowGreen.
                                    String temp = "";
                                    temp = myGamer.Gamertag.ToString();
                                    Color my_color = Color.Red;
                                    foreach (NetworkGamer gamer in networkSession.LocalGamers)
                                    {
                                        if (gamer.IsReady)
                                        {
                                            temp = myGamer.Gamertag.ToString() + " (Ready!)";
                                            my_color = Color.YellowGreen;
                                        }
                                    }
                                    spriteBatch.DrawString(text, temp, new Vector2(200.0f - text.MeasureString(temp).X / 2.0f,
                                               100.0f), my_color);



                                    // Remote gamers fill the left column under the local line at y
                                    // 125 + counter × 30 for the first eight. From counter 8 they
                                    // move to the right column at y 100 + (counter − 7) × 30, so
                                    // the ninth remote gamer lands at y 130.
                                    int counter = 0;

                                    foreach (NetworkGamer gamer in networkSession.RemoteGamers)
                                    {

                                        temp = gamer.Gamertag.ToString();
                                        my_color = Color.Red;
                                        if (gamer.IsReady)
                                        {
                                            temp += " (Ready!)";
                                            my_color = Color.YellowGreen;
                                        }
                                        if (counter < 8)
                                        {
                                            spriteBatch.DrawString(text, temp, new Vector2(200.0f - text.MeasureString(temp).X / 2.0f,
                                               125.0f + counter * 30), my_color);
                                        }
                                        else
                                        {
                                            spriteBatch.DrawString(text, temp, new Vector2(600.0f - text.MeasureString(temp).X / 2.0f,
                                              100.0f + (counter - 7) * 30), my_color);
                                        }
                                        counter++;
                                    }
                                }
                                else
                                {
                                    if (!debrief || current_level > 0)
                                    {
                                        // The scoreboard lists the local gamer's kills first, then
                                        // each non-null entry of otherPlayers with its kills,
                                        // before sorting.
                                        List<scorelist> temp = new List<scorelist>();
                                        scorelist newone;
                                        newone.name = myGamer.Gamertag.ToString();
                                        newone.score = mykills;
                                        temp.Add(newone);
                                        for (int i = 0; i < otherPlayers.Count(); i++)
                                        {
                                            if (otherPlayers[i] != null)
                                            {
                                                newone.name = otherPlayers[i].theGamer.Gamertag.ToString();
                                                newone.score = otherPlayers[i].kills;
                                                temp.Add(newone);
                                            }
                                        }
                                        // The sort repeats passes until one makes no swap. A pass
                                        // swaps the first pair where a later entry outscores an
                                        // earlier one, then both loops restart. For scores [2, 5,
                                        // 3], the first pass gives [5, 2, 3], the second [5, 3,
                                        // 2], and the third finds nothing, leaving highest kills
                                        // first.
                                        bool done_sorting = false;
                                        bool sorted = false;
                                        while (!done_sorting)
                                        {
                                            sorted = false;
                                            for (int i = 0; i < temp.Count(); i++)
                                            {
                                                if (sorted)
                                                {
                                                    break;
                                                }
                                                for (int k = 0; k < temp.Count(); k++)
                                                {
                                                    if (i == k)
                                                    {
                                                        continue;
                                                    }
                                                    if (i > k)
                                                    {
                                                        if (temp[i].score > temp[k].score)
                                                        {
                                                            newone = temp[i];
                                                            temp[i] = temp[k];
                                                            temp[k] = newone;
                                                            sorted = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (!sorted)
                                            {
                                                done_sorting = true;
                                                break;
                                            }
                                        }
                                        // Entries 0–7 go in the left column from y 100; from index
                                        // 8 they move to the right column at y 100 + (i − 7) × 30,
                                        // so index 8 is at y 130.
                                        for (int i = 0; i < temp.Count(); i++)
                                        {
                                            if (i < 8)
                                            {
                                                spriteBatch.DrawString(text, temp[i].name + ": " + temp[i].score, new Vector2(200.0f - text.MeasureString(temp[i].name + ": " + temp[i].score).X / 2.0f,
                                               100 + i * 30), Color.White);
                                            }
                                            else
                                            {
                                                spriteBatch.DrawString(text, temp[i].name + ": " + temp[i].score, new Vector2(600.0f - text.MeasureString(temp[i].name + ": " + temp[i].score).X / 2.0f,
                                              100 + (i - 7) * 30), Color.White);

                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Only medals with a non-zero count take a grid cell.
                                        // Cells are 125 px wide and 100 px high from (100, 100),
                                        // wrapping after five, so the sixth shown medal starts row
                                        // two at (100, 200). The xp line shows xp × count; 25 xp
                                        // earned three times reads 75 xp.
                                        int map_routine_x = 0;
                                        int map_routine_y = 0;
                                        for (int i = 0; i < medals.Count(); i++)
                                        {
                                            if (medals[i].count > 0)
                                            {
                                                spriteBatch.Draw(medal_image, new Rectangle(100 + map_routine_x * 125, 100 + map_routine_y * 100, 100, 100), medals[i].image, Color.White);
                                                spriteBatch.DrawString(text, "x " + medals[i].count, new Vector2(155 + map_routine_x * 125, 110 + map_routine_y * 100),
                                                       Color.Gold);
                                                spriteBatch.DrawString(text, "" + (medals[i].xp * medals[i].count) + " xp", new Vector2(90 + map_routine_x * 125, 145 + map_routine_y * 100),
                                                    Color.Purple);
                                                map_routine_x++;
                                                if (map_routine_x > 4)
                                                {
                                                    map_routine_x = 0;
                                                    map_routine_y++;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The live view sets the viewport and centres cam._pos on it
                                // before building the camera transform.
                                GraphicsDevice.Viewport = view;
                                cam._pos.X = view.X + view.Width / 2;
                                cam._pos.Y = view.Y + view.Height / 2;
                                Vector2 distanceto = new Vector2();
                                if (gun_reverse == SpriteEffects.FlipHorizontally)
                                {
                                    cam_distance *= -1.0f;
                                }
                                // The look-ahead offset points along gunrot, with the vertical
                                // part cut to two thirds. With cam_distance 150, gunrot 0 gives
                                // (150, 0) and gunrot π/2 gives about (0, 100).
                                distanceto.X = cam_distance * (float)Math.Cos(gunrot);
                                distanceto.Y = (cam_distance * (1.0f / 1.5f)) * (float)Math.Sin(gunrot);
                                final_cam = bodypos;
                                // The look-ahead and cam_distance_Y are added only during normal
                                // play: no trial swipe, no inventory or vault, no quit or delete
                                // prompt, and life not exactly 0. Otherwise the camera targets
                                // bodypos itself.
                                if (trial_swipe == 0 && !inventory && !vault_inv && !back_to_main_menu && !prompt_me && !delete_prompt && life != 0)
                                {
                                    final_cam.X += distanceto.X;
                                    final_cam.Y += distanceto.Y;
                                    final_cam.Y += cam_distance_Y;
                                }
                                // Lerp by 0.15 closes 15 percent of the remaining gap each frame,
                                // so going from 0 toward 100 gives 15, then 27.75, and so on. The
                                // result is truncated to whole pixels and kept as old_cam, so the
                                // next frame eases on from the truncated value.
                                Vector2 temp_cam = Vector2.Lerp(old_cam, final_cam, 0.15f);
                                temp_cam.X = (int)temp_cam.X;
                                temp_cam.Y = (int)temp_cam.Y;
                                // The camera transform receives the view size, the eased centre
                                // and the map extent in pixels, since each tile covers 100 px.
                                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null, null, cam.get_transformation(GraphicsDevice, view.Width, view.Height, temp_cam, new Vector2(0.0f, 0.0f), new Vector2(max_x * 100, max_y * 100)));
                                old_cam = temp_cam;
                                Vector2 mypos = new Vector2();
                                // The player's tile index is the position rounded down to a
                                // multiple of 100, then divided by 100; bodypos.X 1234.5 gives
                                // 1200, tile 12.
                                mypos.X = (int)(bodypos.X - bodypos.X % 100) / 100;
                                mypos.Y = (int)(bodypos.Y - bodypos.Y % 100) / 100;
                                // fire_timer counts down inside Draw and is reset to
                                // FLAG_CHANGE_TIME when it reaches zero, so the animated tiles
                                // below advance once per drawn frame.
                                fire_timer--;
                                if (fire_timer <= 0)
                                {
                                    fire_timer = FLAG_CHANGE_TIME;
                                }
                                // Only a 15 × 15 tile window is drawn, from seven tiles before the
                                // player's tile to seven after on each axis; the bounds test drops
                                // indices outside the map.
                                for (int i = (int)mypos.X - 7; i < (int)mypos.X + 8; i++)
                                {
                                    for (int k = (int)mypos.Y - 7; k < (int)mypos.Y + 8; k++)
                                    {
                                        if (i > -1 && i < max_x && k > -1 && k < max_y)
                                        {
                                            // A positive map value draws foreground tile map − 1;
                                            // any other value falls back to the background layer,
                                            // drawn as backmap − 1.
                                            if (map[i, k] > 0)
                                            {
                                                spriteBatch.Draw(terrains, new Rectangle(i * 100, k * 100, get_terrain_rectangle(map[i, k] - 1).Width, get_terrain_rectangle(map[i, k] - 1).Height), get_terrain_rectangle(map[i, k] - 1), Color.White);
                                            }
                                            else
                                            {
                                                // Backmap tiles 20 and 21 form an
                                                // animated pair. The tile is rewritten each frame
                                                // from fire_timer.
                                                if (backmap[i, k] == 20 || backmap[i, k] == 21)
                                                {
                                                    // The last ten counts of each fire_timer cycle show
                                                    // tile 20 and the rest show tile 21. Because the
                                                    // backmap entry itself is rewritten, the change
                                                    // persists in the array.
                                                    if (fire_timer % FLAG_CHANGE_TIME < 10)
                                                    {
                                                        backmap[i, k] = 20;
                                                    }
                                                    else
                                                    {
                                                        backmap[i, k] = 21;
                                                    }
                                                }
                                                spriteBatch.Draw(terrains, new Rectangle(i * 100, k * 100, get_terrain_rectangle(backmap[i, k] - 1).Width, get_terrain_rectangle(backmap[i, k] - 1).Height), get_terrain_rectangle(backmap[i, k] - 1), Color.White);
                                            }
                                        }
                                    }
                                }
                                // Spawn skulls are drawn only in zombie games, where current_level
                                // is positive, and only while their skull_spin_timer is above
                                // zero.
                                if (current_level > 0)
                                {
                                    int what_skull = 0;
                                    for (int i = 0; i < zombie_spawns.Count(); i++)
                                    {
                                        if (zombie_spawns[i].skull_spin_timer > 0)
                                        {
                                            // Frames cycle every 15 counts: remainder 0–4 shows
                                            // debris frame 57, 5–9 frame 58 and 10–14 frame 59, so
                                            // a timer of 22 (remainder 7) shows 58.
                                            if (zombie_spawns[i].skull_spin_timer % 15 < 5)
                                            {
                                                what_skull = 57;
                                            }
                                            else if (zombie_spawns[i].skull_spin_timer % 15 < 10)
                                            {
                                                what_skull = 58;
                                            }
                                            else
                                            {
                                                what_skull = 59;
                                            }
                                            // The skull fades with alpha timer × 0.01 and turns
                                            // timer × 0.0628 radians, about a full turn per 100
                                            // counts, pivoting on the bottom-centre of the frame
                                            // and flipped vertically.
                                            spriteBatch.Draw(debris_texture, new Rectangle((int)zombie_spawns[i].pos.X, (int)zombie_spawns[i].pos.Y, debris_rectangles[what_skull].Width, debris_rectangles[what_skull].Height),
                                                debris_rectangles[what_skull], Color.White * (zombie_spawns[i].skull_spin_timer * 0.01f), zombie_spawns[i].skull_spin_timer * 0.0628f,
                                                new Vector2(debris_rectangles[what_skull].Width / 2, debris_rectangles[what_skull].Height), SpriteEffects.FlipVertically, 1.0f);
                                        }
                                    }
                                }
                                // Flag King, levels -4 to -6, gets an edge indicator when the flag
                                // is outside the 800 × 500 view. top_left here still holds the
                                // previous frame's value, because it is recomputed further down.
                                if (current_level < -3 && current_level >= -6)
                                {
                                    if (flagpos.X < top_left.X || flagpos.X > top_left.X + 800 || flagpos.Y < top_left.Y || flagpos.Y > top_left.Y + 500)
                                    {
                                        Vector2 drawpos = new Vector2(-1000, -1000);
                                        // The indicator is pinned inside the view edge nearest the
                                        // flag, with the other axis clamped. A flag left of the
                                        // view is placed at x top_left + 100 with y limited to
                                        // top_left + 50 through + 350; a flag above the view is
                                        // placed at y + 100 with x limited to 100 through 700.
                                        if (flagpos.X < top_left.X)
                                        {
                                            if (flagpos.Y < top_left.Y + 50)
                                            {
                                                drawpos.Y = top_left.Y + 50;
                                            }
                                            else if (flagpos.Y > top_left.Y + 350)
                                            {
                                                drawpos.Y = top_left.Y + 350;
                                            }
                                            else
                                            {
                                                drawpos.Y = flagpos.Y;
                                            }
                                            drawpos.X = top_left.X + 100;
                                        }
                                        else if (flagpos.X > top_left.X + 800)
                                        {
                                            if (flagpos.Y < top_left.Y + 50)
                                            {
                                                drawpos.Y = top_left.Y + 50;
                                            }
                                            else if (flagpos.Y > top_left.Y + 350)
                                            {
                                                drawpos.Y = top_left.Y + 350;
                                            }
                                            else
                                            {
                                                drawpos.Y = flagpos.Y;
                                            }
                                            drawpos.X = top_left.X + 700;
                                        }
                                        else if (flagpos.Y < top_left.Y)
                                        {
                                            if (flagpos.X < top_left.X + 100)
                                            {
                                                drawpos.X = top_left.X + 100;
                                            }
                                            else if (flagpos.X > top_left.X + 700)
                                            {
                                                drawpos.X = top_left.X + 700;
                                            }
                                            else
                                            {
                                                drawpos.X = flagpos.X;
                                            }
                                            drawpos.Y = top_left.Y + 100;
                                        }
                                        else if (flagpos.Y > top_left.Y + 500)
                                        {
                                            if (flagpos.X < top_left.X + 100)
                                            {
                                                drawpos.X = top_left.X + 100;
                                            }
                                            else if (flagpos.X > top_left.X + 700)
                                            {
                                                drawpos.X = top_left.X + 700;
                                            }
                                            else
                                            {
                                                drawpos.X = flagpos.X;
                                            }
                                            drawpos.Y = top_left.Y + 380;
                                        }
                                        // angle points from the marker toward the player, and
                                        // subtracting the 35 px direction pushes the marker that
                                        // far away from the player, toward the flag's side.
                                        double angle = Math.Atan2(bodypos.Y - drawpos.Y, bodypos.X - drawpos.X);
                                        Vector2 direction = new Vector2();
                                        direction.X = 35 * (float)Math.Cos(angle);
                                        direction.Y = 35 * (float)Math.Sin(angle);
                                        drawpos.X -= direction.X;
                                        drawpos.Y -= direction.Y;
                                        // The off-screen marker is a quarter-scale planet frame 1,
                                        // half-transparent, tinted orange when contested and white
                                        // otherwise.
                                        if (!contested)
                                        {
                                            spriteBatch.Draw(planets, drawpos, planets_rectangles[1], Color.White * 0.5f, 0.0f, new Vector2(planets_rectangles[1].Width / 2, planets_rectangles[1].Height / 2),
                                        0.25f, SpriteEffects.None, 1.0f);
                                        }
                                        else
                                        {
                                            spriteBatch.Draw(planets, drawpos, planets_rectangles[1], Color.Orange * 0.5f, 0.0f, new Vector2(planets_rectangles[1].Width / 2, planets_rectangles[1].Height / 2),
                                        0.25f, SpriteEffects.None, 1.0f);
                                        }
                                    }
                                }
                                // The flag itself is drawn at half scale on flagpos: orange when
                                // contested, otherwise blue when the player is within
                                // FLAG_SCORE_DISTANCE and white otherwise.
                                if (current_level < -3 && current_level >= -6)
                                {
                                    if (!contested)
                                    {
                                        if (Vector2.Distance(bodypos, flagpos) <= FLAG_SCORE_DISTANCE)
                                        {
                                            spriteBatch.Draw(planets, flagpos, planets_rectangles[1], Color.Blue, 0.0f, new Vector2(planets_rectangles[1].Width / 2, planets_rectangles[1].Height / 2),
                                         0.5f, SpriteEffects.None, 1.0f);
                                        }
                                        else
                                        {
                                            spriteBatch.Draw(planets, flagpos, planets_rectangles[1], Color.White, 0.0f, new Vector2(planets_rectangles[1].Width / 2, planets_rectangles[1].Height / 2),
                                         0.5f, SpriteEffects.None, 1.0f);
                                        }
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(planets, flagpos, planets_rectangles[1], Color.Orange, 0.0f, new Vector2(planets_rectangles[1].Width / 2, planets_rectangles[1].Height / 2),
                                  0.5f, SpriteEffects.None, 1.0f);
                                    }
                                }
                                // top_left is the world position of the view's top-left corner,
                                // 400 left and 250 above the eased camera, clamped to the map. For
                                // example, a camera at (300, 200) gives (−100, −50), which clamps
                                // to (0, 0). HUD items and the indicators above use it to stay
                                // fixed on screen.
                                top_left = new Vector2(temp_cam.X - 400, temp_cam.Y - 250);
                                if (top_left.X < 0)
                                {
                                    top_left.X = 0;
                                }
                                if (top_left.X > max_x * 100 - 800)
                                {
                                    top_left.X = max_x * 100 - 800;
                                }
                                if (top_left.Y < 0)
                                {
                                    top_left.Y = 0;
                                }
                                if (top_left.Y > max_y * 100 - 490)
                                {
                                    top_left.Y = max_y * 100 - 490;
                                }
                                // Up to five multiplayer messages are shown, one per non-empty
                                // slot, 30 px apart from y top_left + 200, each layered red,
                                // yellow and orange at 75 percent.
                                for (int i = 0; i < 5; i++)
                                {
                                    if (mpmessages[i] != "")
                                    {
                                        if (mpmessage_life % 20 > 24 && mpmessage_life <= 49)
                                        {
                                            spriteBatch.DrawString(text, mpmessages[i], new Vector2((int)top_left.X + 75 + 4, (int)top_left.Y + 200 + i * 30 + 4),
                                                Color.Red * 0.75f);
                                            spriteBatch.DrawString(text, mpmessages[i], new Vector2((int)top_left.X + 75 + 2, (int)top_left.Y + 200 + i * 30 + 2),
                                                Color.Yellow * 0.75f);
                                            spriteBatch.DrawString(text, mpmessages[i], new Vector2((int)top_left.X + 75, (int)top_left.Y + 200 + i * 30),
                                                Color.Orange * 0.75f);
                                        }
                                        else
                                        {
                                            // The top message rises by mpmessage_life − 30 pixels
                                            // and fades to 0.75 − mpmessage_life × 0.02. At 35 it
                                            // is 5 px up at alpha 0.05. Lower messages shift by
                                            // the same amount but keep alpha 0.75.
                                            if (i == 0)
                                            {
                                                spriteBatch.DrawString(text, mpmessages[i], new Vector2((int)top_left.X + 75 + 4, (int)top_left.Y + 200 + i * 30 + 4 - (mpmessage_life - 30)),
                                    Color.Red * (0.75f - mpmessage_life * 0.02f));
                                                spriteBatch.DrawString(text, mpmessages[i], new Vector2((int)top_left.X + 75 + 2, (int)top_left.Y + 200 + i * 30 + 2 - (mpmessage_life - 30)),
                                                    Color.Yellow * (0.75f - mpmessage_life * 0.02f));
                                                spriteBatch.DrawString(text, mpmessages[i], new Vector2((int)top_left.X + 75, (int)top_left.Y + 200 + i * 30 - (mpmessage_life - 30)),
                                                    Color.Orange * (0.75f - mpmessage_life * 0.02f));
                                            }
                                            else
                                            {
                                                spriteBatch.DrawString(text, mpmessages[i], new Vector2((int)top_left.X + 75 + 4, (int)top_left.Y + 200 + i * 30 + 4 - (mpmessage_life - 30)),
                                    Color.Red * 0.75f);
                                                spriteBatch.DrawString(text, mpmessages[i], new Vector2((int)top_left.X + 75 + 2, (int)top_left.Y + 200 + i * 30 + 2 - (mpmessage_life - 30)),
                                                    Color.Yellow * 0.75f);
                                                spriteBatch.DrawString(text, mpmessages[i], new Vector2((int)top_left.X + 75, (int)top_left.Y + 200 + i * 30 - (mpmessage_life - 30)),
                                                    Color.Orange * 0.75f);

                                            }


                                        }
                                    }
                                }
                                if (myGamer != null && !Guide.IsTrialMode)
                                {
                                    // co counts every remote gamer reached, talking or not, and
                                    // ends up in foundPlayers. If an exception stops the loop, the
                                    // empty catch keeps the count reached so far.
                                    int co = 0;
                                    try
                                    {
                                        foreach (NetworkGamer gamer in networkSession.RemoteGamers)
                                        {
                                            co++;
                                            // A talking remote gamer gets the thoughts image 60 px
                                            // above the interpolated position of the live player
                                            // record whose theGamer matches.
                                            if (gamer.IsTalking)
                                            {
                                                for (int i = 0; i < otherPlayers.Count(); i++)
                                                {
                                                    if (otherPlayers[i] != null)
                                                    {
                                                        if (otherPlayers[i].life > 0)
                                                        {
                                                            if (otherPlayers[i].theGamer == gamer)
                                                            {
                                                                Vector2 temp = Vector2.Lerp(otherPlayers[i].old_position,
                                                                                    otherPlayers[i].bodypos, lerp_amount);
                                                                spriteBatch.Draw(thoughts, new Rectangle((int)temp.X, (int)temp.Y - 60, thoughts.Width, thoughts.Height), Color.White * 0.85f);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    foundPlayers = co;
                                }
                                if (myGamer != null && !Guide.IsTrialMode)
                                {
                                    for (int i = 0; i < otherPlayers.Count(); i++)
                                    {
                                        if (otherPlayers[i] != null)
                                        {
                                            if (otherPlayers[i].active)
                                            {
                                                if (otherPlayers[i].life > 0)
                                                {
                                                    // myblink climbs 0.1 per frame up to 1. While
                                                    // got_hit counts down, any value above 0.5 snaps
                                                    // back to 0.1, so a hit player flickers: 0.1, 0.2 …
                                                    // 0.6, then 0.1 again.
                                                    if (otherPlayers[i].myblink < 1)
                                                    {
                                                        otherPlayers[i].myblink += 0.1f;
                                                    }
                                                    if (otherPlayers[i].myblink > 1)
                                                    {
                                                        otherPlayers[i].myblink = 1;
                                                    }
                                                    if (otherPlayers[i].got_hit > 0)
                                                    {
                                                        otherPlayers[i].got_hit--;
                                                    }
                                                    if (otherPlayers[i].got_hit > 0 && otherPlayers[i].myblink > 0.5f)
                                                    {
                                                        otherPlayers[i].myblink = 0.1f;
                                                    }
                                                    // relocate keeps the networked position. The drawn
                                                    // position is a lerp from old_position by
                                                    // lerp_amount, stored as the new old_position; with
                                                    // lerp_amount 0.5, old 100 and target 120, the
                                                    // player draws at 110. bodypos holds the lerped
                                                    // value only while drawing and is restored at the
                                                    // end.
                                                    Vector2 relocate = otherPlayers[i].bodypos;
                                                    Vector2 temp = Vector2.Lerp(otherPlayers[i].old_position,
                                                                       otherPlayers[i].bodypos, lerp_amount);
                                                    otherPlayers[i].old_position = temp;
                                                    otherPlayers[i].bodypos = temp;
                                                    // With perk 9 active, remote players outside the
                                                    // view get an edge arrow, placed with the same
                                                    // pinning as the flag marker and drawn at half
                                                    // scale.
                                                    if (perkCheck(9))
                                                    {
                                                        if (otherPlayers[i].bodypos.X < top_left.X || otherPlayers[i].bodypos.X > top_left.X + 800 || otherPlayers[i].bodypos.Y < top_left.Y || otherPlayers[i].bodypos.Y > top_left.Y + 500)
                                                        {
                                                            Rectangle theHead = get_heads_rectangle(otherPlayers[i].myhead);
                                                            Vector2 drawpos = new Vector2(-1000, -1000);
                                                            if (otherPlayers[i].bodypos.X < top_left.X)
                                                            {
                                                                if (otherPlayers[i].bodypos.Y < top_left.Y + 50)
                                                                {
                                                                    drawpos.Y = top_left.Y + 50;
                                                                }
                                                                else if (otherPlayers[i].bodypos.Y > top_left.Y + 350)
                                                                {
                                                                    drawpos.Y = top_left.Y + 350;
                                                                }
                                                                else
                                                                {
                                                                    drawpos.Y = otherPlayers[i].bodypos.Y;
                                                                }
                                                                drawpos.X = top_left.X + 100;
                                                            }
                                                            else if (otherPlayers[i].bodypos.X > top_left.X + 800)
                                                            {
                                                                if (otherPlayers[i].bodypos.Y < top_left.Y + 50)
                                                                {
                                                                    drawpos.Y = top_left.Y + 50;
                                                                }
                                                                else if (otherPlayers[i].bodypos.Y > top_left.Y + 350)
                                                                {
                                                                    drawpos.Y = top_left.Y + 350;
                                                                }
                                                                else
                                                                {
                                                                    drawpos.Y = otherPlayers[i].bodypos.Y;
                                                                }
                                                                drawpos.X = top_left.X + 700;
                                                            }
                                                            else if (otherPlayers[i].bodypos.Y < top_left.Y)
                                                            {
                                                                if (otherPlayers[i].bodypos.X < top_left.X + 100)
                                                                {
                                                                    drawpos.X = top_left.X + 100;
                                                                }
                                                                else if (otherPlayers[i].bodypos.X > top_left.X + 700)
                                                                {
                                                                    drawpos.X = top_left.X + 700;
                                                                }
                                                                else
                                                                {
                                                                    drawpos.X = otherPlayers[i].bodypos.X;
                                                                }
                                                                drawpos.Y = top_left.Y + 100;
                                                            }
                                                            else if (otherPlayers[i].bodypos.Y > top_left.Y + 500)
                                                            {
                                                                if (otherPlayers[i].bodypos.X < top_left.X + 100)
                                                                {
                                                                    drawpos.X = top_left.X + 100;
                                                                }
                                                                else if (otherPlayers[i].bodypos.X > top_left.X + 700)
                                                                {
                                                                    drawpos.X = top_left.X + 700;
                                                                }
                                                                else
                                                                {
                                                                    drawpos.X = otherPlayers[i].bodypos.X;
                                                                }
                                                                drawpos.Y = top_left.Y + 380;
                                                            }
                                                            double angle = Math.Atan2(bodypos.Y - drawpos.Y, bodypos.X - drawpos.X);
                                                            Vector2 direction = new Vector2();
                                                            direction.X = 35 * (float)Math.Cos(angle);
                                                            direction.Y = 35 * (float)Math.Sin(angle);
                                                            drawpos.X -= direction.X;
                                                            drawpos.Y -= direction.Y;
                                                            // The arrow uses the same source region as the
                                                            // menus' left arrow, rotated by angle and drawn at
                                                            // half opacity.
                                                            spriteBatch.Draw(buttons, drawpos, new Rectangle(79, 96, 54, 102), Color.White * 0.5f, (float)angle, new Vector2(new Rectangle(79, 96, 54, 102).Width / 2, new Rectangle(79, 96, 54, 102).Height / 2),
                                        0.5f, SpriteEffects.None, 1.0f);
                                                        }
                                                    }
                                                    // While vanish is above zero the name tag and body
                                                    // are skipped, but ice, backup and shield effects
                                                    // below are still drawn.
                                                    if (otherPlayers[i].vanish <= 0)
                                                    {
                                                        spriteBatch.DrawString(text, otherPlayers[i].theGamer.Gamertag.ToString(), new Vector2(otherPlayers[i].bodypos.X - text.MeasureString(otherPlayers[i].theGamer.Gamertag.ToString()).X / 2.0f + 2.0f,
                                                   otherPlayers[i].bodypos.Y - 98.0f), Color.Black * 0.5f);
                                                        spriteBatch.DrawString(text, otherPlayers[i].theGamer.Gamertag.ToString(), new Vector2(otherPlayers[i].bodypos.X - text.MeasureString(otherPlayers[i].theGamer.Gamertag.ToString()).X / 2.0f,
                                                  otherPlayers[i].bodypos.Y - 100.0f), Color.YellowGreen * 0.5f);
                                                    }
                                                    if (otherPlayers[i].muzzle_time > 0)
                                                    {
                                                        otherPlayers[i].muzzle_time--;
                                                    }
                                                    // Horizontal movement is judged by comparing the
                                                    // lerped position with the networked one. running
                                                    // steps each moving frame and wraps from 45 back to
                                                    // 5, so the legs frame, running / 5 rounded down,
                                                    // cycles 1 through 8; running 23 gives frame 4.
                                                    if (otherPlayers[i].bodypos.X > relocate.X + 1.0f || otherPlayers[i].bodypos.X < relocate.X - 1.0f)
                                                    {
                                                        otherPlayers[i].running++;
                                                        if (otherPlayers[i].running > 44)
                                                        {
                                                            otherPlayers[i].running = 5;
                                                        }
                                                        otherPlayers[i].mylegs = (otherPlayers[i].running - (otherPlayers[i].running % 5)) / 5;
                                                        // The gun and head bob only when muzzle_time is 0.
                                                        // Below running 30 they rise with running / 5 (gun)
                                                        // and half that (head), so 23 gives 4 and 2; from 30
                                                        // they fall back as 12 − running / 5 and 6 − running
                                                        // / 10.
                                                        if (otherPlayers[i].running < 30 && otherPlayers[i].muzzle_time == 0)
                                                        {
                                                            otherPlayers[i].gunpos.Y = otherPlayers[i].running / 5;
                                                            otherPlayers[i].gunpos.X = otherPlayers[i].running / 5;
                                                            otherPlayers[i].headpos.Y = otherPlayers[i].running / 5 / 2;
                                                            otherPlayers[i].headpos.X = otherPlayers[i].running / 5 / 2;
                                                        }
                                                        else if (otherPlayers[i].muzzle_time == 0)
                                                        {
                                                            otherPlayers[i].gunpos.Y = 12 - otherPlayers[i].running / 5;
                                                            otherPlayers[i].gunpos.X = 12 - otherPlayers[i].running / 5;
                                                            otherPlayers[i].headpos.Y = 6 - otherPlayers[i].running / 5 / 2;
                                                            otherPlayers[i].headpos.X = 6 - otherPlayers[i].running / 5 / 2;
                                                        }
                                                        // muzzle_time pulls the gun back along X to show
                                                        // recoil, both while running and, through the
                                                        // standing position below, while still.
                                                        otherPlayers[i].gunpos.X -= otherPlayers[i].muzzle_time;
                                                    }
                                                    else
                                                    {
                                                        // A standing player resets head offset and legs
                                                        // frame to 0, with the gun offset set only by
                                                        // muzzle_time.
                                                        otherPlayers[i].gunpos = new Vector2(otherPlayers[i].muzzle_time, 0.0f);
                                                        otherPlayers[i].headpos = new Vector2(0.0f, 0.0f);
                                                        otherPlayers[i].mylegs = 0;
                                                    }
                                                    // Vertical movement overrides the legs: frame 10
                                                    // when moving down the screen, frame 9 when moving
                                                    // up.
                                                    if (otherPlayers[i].bodypos.Y >= relocate.Y + 1.0f)
                                                    {
                                                        otherPlayers[i].mylegs = 10;
                                                    }
                                                    else if (otherPlayers[i].bodypos.Y <= relocate.Y - 1.0f)
                                                    {
                                                        otherPlayers[i].mylegs = 9;
                                                    }
                                                    if (otherPlayers[i].vanish <= 0)
                                                    {
                                                        spriteBatch.Draw(legs, new Rectangle((int)otherPlayers[i].bodypos.X, (int)(otherPlayers[i].bodypos.Y + otherPlayers[i].legpos.Y + LEG_Y), legs_rectangles[otherPlayers[i].mylegs].Width, legs_rectangles[otherPlayers[i].mylegs].Height), legs_rectangles[otherPlayers[i].mylegs], Color.White * otherPlayers[i].myblink, otherPlayers[i].legrot,
                                                                new Vector2(legs_rectangles[otherPlayers[i].mylegs].Width / 2, legs_rectangles[otherPlayers[i].mylegs].Height / 2), otherPlayers[i].reverse, 1.0f);
                                                        // Remote bodies use fixed offsets of −1 and −2
                                                        // instead of BODY_X and BODY_Y, and rotate by each
                                                        // player's own bodyrot.
                                                        spriteBatch.Draw(bodies, new Rectangle((int)otherPlayers[i].bodypos.X + -1, (int)otherPlayers[i].bodypos.Y + -2, get_bodies_rectangle(otherPlayers[i].mybody).Width, get_bodies_rectangle(otherPlayers[i].mybody).Height), get_bodies_rectangle(otherPlayers[i].mybody), Color.White * otherPlayers[i].myblink, otherPlayers[i].bodyrot,
                                                               new Vector2(get_bodies_rectangle(otherPlayers[i].mybody).Width / 2, get_bodies_rectangle(otherPlayers[i].mybody).Height / 2), otherPlayers[i].reverse, 1.0f);
                                                        spriteBatch.Draw(heads, new Rectangle((int)(otherPlayers[i].headpos.X + otherPlayers[i].bodypos.X), (int)(otherPlayers[i].headpos.Y + otherPlayers[i].bodypos.Y + HEAD_Y), get_heads_rectangle(otherPlayers[i].myhead).Width, get_heads_rectangle(otherPlayers[i].myhead).Height),
                                                               get_heads_rectangle(otherPlayers[i].myhead), Color.White * otherPlayers[i].myblink, otherPlayers[i].headrot,
                                                               new Vector2(get_heads_rectangle(otherPlayers[i].myhead).Width / 2, get_heads_rectangle(otherPlayers[i].myhead).Height / 2), otherPlayers[i].gun_reverse, 1.0f);
                                                        spriteBatch.Draw(guns, new Rectangle((int)(otherPlayers[i].gunpos.X + otherPlayers[i].bodypos.X), (int)(otherPlayers[i].gunpos.Y + otherPlayers[i].bodypos.Y + GUN_Y), get_guns_rectangle(otherPlayers[i].mygunimage).Width, get_guns_rectangle(otherPlayers[i].mygunimage).Height),
                                                               get_guns_rectangle(otherPlayers[i].mygunimage), Color.White * otherPlayers[i].myblink, otherPlayers[i].gunrot,
                                                               new Vector2(get_guns_rectangle(otherPlayers[i].mygunimage).Width / 2, get_guns_rectangle(otherPlayers[i].mygunimage).Height / 2), otherPlayers[i].gun_reverse, 1.0f);
                                                    }
                                                    // A frozen player gets debris frame 19 stretched to
                                                    // twice the body frame's size over the body, and
                                                    // got_hit is set to 20 whenever it hits 0, which
                                                    // keeps the blink flicker running for the whole
                                                    // freeze.
                                                    if (otherPlayers[i].ice_block > 0)
                                                    {
                                                        if (otherPlayers[i].got_hit == 0)
                                                        {
                                                            otherPlayers[i].got_hit = 20;
                                                        }
                                                        spriteBatch.Draw(debris_texture, new Rectangle((int)(otherPlayers[i].bodypos.X - get_bodies_rectangle(otherPlayers[i].mybody).Width / 2 + get_bodies_rectangle(otherPlayers[i].mybody).Width % 36 / 2), (int)(otherPlayers[i].bodypos.Y - get_bodies_rectangle(otherPlayers[i].mybody).Height), get_bodies_rectangle(otherPlayers[i].mybody).Width * 2, get_bodies_rectangle(otherPlayers[i].mybody).Height * 2), debris_rectangles[19], Color.White * otherPlayers[i].myblink, otherPlayers[i].bodyrot,
                                                                new Vector2(debris_rectangles[19].Width / 2, debris_rectangles[19].Height / 2), otherPlayers[i].reverse, 1.0f);
                                                    }
                                                    // The backup marker floats 100 px above the player
                                                    // at half opacity, flipped vertically when reverse
                                                    // is None.
                                                    if (otherPlayers[i].backup > 0)
                                                    {
                                                        if (otherPlayers[i].reverse == SpriteEffects.None)
                                                        {
                                                            spriteBatch.Draw(debris_texture, new Rectangle((int)otherPlayers[i].bodypos.X, (int)otherPlayers[i].bodypos.Y - 100, debris_rectangles[43].Width, debris_rectangles[43].Height), debris_rectangles[43], Color.White * 0.5f, 0.0f,
                                                            new Vector2(debris_rectangles[43].Width / 2, debris_rectangles[43].Height / 2), SpriteEffects.FlipVertically, 1.0f);
                                                        }
                                                        else
                                                        {
                                                            spriteBatch.Draw(debris_texture, new Rectangle((int)otherPlayers[i].bodypos.X, (int)otherPlayers[i].bodypos.Y - 100, debris_rectangles[43].Width, debris_rectangles[43].Height), debris_rectangles[43], Color.White * 0.5f, 0.0f,
                                                            new Vector2(debris_rectangles[43].Width / 2, debris_rectangles[43].Height / 2), SpriteEffects.None, 1.0f);
                                                        }
                                                    }
                                                    // The shield sits 70 px on the side the gun faces,
                                                    // raised by half the body frame's height and
                                                    // mirrored with gun_reverse.
                                                    if (otherPlayers[i].shield > 0)
                                                    {
                                                        if (otherPlayers[i].gun_reverse == SpriteEffects.None)
                                                        {
                                                            spriteBatch.Draw(debris_texture, new Rectangle((int)(otherPlayers[i].bodypos.X + 70), (int)(otherPlayers[i].bodypos.Y - get_bodies_rectangle(otherPlayers[i].mybody).Height / 2), debris_rectangles[55].Width, debris_rectangles[55].Height), debris_rectangles[55], Color.White, 0.0f,
                                                                    new Vector2(debris_rectangles[55].Width / 2, debris_rectangles[55].Height / 2), otherPlayers[i].gun_reverse, 1.0f);
                                                        }
                                                        else
                                                        {
                                                            spriteBatch.Draw(debris_texture, new Rectangle((int)(otherPlayers[i].bodypos.X - 70), (int)(otherPlayers[i].bodypos.Y - get_bodies_rectangle(otherPlayers[i].mybody).Height / 2), debris_rectangles[55].Width, debris_rectangles[55].Height), debris_rectangles[55], Color.White, 0.0f,
                                                                    new Vector2(debris_rectangles[55].Width / 2, debris_rectangles[55].Height / 2), otherPlayers[i].gun_reverse, 1.0f);
                                                        }
                                                    }
                                                    // Restoring the networked position leaves only
                                                    // old_position carrying the smoothed value, so the
                                                    // next frame lerps toward the true target again.
                                                    otherPlayers[i].bodypos = relocate;
                                                }
                                            }
                                        }
                                    }
                                }
                                if (life > 0)
                                {
                                    // A sword swing adds 0.0628 × 6 × sword_attack_timer radians
                                    // to the gun angle, positive when facing right and negative
                                    // when flipped; a timer of 5 adds about 1.88 radians.
                                    float osgr = gunrot;
                                    if (sword_attack_timer > 0)
                                    {
                                        if (gun_reverse == SpriteEffects.None)
                                        {
                                            osgr += 0.0628f * 6 * sword_attack_timer;
                                        }
                                        else
                                        {
                                            osgr -= 0.0628f * 6 * sword_attack_timer;
                                        }
                                    }
                                    // While vanish_timer is non-zero the local figure is drawn at
                                    // a fixed 33 percent alpha instead of myblink.
                                    if (vanish_timer == 0)
                                    {
                                        spriteBatch.Draw(legs, new Rectangle((int)bodypos.X, (int)(bodypos.Y + legpos.Y + LEG_Y), legs_rectangles[mylegs].Width, legs_rectangles[mylegs].Height), legs_rectangles[mylegs], Color.White * myblink, legrot,
                                    new Vector2(legs_rectangles[mylegs].Width / 2, legs_rectangles[mylegs].Height / 2), reverse, 1.0f);
                                        spriteBatch.Draw(bodies, new Rectangle((int)(bodypos.X + BODY_X), (int)(bodypos.Y + BODY_Y), get_bodies_rectangle(mybody).Width, get_bodies_rectangle(mybody).Height), get_bodies_rectangle(mybody), Color.White * myblink, bodyrot,
                                           new Vector2(get_bodies_rectangle(mybody).Width / 2, get_bodies_rectangle(mybody).Height / 2), reverse, 1.0f);
                                        spriteBatch.Draw(heads, new Rectangle((int)(headpos.X + bodypos.X + head_tilt.X), (int)(headpos.Y + bodypos.Y + HEAD_Y + head_tilt.Y), get_heads_rectangle(myhead).Width, get_heads_rectangle(myhead).Height),
                                           get_heads_rectangle(myhead), Color.White * myblink, headrot,
                                           new Vector2(get_heads_rectangle(myhead).Width / 2, get_heads_rectangle(myhead).Height / 2), gun_reverse, 1.0f);
                                        spriteBatch.Draw(guns, new Rectangle((int)(gunpos.X + bodypos.X), (int)(gunpos.Y + bodypos.Y + GUN_Y), get_guns_rectangle(mygun.image).Width, get_guns_rectangle(mygun.image).Height),
                                           get_guns_rectangle(mygun.image), Color.White * myblink, osgr,
                                           new Vector2(get_guns_rectangle(mygun.image).Width / 2, get_guns_rectangle(mygun.image).Height / 2), gun_reverse, 1.0f);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(legs, new Rectangle((int)bodypos.X, (int)(bodypos.Y + legpos.Y + LEG_Y), legs_rectangles[mylegs].Width, legs_rectangles[mylegs].Height), legs_rectangles[mylegs], Color.White * 0.33f, legrot,
                                    new Vector2(legs_rectangles[mylegs].Width / 2, legs_rectangles[mylegs].Height / 2), reverse, 1.0f);
                                        spriteBatch.Draw(bodies, new Rectangle((int)(bodypos.X + BODY_X), (int)(bodypos.Y + BODY_Y), get_bodies_rectangle(mybody).Width, get_bodies_rectangle(mybody).Height), get_bodies_rectangle(mybody), Color.White * 0.33f, bodyrot,
                                           new Vector2(get_bodies_rectangle(mybody).Width / 2, get_bodies_rectangle(mybody).Height / 2), reverse, 1.0f);
                                        spriteBatch.Draw(heads, new Rectangle((int)(headpos.X + bodypos.X + head_tilt.X), (int)(headpos.Y + bodypos.Y + HEAD_Y + head_tilt.Y), get_heads_rectangle(myhead).Width, get_heads_rectangle(myhead).Height),

                                           get_heads_rectangle(myhead), Color.White * 0.33f, headrot,
                                           new Vector2(get_heads_rectangle(myhead).Width / 2, get_heads_rectangle(myhead).Height / 2), gun_reverse, 1.0f);
                                        spriteBatch.Draw(guns, new Rectangle((int)(gunpos.X + bodypos.X), (int)(gunpos.Y + bodypos.Y + GUN_Y), get_guns_rectangle(mygun.image).Width, get_guns_rectangle(mygun.image).Height),

                                           get_guns_rectangle(mygun.image), Color.White * 0.33f, osgr,
                                           new Vector2(get_guns_rectangle(mygun.image).Width / 2, get_guns_rectangle(mygun.image).Height / 2), gun_reverse, 1.0f);
                                    }
                                }
                                else
                                {
                                    // After death each part is drawn at its own position and rot_
                                    // angle when its draw_ flag is set: index 0 legs, 1 body, 2
                                    // head and 3 gun, all unflipped.
                                    if (draw_[0])
                                    {
                                        spriteBatch.Draw(legs, new Rectangle((int)legpos.X, (int)legpos.Y, legs_rectangles[mylegs].Width, legs_rectangles[mylegs].Height), legs_rectangles[mylegs], Color.White * myblink, rot_[0],
                                        new Vector2(legs_rectangles[mylegs].Width / 2, legs_rectangles[mylegs].Height / 2), SpriteEffects.None, 1.0f);
                                    }
                                    if (draw_[1])
                                    {
                                        spriteBatch.Draw(bodies, new Rectangle((int)bodypos.X, (int)bodypos.Y, get_bodies_rectangle(mybody).Width, get_bodies_rectangle(mybody).Height), get_bodies_rectangle(mybody), Color.White * myblink, rot_[1],
                                       new Vector2(get_bodies_rectangle(mybody).Width / 2, get_bodies_rectangle(mybody).Height / 2), SpriteEffects.None, 1.0f);
                                    }
                                    if (draw_[2])
                                    {
                                        spriteBatch.Draw(heads, new Rectangle((int)headpos.X, (int)headpos.Y, get_heads_rectangle(myhead).Width, get_heads_rectangle(myhead).Height),
                                       get_heads_rectangle(myhead), Color.White * myblink, rot_[2],
                                       new Vector2(get_heads_rectangle(myhead).Width / 2, get_heads_rectangle(myhead).Height / 2), SpriteEffects.None, 1.0f);
                                    }
                                    if (draw_[3])
                                    {
                                        spriteBatch.Draw(guns, new Rectangle((int)gunpos.X, (int)gunpos.Y, get_guns_rectangle(mygun.image).Width, get_guns_rectangle(mygun.image).Height),
                                           get_guns_rectangle(mygun.image), Color.White * myblink, rot_[3],
                                           new Vector2(get_guns_rectangle(mygun.image).Width / 2, get_guns_rectangle(mygun.image).Height / 2), SpriteEffects.None, 1.0f);
                                    }
                                }
                                // The local backup marker and ice and shield effects show only
                                // while alive. The shield here is drawn at bodypos.Y, with no
                                // half-height lift as for remote players.
                                if (backup > 0 && life > 0)
                                {
                                    if (reverse == SpriteEffects.None)
                                    {
                                        spriteBatch.Draw(debris_texture, new Rectangle((int)bodypos.X, (int)bodypos.Y - 100, debris_rectangles[43].Width, debris_rectangles[43].Height), debris_rectangles[43], Color.White * 0.5f, 0.0f,
                                        new Vector2(debris_rectangles[43].Width / 2, debris_rectangles[43].Height / 2), SpriteEffects.FlipVertically, 1.0f);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(debris_texture, new Rectangle((int)bodypos.X, (int)bodypos.Y - 100, debris_rectangles[43].Width, debris_rectangles[43].Height), debris_rectangles[43], Color.White * 0.5f, 0.0f,
                                        new Vector2(debris_rectangles[43].Width / 2, debris_rectangles[43].Height / 2), SpriteEffects.None, 1.0f);
                                    }
                                }
                                if (ice_block > 0 && life > 0)
                                {
                                    spriteBatch.Draw(debris_texture, new Rectangle((int)(bodypos.X - get_bodies_rectangle(mybody).Width / 2 + get_bodies_rectangle(mybody).Width % 36 / 2), (int)(bodypos.Y - get_bodies_rectangle(mybody).Height), get_bodies_rectangle(mybody).Width * 2, get_bodies_rectangle(mybody).Height * 2), debris_rectangles[19], Color.White * myblink, bodyrot,
                                                                new Vector2(debris_rectangles[19].Width / 2, debris_rectangles[19].Height / 2), reverse, 1.0f);
                                }
                                if (shield > 0 && life > 0)
                                {
                                    if (gun_reverse == SpriteEffects.None)
                                    {
                                        spriteBatch.Draw(debris_texture, new Rectangle((int)(bodypos.X + 70), (int)bodypos.Y, debris_rectangles[55].Width, debris_rectangles[55].Height), debris_rectangles[55], Color.White, 0.0f,
                                                new Vector2(debris_rectangles[55].Width / 2, debris_rectangles[55].Height / 2), gun_reverse, 1.0f);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(debris_texture, new Rectangle((int)(bodypos.X - 70), (int)bodypos.Y, debris_rectangles[55].Width, debris_rectangles[55].Height), debris_rectangles[55], Color.White, 0.0f,
                                                new Vector2(debris_rectangles[55].Width / 2, debris_rectangles[55].Height / 2), gun_reverse, 1.0f);
                                    }
                                }
                                if (current_level > 0)
                                {
                                    for (int i = 0; i < zombies.Count(); i++)
                                    {
                                        if (zombies[i].life > 0)
                                        {
                                            // Zombies use the same lerp-and-restore steps as
                                            // remote players, with a fixed body frame 0, gun image
                                            // 24 and legs lifted 8 px.
                                            Vector2 temp_pos = zombies[i].bodypos;
                                            Vector2 temp = Vector2.Lerp(zombies[i].oldpos, zombies[i].bodypos, lerp_amount);
                                            zombies[i].oldpos = temp;
                                            zombies[i].bodypos = temp;
                                            spriteBatch.Draw(legs, new Rectangle((int)temp.X, (int)temp.Y + -8 + LEG_Y, legs_rectangles[zombies[i].legs].Width, legs_rectangles[zombies[i].legs].Height), legs_rectangles[zombies[i].legs], Color.White, 0.0f,
                                                        new Vector2(legs_rectangles[zombies[i].legs].Width / 2, legs_rectangles[zombies[i].legs].Height / 2), zombies[i].reverse, 1.0f);
                                            spriteBatch.Draw(bodies, new Rectangle((int)(temp.X + BODY_X), (int)(temp.Y + BODY_Y), get_bodies_rectangle(0).Width, get_bodies_rectangle(0).Height), get_bodies_rectangle(0), Color.White, 0.0f,
                                                new Vector2(get_bodies_rectangle(0).Width / 2, get_bodies_rectangle(0).Height / 2), zombies[i].reverse, 1.0f);
                                            spriteBatch.Draw(heads, new Rectangle((int)temp.X, (int)temp.Y + HEAD_Y, get_heads_rectangle(zombies[i].head).Width, get_heads_rectangle(zombies[i].head).Height),
                                               get_heads_rectangle(zombies[i].head), Color.White, 0.0f,
                                               new Vector2(get_heads_rectangle(zombies[i].head).Width / 2, get_heads_rectangle(zombies[i].head).Height / 2), zombies[i].reverse, 1.0f);
                                            spriteBatch.Draw(guns, new Rectangle((int)temp.X, (int)temp.Y + GUN_Y, get_guns_rectangle(24).Width, get_guns_rectangle(24).Height),
                                               get_guns_rectangle(24), Color.White, 0.0f,
                                               new Vector2(get_guns_rectangle(24).Width / 2, get_guns_rectangle(24).Height / 2), zombies[i].reverse, 1.0f);
                                            zombies[i].bodypos = temp_pos;
                                        }
                                    }
                                }
                                for (int i = 0; i < bullet.Count(); i++)
                                {
                                    if (bullet[i].active)
                                    {
                                        // Type 5 bullets are drawn at 33 percent alpha. Other
                                        // types draw fully until timer drops to 30, then fade as
                                        // timer × 0.03, so a timer of 20 gives 0.6.
                                        if (bullet[i].type != 5)
                                        {
                                            if (bullet[i].timer > 30)
                                            {
                                                spriteBatch.Draw(bullets, new Rectangle((int)bullet[i].pos.X, (int)bullet[i].pos.Y, bullets_rectangles[bullet[i].type].Width, bullets_rectangles[bullet[i].type].Height), bullets_rectangles[bullet[i].type], Color.White, bullet[i].rot,
                                            new Vector2(bullets_rectangles[bullet[i].type].Width / 2, bullets_rectangles[bullet[i].type].Height / 2), bullet[i].reverse, 1.0f);
                                            }
                                            else
                                            {
                                                spriteBatch.Draw(bullets, new Rectangle((int)bullet[i].pos.X, (int)bullet[i].pos.Y, bullets_rectangles[bullet[i].type].Width, bullets_rectangles[bullet[i].type].Height), bullets_rectangles[bullet[i].type], Color.White * (bullet[i].timer * 3 * 0.01f), bullet[i].rot,
                                          new Vector2(bullets_rectangles[bullet[i].type].Width / 2, bullets_rectangles[bullet[i].type].Height / 2), bullet[i].reverse, 1.0f);

                                            }
                                        }
                                        else
                                        {
                                            spriteBatch.Draw(bullets, new Rectangle((int)bullet[i].pos.X, (int)bullet[i].pos.Y, bullets_rectangles[bullet[i].type].Width, bullets_rectangles[bullet[i].type].Height), bullets_rectangles[bullet[i].type], Color.White * 0.33f, bullet[i].rot,
                                                new Vector2(bullets_rectangles[bullet[i].type].Width / 2, bullets_rectangles[bullet[i].type].Height / 2), bullet[i].reverse, 1.0f);

                                        }
                                    }
                                }
                                for (int i = 0; i < blood.Count(); i++)
                                {
                                    if (blood[i].active)
                                    {
                                        // Blood alpha is fading × 0.01, so a fading of 100 is
                                        // opaque and 0 is invisible.
                                        spriteBatch.Draw(bloods, new Rectangle((int)blood[i].pos.X, (int)blood[i].pos.Y, bloods_rectangles[blood[i].myrectangle].Width, bloods_rectangles[blood[i].myrectangle].Height), bloods_rectangles[blood[i].myrectangle], Color.White * (blood[i].fading * 0.01f), blood[i].rot,
                                            new Vector2(bloods_rectangles[blood[i].myrectangle].Width / 2, bloods_rectangles[blood[i].myrectangle].Height / 2), blood[i].reverse, 1.0f);
                                    }
                                }
                                for (int i = 0; i < debris.Count(); i++)
                                {
                                    if (debris[i].active)
                                    {
                                        // Debris frame 56 stays at 33 percent while
                                        // smokescreen_timer runs, and Draw clears its active flag
                                        // once fading reaches 0, though it is still drawn that
                                        // frame. Without the smokescreen it fades like other
                                        // debris.
                                        if (debris[i].myrectangle == 56)
                                        {
                                            if (smokescreen_timer > 0)
                                            {
                                                if (debris[i].fading <= 0)
                                                {
                                                    debris[i].active = false;
                                                    debris[i].fading = 0;
                                                }
                                                spriteBatch.Draw(debris_texture, new Rectangle((int)debris[i].pos.X, (int)debris[i].pos.Y, debris_rectangles[debris[i].myrectangle].Width, debris_rectangles[debris[i].myrectangle].Height), debris_rectangles[debris[i].myrectangle], Color.White * 0.33f, debris[i].rot,
                                            new Vector2(debris_rectangles[debris[i].myrectangle].Width / 2, debris_rectangles[debris[i].myrectangle].Height / 2), debris[i].reverse, 1.0f);
                                            }
                                            else
                                            {
                                                spriteBatch.Draw(debris_texture, new Rectangle((int)debris[i].pos.X, (int)debris[i].pos.Y, debris_rectangles[debris[i].myrectangle].Width, debris_rectangles[debris[i].myrectangle].Height), debris_rectangles[debris[i].myrectangle], Color.White * (debris[i].fading * 0.01f), debris[i].rot,
                                                new Vector2(debris_rectangles[debris[i].myrectangle].Width / 2, debris_rectangles[debris[i].myrectangle].Height / 2), debris[i].reverse, 1.0f);
                                            }
                                        }
                                        else
                                        {
                                            spriteBatch.Draw(debris_texture, new Rectangle((int)debris[i].pos.X, (int)debris[i].pos.Y, debris_rectangles[debris[i].myrectangle].Width, debris_rectangles[debris[i].myrectangle].Height), debris_rectangles[debris[i].myrectangle], Color.White * (debris[i].fading * 0.01f), debris[i].rot,
                                            new Vector2(debris_rectangles[debris[i].myrectangle].Width / 2, debris_rectangles[debris[i].myrectangle].Height / 2), debris[i].reverse, 1.0f);
                                        }
                                    }
                                }
                                // The red overlay's alpha is (100 − life) × 0.01, so life 75 gives
                                // 0.25 and any life of 0 or below covers the view fully.
                                if (life < 100)
                                {
                                    spriteBatch.Draw(redscreen, new Rectangle((int)top_left.X, (int)top_left.Y, 800, 500), Color.Red * ((100 - life) * 0.01f));
                                }
                                for (int i = 0; i < popups.Count(); i++)
                                {
                                    // Popup fonts step by lifespan: above 90 uses text, 81–90
                                    // popup1, 71–80 popup2, 31–70 popup3, then popup2 at 80
                                    // percent, popup1 at 60 percent and text at 40 percent. Each
                                    // layer is black at −2, white at +2 and the popup colour on
                                    // top.
                                    if (popups[i].lifespan > 0)
                                    {
                                        if (popups[i].lifespan > 90)
                                        {
                                            spriteBatch.DrawString(text, popups[i].text, new Vector2(popups[i].pos.X - text.MeasureString(popups[i].text).X / 2.0f - 2.0f, popups[i].pos.Y - 2.0f), Color.Black);
                                            spriteBatch.DrawString(text, popups[i].text, new Vector2(popups[i].pos.X - text.MeasureString(popups[i].text).X / 2.0f + 2.0f, popups[i].pos.Y + 2.0f), Color.White);
                                            spriteBatch.DrawString(text, popups[i].text, new Vector2(popups[i].pos.X - text.MeasureString(popups[i].text).X / 2.0f, popups[i].pos.Y), popups[i].color);
                                        }
                                        else if (popups[i].lifespan > 80)
                                        {
                                            spriteBatch.DrawString(popup1, popups[i].text, new Vector2(popups[i].pos.X - popup1.MeasureString(popups[i].text).X / 2.0f - 2.0f, popups[i].pos.Y - 2.0f), Color.Black);
                                            spriteBatch.DrawString(popup1, popups[i].text, new Vector2(popups[i].pos.X - popup1.MeasureString(popups[i].text).X / 2.0f + 2.0f, popups[i].pos.Y + 2.0f), Color.White);
                                            spriteBatch.DrawString(popup1, popups[i].text, new Vector2(popups[i].pos.X - popup1.MeasureString(popups[i].text).X / 2.0f, popups[i].pos.Y), popups[i].color);
                                        }
                                        else if (popups[i].lifespan > 70)
                                        {
                                            spriteBatch.DrawString(popup2, popups[i].text, new Vector2(popups[i].pos.X - popup2.MeasureString(popups[i].text).X / 2.0f - 2.0f, popups[i].pos.Y - 2.0f), Color.Black);
                                            spriteBatch.DrawString(popup2, popups[i].text, new Vector2(popups[i].pos.X - popup2.MeasureString(popups[i].text).X / 2.0f + 2.0f, popups[i].pos.Y + 2.0f), Color.White);
                                            spriteBatch.DrawString(popup2, popups[i].text, new Vector2(popups[i].pos.X - popup2.MeasureString(popups[i].text).X / 2.0f, popups[i].pos.Y), popups[i].color);
                                        }
                                        else if (popups[i].lifespan > 30)
                                        {
                                            spriteBatch.DrawString(popup3, popups[i].text, new Vector2(popups[i].pos.X - popup3.MeasureString(popups[i].text).X / 2.0f - 2.0f, popups[i].pos.Y - 2.0f), Color.Black);
                                            spriteBatch.DrawString(popup3, popups[i].text, new Vector2(popups[i].pos.X - popup3.MeasureString(popups[i].text).X / 2.0f + 2.0f, popups[i].pos.Y + 2.0f), Color.White);
                                            spriteBatch.DrawString(popup3, popups[i].text, new Vector2(popups[i].pos.X - popup3.MeasureString(popups[i].text).X / 2.0f, popups[i].pos.Y), popups[i].color);
                                        }
                                        else if (popups[i].lifespan > 20)
                                        {
                                            spriteBatch.DrawString(popup2, popups[i].text, new Vector2(popups[i].pos.X - popup2.MeasureString(popups[i].text).X / 2.0f - 2.0f, popups[i].pos.Y - 2.0f), Color.Black * 0.8f);
                                            spriteBatch.DrawString(popup2, popups[i].text, new Vector2(popups[i].pos.X - popup2.MeasureString(popups[i].text).X / 2.0f + 2.0f, popups[i].pos.Y + 2.0f), Color.White * 0.8f);
                                            spriteBatch.DrawString(popup2, popups[i].text, new Vector2(popups[i].pos.X - popup2.MeasureString(popups[i].text).X / 2.0f, popups[i].pos.Y), popups[i].color * 0.8f);
                                        }
                                        else if (popups[i].lifespan > 10)
                                        {
                                            spriteBatch.DrawString(popup1, popups[i].text, new Vector2(popups[i].pos.X - popup1.MeasureString(popups[i].text).X / 2.0f - 2.0f, popups[i].pos.Y - 2.0f), Color.Black * 0.6f);
                                            spriteBatch.DrawString(popup1, popups[i].text, new Vector2(popups[i].pos.X - popup1.MeasureString(popups[i].text).X / 2.0f + 2.0f, popups[i].pos.Y + 2.0f), Color.White * 0.6f);
                                            spriteBatch.DrawString(popup1, popups[i].text, new Vector2(popups[i].pos.X - popup1.MeasureString(popups[i].text).X / 2.0f, popups[i].pos.Y), popups[i].color * 0.6f);
                                        }
                                        else
                                        {
                                            spriteBatch.DrawString(text, popups[i].text, new Vector2(popups[i].pos.X - text.MeasureString(popups[i].text).X / 2.0f - 2.0f, popups[i].pos.Y - 2.0f), Color.Black * 0.4f);
                                            spriteBatch.DrawString(text, popups[i].text, new Vector2(popups[i].pos.X - text.MeasureString(popups[i].text).X / 2.0f + 2.0f, popups[i].pos.Y + 2.0f), Color.White * 0.4f);
                                            spriteBatch.DrawString(text, popups[i].text, new Vector2(popups[i].pos.X - text.MeasureString(popups[i].text).X / 2.0f, popups[i].pos.Y), popups[i].color * 0.4f);
                                        }
                                    }
                                }
                                // The XP bar frame is 200 × 20 at top_left + (126, 70), since
                                // xp_bar_offset lifts every HUD row by 40 px.
                                int xp_bar_offset = 40;
                                spriteBatch.Draw(blue, new Rectangle((int)(top_left.X + 126.0f), (int)(top_left.Y + 110.0f - xp_bar_offset), 200, 20), Color.Black * 0.75f);
                                spriteBatch.DrawString(text2, "XP", new Vector2((int)(top_left.X + 77.0f), (int)(top_left.Y + 92.0f - xp_bar_offset)), Color.Yellow);
                                spriteBatch.DrawString(text2, "XP", new Vector2((int)(top_left.X + 75.0f), (int)(top_left.Y + 90.0f - xp_bar_offset)), Color.Purple);
                                float xp_percent = 0.0f;
                                // The fill width is xp_percent × 2 pixels, so the full 200 px is
                                // 100 percent: xp 150 of level_max 600 gives 25 and a 50 px fill.
                                // Past the last entry of level_max, xp_percent stays 0 and the bar
                                // is empty.
                                if (level < level_max.Count())
                                {
                                    xp_percent = 100L * xp / level_max[level];
                                }
                                // While xp_flash_timer runs it counts down here and the fill is
                                // drawn yellow, turning green for its last eight counts, before
                                // returning to purple at 0.
                                if (xp_flash_timer == 0)
                                {
                                    spriteBatch.Draw(purple, new Rectangle((int)(top_left.X + 126.0f), (int)(top_left.Y + 110.0f - xp_bar_offset), (int)xp_percent * 2, 20), Color.White * 0.75f);
                                    spriteBatch.Draw(purple, new Rectangle((int)(top_left.X + 126.0f), (int)(top_left.Y + 115.0f - xp_bar_offset), (int)xp_percent * 2, 10), Color.White * 0.85f);
                                }
                                else
                                {
                                    xp_flash_timer--;
                                    if (xp_flash_timer < 8)
                                    {
                                        spriteBatch.Draw(blue, new Rectangle((int)(top_left.X + 126.0f), (int)(top_left.Y + 110.0f - xp_bar_offset), (int)xp_percent * 2, 20), Color.Green * 0.75f);
                                        spriteBatch.Draw(blue, new Rectangle((int)(top_left.X + 126.0f), (int)(top_left.Y + 115.0f - xp_bar_offset), (int)xp_percent * 2, 10), Color.Green * 0.85f);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 126.0f), (int)(top_left.Y + 110.0f - xp_bar_offset), (int)xp_percent * 2, 20), Color.White * 0.75f);
                                        spriteBatch.Draw(yellow, new Rectangle((int)(top_left.X + 126.0f), (int)(top_left.Y + 115.0f - xp_bar_offset), (int)xp_percent * 2, 10), Color.White * 0.85f);
                                    }
                                }
                                // The level label is layered: dark orange 2 px lower, orange on
                                // top, centred on the bar at x top_left + 226.
                                spriteBatch.DrawString(text, "Level " + level, new Vector2((int)(top_left.X + 226.0f - text.MeasureString("Level " + level).X / 2.0f), (int)(top_left.Y + 102.0f - xp_bar_offset)), Color.DarkOrange);
                                spriteBatch.DrawString(text, "Level " + level, new Vector2((int)(top_left.X + 226.0f - text.MeasureString("Level " + level).X / 2.0f), (int)(top_left.Y + 100.0f - xp_bar_offset)), Color.Orange);
                                // Guns other than id 1 show one icon per round in rows of five, 5
                                // px apart and 10 px between rows; round 7 sits 10 px right and 10
                                // px down. Each icon uses bullets_rectangles[mygun.id], stretched
                                // twice as wide and four times as tall.
                                if (mygun.id != 1)
                                {
                                    for (int i = 0; i < ammo; i++)
                                    {
                                        spriteBatch.Draw(bullets, new Rectangle((int)top_left.X + 610 + ((i % 5)) * 5, (int)top_left.Y + 75 + ((i - (i % 5)) / 5) * 10, bullets_rectangles[mygun.id].Width * 2, bullets_rectangles[mygun.id].Height * 4), bullets_rectangles[mygun.id], Color.White * 0.85f, 0.0f,
                                                 new Vector2(bullets_rectangles[mygun.id].Width / 2, bullets_rectangles[mygun.id].Height / 2), SpriteEffects.None, 1.0f);
                                    }

                                }
                                // Special icons turn gray while their cooldown is non-zero.
                                // Specials sit at x 500 and 550 on the row at y 75, and perks sit
                                // at the same x positions on the row at y 125.
                                if (special1 != -1)
                                {
                                    if (special1_cooldown == 0)
                                    {
                                        draw_special(special1, new Vector2((int)top_left.X + 500, (int)top_left.Y + 75), Color.White, true);
                                    }
                                    else
                                    {
                                        draw_special(special1, new Vector2((int)top_left.X + 500, (int)top_left.Y + 75), Color.Gray, true);
                                    }

                                }
                                if (special2 != -1)
                                {
                                    if (special2_cooldown == 0)
                                    {
                                        draw_special(special2, new Vector2((int)top_left.X + 550, (int)top_left.Y + 75), Color.White, true);
                                    }
                                    else
                                    {
                                        draw_special(special2, new Vector2((int)top_left.X + 550, (int)top_left.Y + 75), Color.Gray, true);
                                    }

                                }
                                if (perk1 != -1)
                                {
                                    draw_perk(perk1, new Vector2((int)top_left.X + 500, (int)top_left.Y + 125), true);
                                }
                                if (perk2 != -1)
                                {
                                    draw_perk(perk2, new Vector2((int)top_left.X + 550, (int)top_left.Y + 125), true);
                                }
                                // Medal art is placed at x top_left + 400 and lowered by
                                // medal_timer, only when check_for_medal returns true.
                                if (check_for_medal())
                                {
                                    draw_medal(current_medal, new Vector2(top_left.X + 400, top_left.Y + medal_timer));
                                }
                                draw_xp_que();
                                // show_level is cleared every frame after the XP queue has been
                                // drawn.
                                show_level = 0;
                                if (life <= 0)
                                {
                                    // The respawn text waits until the scattered body part is no
                                    // longer drawn. Negative levels show the respawning_in
                                    // countdown; zombie games say respawn waits for the level end.
                                    if (!draw_[1])
                                    {
                                        if (current_level < 0)
                                        {
                                            spriteBatch.DrawString(text2, "Respawning in: " + respawning_in, new Vector2((int)top_left.X + 400 - text2.MeasureString("Respawning in: " + respawning_in).X / 2 + 4, (int)top_left.Y + 180 + 4),
                                        Color.Red);
                                            spriteBatch.DrawString(text2, "Respawning in: " + respawning_in, new Vector2((int)top_left.X + 400 - text2.MeasureString("Respawning in: " + respawning_in).X / 2 + 2, (int)top_left.Y + 180 + 2),
                                        Color.Yellow);
                                            spriteBatch.DrawString(text2, "Respawning in: " + respawning_in, new Vector2((int)top_left.X + 400 - text2.MeasureString("Respawning in: " + respawning_in).X / 2, (int)top_left.Y + 180),
                                             Color.Orange);
                                        }
                                        else
                                        {
                                            spriteBatch.DrawString(text2, "Will Respawn at Level End", new Vector2((int)top_left.X + 400 - text2.MeasureString("Will Respawn at Level End").X / 2 + 4, (int)top_left.Y + 180 + 4),
                                        Color.Red);
                                            spriteBatch.DrawString(text2, "Will Respawn at Level End", new Vector2((int)top_left.X + 400 - text2.MeasureString("Will Respawn at Level End").X / 2 + 2, (int)top_left.Y + 180 + 2),
                                        Color.Yellow);
                                            spriteBatch.DrawString(text2, "Will Respawn at Level End", new Vector2((int)top_left.X + 400 - text2.MeasureString("Will Respawn at Level End").X / 2, (int)top_left.Y + 180),
                                             Color.Orange);
                                        }
                                    }
                                }
                                else
                                {
                                    // The scoreboard is tied to the live state of the Back button,
                                    // so it shows only while Back is held, over a half-dark view
                                    // with the mode title at top.
                                    if (current.Buttons.Back == ButtonState.Pressed)
                                    {
                                        spriteBatch.Draw(black, new Rectangle((int)top_left.X, (int)top_left.Y, 800, 500), Color.White * 0.5f);
                                        if (current_level < 0 && current_level > -4)
                                        {
                                            spriteBatch.DrawString(text, "Slaughter (50 Kills)", new Vector2((int)top_left.X + 400 - text.MeasureString("Slaughter (50 Kills)").X / 2, (int)top_left.Y + 30),
                                                Color.White);
                                        }
                                        else if (current_level < -3 && current_level >= -6)
                                        {
                                            spriteBatch.DrawString(text, "Flag King (200 Points)", new Vector2((int)top_left.X + 400 - text.MeasureString("Flag King (200 Points)").X / 2, (int)top_left.Y + 30),
                                                  Color.White);
                                        }
                                        else
                                        {
                                            spriteBatch.DrawString(text, "Zombies Level " + current_level, new Vector2((int)top_left.X + 400 - text.MeasureString("Zombies Level " + current_level).X / 2, (int)top_left.Y + 30),
                                                  Color.White);

                                        }
                                        // The in-match scoreboard is built from the same entries
                                        // and sorted the same way as the post-match lobby list,
                                        // then laid out in two columns relative to top_left.
                                        List<scorelist> temp = new List<scorelist>();
                                        scorelist newone;
                                        // Without a signed-in gamer the local player has no name
                                        // to list.
                                        if (myGamer != null)
                                        {
                                            newone.name = myGamer.Gamertag.ToString();
                                            newone.score = mykills;
                                            temp.Add(newone);
                                        }
                                        for (int i = 0; i < otherPlayers.Count(); i++)
                                        {
                                            if (otherPlayers[i] != null)
                                            {
                                                newone.name = otherPlayers[i].theGamer.Gamertag.ToString();
                                                newone.score = otherPlayers[i].kills;
                                                temp.Add(newone);
                                            }
                                        }
                                        bool done_sorting = false;
                                        bool sorted = false;
                                        while (!done_sorting)
                                        {
                                            sorted = false;
                                            for (int i = 0; i < temp.Count(); i++)
                                            {
                                                if (sorted)
                                                {
                                                    break;
                                                }
                                                for (int k = 0; k < temp.Count(); k++)
                                                {
                                                    if (i == k)
                                                    {
                                                        continue;
                                                    }
                                                    if (i > k)
                                                    {
                                                        if (temp[i].score > temp[k].score)
                                                        {
                                                            newone = temp[i];
                                                            temp[i] = temp[k];
                                                            temp[k] = newone;
                                                            sorted = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (!sorted)
                                            {
                                                done_sorting = true;
                                                break;
                                            }
                                        }
                                        // Positions add top_left so the two columns follow the
                                        // view; index 8 and later start the right column at y
                                        // top_left + 130.
                                        for (int i = 0; i < temp.Count(); i++)
                                        {
                                            if (i < 8)
                                            {
                                                spriteBatch.DrawString(text, temp[i].name + ": " + temp[i].score, new Vector2((int)top_left.X + 200 - text.MeasureString(temp[i].name + ": " + temp[i].score).X / 2,
                                             (int)top_left.Y + 100 + i * 30), Color.White);
                                            }
                                            else
                                            {
                                                spriteBatch.DrawString(text, temp[i].name + ": " + temp[i].score, new Vector2((int)top_left.X + 600 - text.MeasureString(temp[i].name + ": " + temp[i].score).X / 2,
                                            (int)top_left.Y + 100 + (i - 7) * 30), Color.White);

                                            }
                                        }

                                    }
                                }
                                // The quit dialog shows when back_to_main_menu is set and no other
                                // prompt is open: a red title bar, a Yes/No bar and two button
                                // icons beside the choices.
                                if (!prompt_me && back_to_main_menu)
                                {
                                    spriteBatch.Draw(black, new Rectangle((int)top_left.X + 200, (int)top_left.Y + 100, 400, 200), Color.White);
                                    spriteBatch.Draw(yellow, new Rectangle((int)top_left.X + 205, (int)top_left.Y + 105, 390, 40), Color.White * 0.75f);
                                    spriteBatch.DrawString(text, "Quit?", new Vector2((int)(top_left.X + 300), (int)(top_left.Y + 105)),
                                        Color.Red);
                                    spriteBatch.Draw(black, new Rectangle((int)top_left.X + 200, (int)top_left.Y + 160, 400, 70), Color.White);
                                    spriteBatch.Draw(yellow, new Rectangle((int)top_left.X + 205, (int)top_left.Y + 165, 390, 60), Color.White * 0.75f);
                                    spriteBatch.DrawString(text, "Yes", new Vector2((int)(top_left.X + 315), (int)(top_left.Y + 180)),
                                       Color.Red);
                                    spriteBatch.DrawString(text, "No", new Vector2((int)(top_left.X + 455), (int)(top_left.Y + 180)),
                                        Color.Red);
                                    spriteBatch.Draw(buttons, new Rectangle((int)top_left.X + 256, (int)top_left.Y + 165, 56, 56), new Rectangle(127, 0, 93, 93), Color.White);
                                    spriteBatch.Draw(buttons, new Rectangle((int)top_left.X + 500, (int)top_left.Y + 165, 56, 56), new Rectangle(254, 0, 93, 93), Color.White);
                                }
                                // While leaving for the menu, the fade covers the view at top_left
                                // with alpha menu_transition × 0.01.
                                if (menu_transition > 0 && back_to_main_menu)
                                {
                                    spriteBatch.Draw(black, new Rectangle((int)top_left.X, (int)top_left.Y, 800, 500), Color.White * (menu_transition * 0.01f));
                                }
                            }
                        }
                    }
                }
            }
            // This single End flushes whichever batch the chosen branch opened, so a new branch
            // must call Begin exactly once.
            spriteBatch.End();
            // base.Draw runs after the batch is flushed, so the framework's drawable components
            // render after this frame's sprites.
            base.Draw(gameTime);
        }
    }
}
