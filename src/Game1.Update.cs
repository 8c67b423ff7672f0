/*
 * Runs one frame of the game, and only one screen's logic runs per frame because the state flags
 * and counters are checked as a chain of exclusive branches. Until a gamepad presses A nothing
 * runs; that pad becomes myIndex for the rest of the session. Next the code waits for loadThread,
 * then drives a storage save/load state machine through is_saving, saveThread and the Guide. Once
 * that machine is idle, control goes to the first matching screen: planet pick, head spin,
 * character select, main menu, session join, session search, session browser, or the in-match
 * branch, which exchanges packets, runs or mirrors zombies, applies specials, movement, firing and
 * bullet hits, and ages particles. Every path ends by pumping networkSession.Update and copying
 * this frame's pad state into old, which each pressed-this-frame test compares against.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using LocalNetworkGamer = Microsoft.Xna.Framework.Net.LocalNetworkGamer;

namespace blockops {
    public partial class Game1 : Game {
        /// <summary>
        /// Only the in-match branch sits inside try blocks that swallow exceptions. An exception
        /// there skips the rest of that branch for the frame, but the trailing session pump, the
        /// old = current copy and base.Update still run. Exceptions in the menu, select and browser
        /// branches are not caught here.
        /// </summary>
        protected override void Update(GameTime gameTime) {
            // Until a pad is claimed, only the trailing network pump and the old-state copy run.
            // The four checks go in pad order and each also tests !thePlayer, so if several pads
            // press A in the same frame the lowest-numbered one wins. For example, pads Two and
            // Four pressed together give myIndex = PlayerIndex.Two, and the checks for pads Three
            // and Four are skipped.
            if (!thePlayer) {
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && !thePlayer) {
                    myIndex = PlayerIndex.One;
                    thePlayer = true;
                }
                if (GamePad.GetState(PlayerIndex.Two).Buttons.A == ButtonState.Pressed && !thePlayer) {
                    myIndex = PlayerIndex.Two;
                    thePlayer = true;
                }
                if (GamePad.GetState(PlayerIndex.Three).Buttons.A == ButtonState.Pressed && !thePlayer) {
                    myIndex = PlayerIndex.Three;
                    thePlayer = true;
                }
                if (GamePad.GetState(PlayerIndex.Four).Buttons.A == ButtonState.Pressed && !thePlayer) {
                    myIndex = PlayerIndex.Four;
                    thePlayer = true;
                }
                // This block runs in the same frame as the claim, once. The signed-in profile on
                // the claimed pad is read here, before loading starts.
                if (thePlayer) {
                    // myGamer is assigned only for a profile that is signed in to Live, is not a
                    // guest and may join online sessions. Otherwise this code leaves it
                    // unassigned. Later online features are gated on myGamer not being null: the
                    // storage selector request, the find-match menu entry, and every packet read
                    // or write.
                    if (Gamer.SignedInGamers[myIndex] != null) {
                        // You can do cool stuff with the gamer, here !
                        if (Gamer.SignedInGamers[myIndex].IsSignedInToLive &&
                            !Gamer.SignedInGamers[myIndex].IsGuest &&
                            Gamer.SignedInGamers[myIndex].Privileges.AllowOnlineSessions) {
                            myGamer = Gamer.SignedInGamers[myIndex];
                        }
                    }

                    // ask_once arms the one-time sign-in check that runs after loading. loading =
                    // 1 starts the loading phase. This method only advances loading from 2 to 3,
                    // when loadThread reports LoadingDone.
                    ask_once = true;
                    loading = 1;
                }
            } else {
                // A loading value below 3 means content is not ready, and no screen logic runs. At
                // 1 nothing happens here. At 2 the method polls loadThread.LoadingDone each frame
                // and only then calls Load_Stuff and marks loading finished, so Load_Stuff runs
                // exactly once.
                if (loading < 3) {
                    if (loading == 2) {
                        if (loadThread.LoadingDone) {
                            Load_Stuff();
                            loading = 3;
                        }
                    }
                } else {
                    // opening the guide stops media
                    //  do not make everything stop for this reason
                    //   only re-confirm those floating headers
                    if (Guide.IsVisible) {
                        // ask_once is set on every frame the Guide is open while no online profile
                        // has been captured. The block below consumes it in the same frame and
                        // shows the sign-in pane only when the Guide is hidden.
                        if (myGamer == null) {
                            ask_once = true;
                        }
                    }

                    if (ask_once) {
                        // The sign-in pane opens only when no profile at all is signed in on the
                        // claimed pad and the Guide is not already showing. It asks for one pane,
                        // online profiles only. know_device is cleared so the idle branch may
                        // request a storage device again once a usable profile exists.
                        if (Gamer.SignedInGamers[myIndex] == null &&
                            !Guide.IsVisible) {
                            Guide.ShowSignIn(1, true);
                            know_device = false;
                        }

                        // ask_once is cleared whether or not the pane opened, so each arming gives
                        // at most one attempt.
                        ask_once = false;
                    }

                    // is_saving has three states. 0 means storage work was requested, 1 means it
                    // is being worked through here, and 2 means idle. Only at 2 does the else
                    // branch run the screens, so any value below 2 freezes every screen while
                    // storage is busy. Both storage paths below end by setting 2.
                    if (is_saving < 2) {
                        if (is_saving == 1) {
                            // saveThread.result holds the IAsyncResult of the storage device
                            // selector. Every step in this block reads it, so both the save and
                            // load paths need it non-null and need know_device, which records that
                            // a selector was requested for the current profile.
                            if (saveThread.result != null && know_device) {
                                // A save waits until the selector has finished. It then needs no
                                // save or load already running, a remembered device that is still
                                // connected, and I_ASKED clear. DoSaveGame runs first on this
                                // thread, then saveThread.Save runs on a new thread with Content
                                // and the device. saveOngoing blocks a second start until the
                                // completion check below clears it.
                                if (GameSaveRequested && saveThread.result.IsCompleted) {
                                    if (!saveOngoing && Remember_Device != null && Remember_Device.IsConnected &&
                                        !I_ASKED) {
                                        DoSaveGame();
                                        ThreadStart doSave = delegate { saveThread.Save(Content, Remember_Device); };
                                        new Thread(doSave).Start();
                                        saveOngoing = true;
                                    } else {
                                        // If any save condition fails, the remembered device is
                                        // forgotten, the selector result is dropped and ask_once
                                        // re-runs the sign-in check. With know_device false, the
                                        // idle branch can open a fresh selector later. The save
                                        // itself is not retried.
                                        know_device = false;
                                        Remember_Device = null;
                                        saveThread.result = null;
                                        ask_once = true;
                                    }

                                    // The save request flag is cleared on both outcomes, so a
                                    // failed request does not loop.
                                    GameSaveRequested = false;
                                }

                                // For a load, the selector result has already completed, so
                                // WaitOne returns at once. EndShowSelector then yields the chosen
                                // device, and the wait handle is closed. The device is remembered
                                // and the load thread started only when the device is non-null and
                                // connected, so a null result leaves Remember_Device null and no
                                // load runs.
                                if (GameLoadRequested && saveThread.result.IsCompleted) {
                                    saveThread.result.AsyncWaitHandle.WaitOne();
                                    var device = StorageDevice.EndShowSelector(saveThread.result);
                                    saveThread.result.AsyncWaitHandle.Close();

                                    if (!saveOngoing && device != null && device.IsConnected) {
                                        Remember_Device = device;
                                        ThreadStart doLoad = delegate { saveThread.Load(Content, Remember_Device); };
                                        new Thread(doLoad).Start();
                                        saveOngoing = true;
                                    }

                                    // The load request is cleared even when no usable device came
                                    // back. The check below then decides whether storage is
                                    // finished.
                                    GameLoadRequested = false;
                                }

                                // Storage finishes when the worker reports LoadingDone or
                                // SavingDone, no save or load request is pending, and the selector
                                // is absent or done. Loaded data is applied with DoLoadGame only
                                // after a load, the machine returns to idle, and saveOngoing and
                                // I_ASKED are cleared so a later save can start.
                                if ((saveThread.LoadingDone || saveThread.SavingDone) &&
                                    !GameSaveRequested && !GameLoadRequested && (saveThread.result == null ||
                                                                                 saveThread.result.IsCompleted)) {
                                    if (saveThread.LoadingDone) {
                                        DoLoadGame();
                                    }

                                    is_saving = 2;
                                    saveOngoing = false;
                                    I_ASKED = false;
                                }

                                // A finished selector with no remembered device, while the Guide
                                // is closed, sets I_ASKED and returns to idle. With I_ASKED set, a
                                // later save request falls into the branch that forgets the device
                                // and re-arms sign-in rather than saving. The completion check
                                // above clears I_ASKED again.
                                if (know_device && Remember_Device == null && !Guide.IsVisible &&
                                    saveThread.result.IsCompleted) {
                                    I_ASKED = true;
                                    is_saving = 2;
                                }
                            } else {
                                // the new save/load way
                                is_saving = 2;
                            }
                        }
                    } else {
                        // Idle storage state: the first time an online profile exists with no
                        // device known and the Guide hidden, the storage selector opens for the
                        // claimed pad. is_saving drops to 0 and a load is requested, so storage
                        // work takes over and the screens pause. know_device is set so the
                        // selector is not reopened on the following frames.
                        if (thePlayer) {
                            if (myGamer != null && !know_device && !Guide.IsVisible) {
                                if (!Guide.IsVisible) {
                                    is_saving = 0;
                                    GameLoadRequested = true;
                                    saveThread.result = StorageDevice.BeginShowSelector(myIndex, null, null);
                                }

                                know_device = true;
                                GameLoadRequested = true;
                            }
                        }

                        // current is read once per frame and old is updated only at the end of
                        // Update. Each test written as current Pressed with old Released therefore
                        // fires on the frame a button goes down, and holding the button fires
                        // once.
                        current = GamePad.GetState(myIndex);

                        // Music changes are requested by setting new_music and switch_music, which
                        // the menu and match code below both do. Here the current song stops and
                        // songs[new_music] starts on repeat, once per request, because
                        // switch_music is cleared first.
                        if (switch_music) {
                            switch_music = false;
                            MediaPlayer.Stop();
                            MediaPlayer.Play(songs[new_music]);
                            MediaPlayer.IsRepeating = true;
                        }

                        update_sound_timer();

                        // Trial Mode - for the Xbox Marketplace
                        if (is_trial) {
                            // In trial mode updateTrial takes the whole frame, and none of the
                            // screens below run.
                            updateTrial(gameTime);
                        } else {
                            // sick is a penalty that counts down one unit per second of game time.
                            // sick_timer gathers elapsed seconds, and each time it reaches 1 a
                            // second is taken off both. For example, sick = 50, set when quitting
                            // a running online zombie match, reaches 0 after about 50 seconds. The
                            // menu refuses its find-match entry while sick is above 0.
                            if (sick != 0) {
                                sick_timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                                if (sick_timer >= 1) {
                                    sick_timer--;
                                    sick--;
                                }

                                // The clamp also zeroes sick_timer, so a leftover fraction does
                                // not carry into the next penalty.
                                if (sick <= 0) {
                                    sick_timer = 0;
                                    sick = 0;
                                }
                            }

                            // Planet-pick screen. arrow_bounce steps every frame and wraps from
                            // 101 back to 0, giving a repeating 0..100 value.
                            if (planet_pick) {
                                arrow_bounce++;
                                if (arrow_bounce > 100) {
                                    arrow_bounce = 0;
                                }

                                // Backing out: menu_transition climbs one per frame and reaches
                                // 100 after up to 100 frames. Control then passes to the main menu
                                // with the transition at 100. back_to_main_menu stays set, so the
                                // menu branch counts it back down and only then accepts input.
                                if (back_to_main_menu) {
                                    menu_transition++;
                                    if (menu_transition >= 100) {
                                        menu_transition = 100;
                                        menu = true;
                                        planet_pick = false;
                                        game_start = false;
                                    }
                                } else {
                                    // Starting a match uses the same 100-frame ramp. When it
                                    // completes, the planet pick state is cleared and the level is
                                    // chosen before the match is built.
                                    if (game_start) {
                                        menu_transition++;
                                        if (menu_transition >= 100) {
                                            menu_transition = 0;
                                            planet_pick = false;
                                            game_start = false;
                                            // Reset_Before_Next_Area runs before the new level
                                            // number is chosen. Level_Setup, Start_Level_Stats and
                                            // CreateSession follow once current_level holds the
                                            // new value.
                                            Reset_Before_Next_Area();

                                            // Planet 0 draws its level from R.Next(-3, 0) and
                                            // planet 1 from R.Next(-6, -3). Planet 2 is level 1.
                                            // Later code treats levels -3 to -1 as the kill race,
                                            // -6 to -4 as flag mode, and positive levels as zombie
                                            // mode. Any other planet_select leaves current_level
                                            // unchanged.
                                            switch (planet_select) {
                                                case 0:
                                                    current_level = R.Next(-3, 0);
                                                    break;
                                                case 1:
                                                    current_level = R.Next(-6, -3);
                                                    break;
                                                case 2:
                                                    current_level = 1;
                                                    break;
                                            }

                                            Level_Setup();
                                            Start_Level_Stats();
                                            CreateSession();
                                        }
                                    }

                                    // Entering the screen, menu_transition counts down from
                                    // wherever it stands to 0. Input is ignored until it gets
                                    // there, so a button held from the previous screen cannot act
                                    // during the slide.
                                    if (!game_start && menu_transition > 0) {
                                        menu_transition--;
                                        if (menu_transition <= 0) {
                                            menu_transition = 0;
                                        }
                                    } else if (!game_start) {
                                        // A or Start begins the start ramp only for a full
                                        // (non-trial) game with an online profile. The planet
                                        // whose name is "Zombies" can be started in either case.
                                        // Any other pick is ignored.
                                        if ((current.Buttons.A == ButtonState.Pressed &&
                                             old.Buttons.A == ButtonState.Released ||
                                             current.Buttons.Start == ButtonState.Pressed &&
                                             old.Buttons.Start == ButtonState.Released)) {
                                            if ((!Guide.IsTrialMode && myGamer != null) ||
                                                planet_name[planet_select] == "Zombies") {
                                                game_start = true;
                                            }
                                        }

                                        // B starts the slide back to the main menu handled at the
                                        // top of this screen.
                                        if (current.Buttons.B == ButtonState.Pressed &&
                                            old.Buttons.B == ButtonState.Released) {
                                            back_to_main_menu = true;
                                        }

                                        // Left and right share one edge test for the D-pad and the
                                        // left stick. The stick counts as a press on the frame it
                                        // crosses the 0.24 threshold, so holding it moves the
                                        // selection once. The index is clamped to
                                        // 0..planets_rectangles.Count()-1 with no wrap.
                                        if (current.DPad.Left == ButtonState.Pressed &&
                                            old.DPad.Left == ButtonState.Released ||
                                            current.ThumbSticks.Left.X <= -0.24f &&
                                            old.ThumbSticks.Left.X > -0.24f) {
                                            if (planet_select > 0) {
                                                planet_select--;
                                            }
                                        }

                                        if (current.DPad.Right == ButtonState.Pressed &&
                                            old.DPad.Right == ButtonState.Released ||
                                            current.ThumbSticks.Left.X >= 0.24f &&
                                            old.ThumbSticks.Left.X < 0.24f) {
                                            if (planet_select < planets_rectangles.Count() - 1) {
                                                planet_select++;
                                            }
                                        }
                                    }
                                }
                            } else if (spinRandomHead) {
                                // Head spin: headspintimer counts down one per frame from
                                // headspintimermax. While it is 0 or above, each multiple of 30
                                // plays sound 9 and takes a new pickhead from R.Next(0,
                                // costumes.Count()). If the timer started at 91, rolls would land
                                // at 90, 60, 30 and 0.
                                headspintimer--;

                                if (headspintimer >= 0 && headspintimer % 30 == 0) {
                                    sounds[9].Play();
                                    pickhead = R.Next(0, costumes.Count());
                                } else if (headspintimer <= -50) {
                                    spinRandomHead = false;
                                    currentscreen = "pick";
                                    costumes[pickhead] = true;
                                    money--;
                                    myhead = pickhead + 9;
                                }
                            } else if (character_select) {
                                // Character-select screen. It uses the same arrow counter and
                                // 100-frame back-out ramp as planet pick.
                                arrow_bounce++;
                                if (arrow_bounce > 100) {
                                    arrow_bounce = 0;
                                }

                                if (back_to_main_menu) {
                                    menu_transition++;
                                    if (menu_transition >= 100) {
                                        // Leaving this screen sets menu_select to 2 so the menu
                                        // reopens on the entry that leads here. When a storage
                                        // device is known, a save is queued by setting
                                        // GameSaveRequested and dropping is_saving to 0, which
                                        // pauses all screens until the storage machine finishes.
                                        menu_select = 2;
                                        menu_transition = 100;
                                        menu = true;
                                        character_select = false;
                                        game_start = false;
                                        // since I don't have the pick body feature yet
                                        bodypos = new Vector2(250, 150);
                                        if (know_device) {
                                            GameSaveRequested = true;
                                            is_saving = 0;
                                        }
                                    }
                                } else {
                                    // Input waits for the slide-in to finish. select, left and
                                    // right are decided once per frame and at most one is set, in
                                    // that priority. Pressing A while pushing the stick therefore
                                    // only selects.
                                    if (menu_transition > 0) {
                                        menu_transition--;
                                        if (menu_transition <= 0) {
                                            menu_transition = 0;
                                        }
                                    } else {
                                        bool right = false;
                                        bool left = false;
                                        bool select = false;

                                        if ((current.Buttons.A == ButtonState.Pressed &&
                                             old.Buttons.A == ButtonState.Released ||
                                             current.Buttons.Start == ButtonState.Pressed &&
                                             old.Buttons.Start == ButtonState.Released)) {
                                            select = true;
                                        } else {
                                            if (current.DPad.Left == ButtonState.Pressed &&
                                                old.DPad.Left == ButtonState.Released ||
                                                current.ThumbSticks.Left.X <= -0.24f &&
                                                old.ThumbSticks.Left.X > -0.24f) {
                                                left = true;
                                            } else {
                                                if (current.DPad.Right == ButtonState.Pressed &&
                                                    old.DPad.Right == ButtonState.Released ||
                                                    current.ThumbSticks.Left.X > 0.24f &&
                                                    old.ThumbSticks.Left.X < 0.24f) {
                                                    right = true;
                                                }
                                            }
                                        }

                                        // figure out which screen on character selection you are on
                                        if (currentscreen == "pick") {
                                            // On the row list, unlock_select_row chooses a
                                            // category: 0 gun, 1 and 2 perk slots, 3 and 4 special
                                            // slots, 5 head. Selecting a row opens its sub-screen
                                            // by name. Each non-gun, non-head row seeds its
                                            // preview index from the equipped item and uses 0 when
                                            // the slot is empty (-1), so the preview always points
                                            // at a real entry.
                                            if (select) {
                                                if (unlock_select_row == 5) {
                                                    currentscreen = "pickcostume";
                                                }

                                                if (unlock_select_row == 0) {
                                                    currentscreen = "pickgun";
                                                }

                                                if (unlock_select_row == 1) {
                                                    // set our draw model for preview
                                                    unlock_select_perk1 = perk1;
                                                    if (unlock_select_perk1 == -1) {
                                                        unlock_select_perk1 = 0;
                                                    }

                                                    currentscreen = "pickperk1";
                                                }

                                                if (unlock_select_row == 2) {
                                                    currentscreen = "pickperk2";
                                                    unlock_select_perk2 = perk2;
                                                    if (unlock_select_perk2 == -1) {
                                                        unlock_select_perk2 = 0;
                                                    }
                                                }

                                                if (unlock_select_row == 3) {
                                                    currentscreen = "pickspecial1";
                                                    unlock_select_special1 = special1;
                                                    if (unlock_select_special1 == -1) {
                                                        unlock_select_special1 = 0;
                                                    }
                                                }

                                                if (unlock_select_row == 4) {
                                                    currentscreen = "pickspecial2";
                                                    unlock_select_special2 = special2;
                                                    if (unlock_select_special2 == -1) {
                                                        unlock_select_special2 = 0;
                                                    }
                                                }
                                            }

                                            // Row movement is clamped to 0..5 with no wrap.
                                            if (left) {
                                                if (unlock_select_row > 0) {
                                                    unlock_select_row--;
                                                }
                                            }

                                            if (right) {
                                                if (unlock_select_row < 5) {
                                                    unlock_select_row++;
                                                }
                                            }

                                            // B or Start on the row list starts the slide back to
                                            // the main menu. A is tested first, so Start selects a
                                            // row instead when it is pressed on the same frame
                                            // as... rather, Start sets both select and this
                                            // back-out, because select and the back-out test read
                                            // the same button.
                                            if (current.Buttons.B == ButtonState.Pressed &&
                                                old.Buttons.B == ButtonState.Released ||
                                                current.Buttons.Start == ButtonState.Pressed &&
                                                old.Buttons.Start == ButtonState.Released) {
                                                back_to_main_menu = true;
                                            }
                                        } else {
                                            // Inside a sub-screen, A confirms and returns to the
                                            // row list. What confirming does depends on the row.
                                            // The gun row has no confirm step because it changes
                                            // the gun directly while browsing.
                                            if (select) {
                                                // head
                                                currentscreen = "pick";

                                                // Head row: nothing happens if the previewed head is
                                                // already worn. pickhead equal to costumes.Count()
                                                // is the extra slot past the last costume and means
                                                // head 0. An owned costume is worn as pickhead + 9.
                                                // A locked one, with money left, starts the head
                                                // spin instead, which rolls its own head rather than
                                                // keeping the previewed one.
                                                if (unlock_select_row == 5) {
                                                    // head unlocks
                                                    if (myhead != pickhead + 9) {
                                                        if (pickhead == costumes.Count()) {
                                                            myhead = 0;
                                                        } else {
                                                            if (costumes[pickhead]) {
                                                                myhead = pickhead + 9;
                                                            } else if (money > 0) {
                                                                spinRandomHead = true;
                                                                headspintimer = headspintimermax;
                                                                pickhead = R.Next(0, costumes.Count());
                                                            }
                                                        }
                                                    }
                                                }

                                                // perks
                                                if (unlock_select_row == 1) {
                                                    // Perk slot 1: a perk already in either slot cannot
                                                    // be chosen again, which keeps the two slots
                                                    // distinct. An owned perk is equipped at once. A
                                                    // locked one costs one unlock point and is then
                                                    // owned and equipped. With no unlock points the
                                                    // choice is ignored and the slot keeps its old perk.
                                                    if (perk1 != unlock_select_perk1 && perk2 != unlock_select_perk1) {
                                                        if (perk_unlocks[unlock_select_perk1]) {
                                                            perk1 = unlock_select_perk1;
                                                        } else {
                                                            if (unlocks > 0) {
                                                                perk_unlocks[unlock_select_perk1] = true;
                                                                unlocks--;
                                                                perk1 = unlock_select_perk1;
                                                            }
                                                        }
                                                    }
                                                }

                                                // Perk slot 2 follows the same rules with
                                                // unlock_select_perk2, including the check against
                                                // both slots.
                                                if (unlock_select_row == 2) {
                                                    // perks
                                                    if (perk1 != unlock_select_perk2 && perk2 != unlock_select_perk2) {
                                                        if (perk_unlocks[unlock_select_perk2]) {
                                                            perk2 = unlock_select_perk2;
                                                        } else {
                                                            if (unlocks > 0) {
                                                                perk_unlocks[unlock_select_perk2] = true;
                                                                unlocks--;
                                                                perk2 = unlock_select_perk2;
                                                            }
                                                        }
                                                    }
                                                }

                                                // special 1
                                                if (unlock_select_row == 3) {
                                                    // Special slot 1 follows the perk rules against
                                                    // special_unlocks. A special in either slot cannot
                                                    // be picked twice, and locked ones cost one shared
                                                    // unlock point.
                                                    if (special1 != unlock_select_special1 &&
                                                        special2 != unlock_select_special1) {
                                                        if (special_unlocks[unlock_select_special1]) {
                                                            special1 = unlock_select_special1;
                                                        } else {
                                                            if (unlocks > 0) {
                                                                special_unlocks[unlock_select_special1] = true;
                                                                unlocks--;
                                                                special1 = unlock_select_special1;
                                                            }
                                                        }
                                                    }
                                                }

                                                // special 2
                                                if (unlock_select_row == 4) {
                                                    // Special slot 2 follows the same rules with
                                                    // unlock_select_special2. Perks and specials draw on
                                                    // the same unlocks counter.
                                                    if (special1 != unlock_select_special2 &&
                                                        special2 != unlock_select_special2) {
                                                        if (special_unlocks[unlock_select_special2]) {
                                                            special2 = unlock_select_special2;
                                                        } else {
                                                            if (unlocks > 0) {
                                                                special_unlocks[unlock_select_special2] = true;
                                                                unlocks--;
                                                                special2 = unlock_select_special2;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // if (on costumes section (on heads)
                                            if (unlock_select_row == 5) {
                                                // The head preview cycles pickhead over
                                                // 0..costumes.Count() inclusive, one more value than
                                                // there are costumes, wrapping at both ends. For
                                                // example, with 4 costumes, left from 0 goes to 4
                                                // (head 0) and right from 4 goes back to 0.
                                                if (left) {
                                                    pickhead--;
                                                    if (pickhead < 0) {
                                                        pickhead = costumes.Count();
                                                    }
                                                } else {
                                                    if (right) {
                                                        pickhead++;
                                                        if (pickhead > costumes.Count()) {
                                                            pickhead = 0;
                                                        }
                                                    }
                                                }
                                            }

                                            // Guns
                                            if (unlock_select_row == 0) {
                                                // The gun row changes mygun.id itself, cycling
                                                // through 0, 1 and 2 and wrapping both ways: left
                                                // adds one, right subtracts one. For example, left
                                                // from 2 gives 0 and right from 0 gives 2. After
                                                // each change get_gun_ammo_max and
                                                // get_gun_attributes_to_reload refresh the gun's
                                                // figures for the new id.
                                                if (left) {
                                                    mygun.id++;
                                                    if (mygun.id > 2) {
                                                        mygun.id = 0;
                                                    }
                                                    if (mygun.id < 0) {
                                                        mygun.id = 2;
                                                    }
                                                    get_gun_ammo_max(mygun.id);
                                                    get_gun_attributes_to_reload(mygun.id);
                                                } else {
                                                    if (right) {
                                                        mygun.id--;
                                                        if (mygun.id > 2) {
                                                            mygun.id = 0;
                                                        }
                                                        if (mygun.id < 0) {
                                                            mygun.id = 2;
                                                        }
                                                        get_gun_ammo_max(mygun.id);
                                                        get_gun_attributes_to_reload(mygun.id);
                                                    }
                                                }
                                            }

                                            // perks
                                            if (unlock_select_row == 1) {
                                                // Perk previews wrap over 0..perks.Count()-1. With
                                                // 12 perks, left from 0 gives 11 and right from 11
                                                // gives 0.
                                                if (left) {
                                                    unlock_select_perk1--;
                                                    if (unlock_select_perk1 < 0) {
                                                        unlock_select_perk1 = perks.Count() - 1;
                                                    }
                                                } else {
                                                    if (right) {
                                                        unlock_select_perk1++;
                                                        if (unlock_select_perk1 > perks.Count() - 1) {
                                                            unlock_select_perk1 = 0;
                                                        }
                                                    }
                                                }
                                            }

                                            // The second perk slot wraps the same way over the
                                            // same perks list.
                                            if (unlock_select_row == 2) {
                                                if (left) {
                                                    unlock_select_perk2--;
                                                    if (unlock_select_perk2 < 0) {
                                                        unlock_select_perk2 = perks.Count() - 1;
                                                    }
                                                } else {
                                                    if (right) {
                                                        unlock_select_perk2++;
                                                        if (unlock_select_perk2 > perks.Count() - 1) {
                                                            unlock_select_perk2 = 0;
                                                        }
                                                    }
                                                }
                                            }

                                            // specials
                                            if (unlock_select_row == 3) {
                                                // Special previews wrap over 0..specials.Count()-1,
                                                // the same way as perks.
                                                if (left) {
                                                    unlock_select_special1--;
                                                    if (unlock_select_special1 < 0) {
                                                        unlock_select_special1 = specials.Count() - 1;
                                                    }
                                                } else {
                                                    if (right) {
                                                        unlock_select_special1++;
                                                        if (unlock_select_special1 > specials.Count() - 1) {
                                                            unlock_select_special1 = 0;
                                                        }
                                                    }
                                                }
                                            }

                                            // The second special slot wraps over the same specials
                                            // list.
                                            if (unlock_select_row == 4) {
                                                if (left) {
                                                    unlock_select_special2--;
                                                    if (unlock_select_special2 < 0) {
                                                        unlock_select_special2 = specials.Count() - 1;
                                                    }
                                                } else {
                                                    if (right) {
                                                        unlock_select_special2++;
                                                        if (unlock_select_special2 > specials.Count() - 1) {
                                                            unlock_select_special2 = 0;
                                                        }
                                                    }
                                                }
                                            }

                                            // B or Start leaves the sub-screen without confirming.
                                            // Perk, special and head choices stay as they were.
                                            // The gun row has already changed mygun.id, so leaving
                                            // keeps the new gun.
                                            if (current.Buttons.B == ButtonState.Pressed &&
                                                old.Buttons.B == ButtonState.Released ||
                                                current.Buttons.Start == ButtonState.Pressed &&
                                                old.Buttons.Start == ButtonState.Released) {
                                                currentscreen = "pick";
                                            }
                                        }
                                    }
                                }
                            } else if (menu) {
                                // Main menu. Entry 2 of menu_options is the one that opens
                                // character select in the switch below. Its label is rebuilt every
                                // frame to show pending unlock points and money, for example
                                // "Market (2) (1)", and goes back to plain when both are 0.
                                if (unlocks > 0 || money > 0) {
                                    menu_options[2] = "Market (" + unlocks + ") (" + money + ")";
                                } else {
                                    menu_options[2] = "Market";
                                }

                                // in case you look at health reports during match
                                vault_inv = false;
                                // Sitting on the menu resets in-match state every frame: overlay
                                // flags, the otherPlayers slots, hit, death and win flags, the
                                // boss bar, respawn and facing. Nothing from a finished match
                                // carries into the next one.
                                selected_for_upgrade = 0;

                                // in case you leave while in anvil screen
                                anvil_screen = false;

                                int i;

                                // Every other-player slot is nulled, not disposed, so a new match
                                // starts with an empty roster.
                                for (i = 0; i < otherPlayers.Count(); i++) {
                                    otherPlayers[i] = null;
                                }

                                prompt_me = false;
                                got_hit = 0;
                                game_over = false;
                                respawning_in = 0;
                                boss_bar = false;
                                boss_life = 0;
                                myblink = 100;
                                foundPlayers = 0;
                                reverse = SpriteEffects.None;
                                gun_reverse = SpriteEffects.None;
                                you_win = false;
                                unlocked = false;

                                // Track 0 is the menu track. If a match left another track queued,
                                // the switch back is requested once, because new_music is zeroed
                                // here.
                                if (new_music != 0) {
                                    switch_music = true;
                                    new_music = 0;
                                }

                                // so that messages watching on the big screen TVs don't linger
                                if (back_to_main_menu) {
                                    // With back_to_main_menu set, the menu slides in.
                                    // menu_transition falls by one each frame. At 0 the five
                                    // broadcast message slots are emptied and the flag drops,
                                    // which enables menu input. R.Next picks a new random_tip
                                    // index on every frame of the slide, so the one kept is the
                                    // last pick.
                                    menu_transition--;
                                    if (menu_transition <= 0) {
                                        for (i = 0; i < 5; i++) {
                                            mpmessages[i] = "";
                                            mpmessage_life = 0;
                                        }

                                        back_to_main_menu = false;
                                    }

                                    random_tip = R.Next(0, tips.Count());
                                } else {
                                    // A positive menu_transition outside the slide-in means an
                                    // entry was chosen, because the A handler below sets it to 1.
                                    // It then climbs one per frame to 100, and at 100 the chosen
                                    // entry's action runs.
                                    if (menu_transition > 0) {
                                        if (menu_transition < 100) {
                                            menu_transition++;
                                        }

                                        // The action runs once because each case leaves the menu
                                        // or restarts the slide-in. A pending host_left notice
                                        // holds the transition at 100 until it is cleared. The
                                        // roster is emptied again before any new mode starts.
                                        if (menu_transition >= 100 && !host_left) {
                                            for (i = 0; i < otherPlayers.Count(); i++) {
                                                otherPlayers[i] = null;
                                            }

                                            switch (menu_select) {
                                                case 0:
                                                    // Entry 0 opens planet pick at the first planet.
                                                    game_start = false;
                                                    planet_pick = true;
                                                    planet_select = 0;
                                                    menu = false;
                                                    break;
                                                case 1:
                                                    // new join thread
                                                    game_start = false;
                                                    planet_pick = false;
                                                    menu = false;
                                                    game_type = "find match";
                                                    finding_matches = 0;
                                                    break;
                                                case 2:
                                                    game_start = false;
                                                    // Entry 2 opens character select with every preview
                                                    // index seeded from the equipped item. An empty slot
                                                    // (-1) previews entry 0.
                                                    character_select = true;

                                                    // set our draw models for preview
                                                    unlock_select_perk1 = perk1;
                                                    unlock_select_perk2 = perk2;
                                                    unlock_select_special1 = special1;
                                                    unlock_select_special2 = special2;

                                                    if (unlock_select_perk1 == -1) {
                                                        unlock_select_perk1 = 0;
                                                    }
                                                    if (unlock_select_perk2 == -1) {
                                                        unlock_select_perk2 = 0;
                                                    }
                                                    if (unlock_select_special1 == -1) {
                                                        unlock_select_special1 = 0;
                                                    }
                                                    if (unlock_select_special2 == -1) {
                                                        unlock_select_special2 = 0;
                                                    }

                                                    menu = false;
                                                    break;
                                                case 3:
                                                    // Entry 3 ends the game through Game.Exit.
                                                    Exit();
                                                    break;
                                                case 4:
                                                    // Entry 4 calls reset_game, restarts the label
                                                    // animation and slides straight back into the menu.
                                                    // It also queues a save when a storage device is
                                                    // known, so the reset is written out.
                                                    menu_letter = 0;
                                                    menu_dir = "right";

                                                    // so menu slides back into main menu mode
                                                    back_to_main_menu = true;
                                                    // Starting the slide-in at 95 instead of 100 brings
                                                    // the menu back five frames sooner.
                                                    menu_transition = 95;
                                                    reset_game();

                                                    if (know_device) {
                                                        GameSaveRequested = true;
                                                        is_saving = 0;
                                                    }
                                                    break;
                                            }
                                        }
                                    }

                                    // menu_letter animates the highlighted label at five ticks per
                                    // character. It runs right until the character index
                                    // (menu_letter - menu_letter % 5) / 5 passes the last
                                    // character, then runs left down to -4 and turns again. For
                                    // "Market" (6 characters) it turns at menu_letter 30, which is
                                    // index 6, and restarts from 29.
                                    try {
                                        if (menu_dir == "right") {
                                            menu_letter++;
                                            if ((menu_letter - menu_letter % 5) / 5 >
                                                menu_options[menu_select].Length - 1) {
                                                menu_dir = "left";
                                                menu_letter = menu_options[menu_select].Length * 5 - 1;
                                            }
                                        } else {
                                            menu_letter--;
                                            if (menu_letter <= -4) {
                                                menu_dir = "right";
                                            }
                                        }
                                    } catch {
                                        // If indexing menu_options with menu_select throws, the
                                        // selection and the animation fall back to entry 0 moving
                                        // right.
                                        menu_select = 0;
                                        menu_letter = 0;
                                        menu_dir = "right";
                                    }

                                    // menu_decision loops from 0 to 99. Once per loop, when it
                                    // equals 20, a new idle lean target is drawn for
                                    // the menu character.
                                    menu_decision++;
                                    if (menu_decision > 99) {
                                        menu_decision = 0;
                                    }
                                    if (menu_decision == 20) {
                                        // The menu character's lean target is R.Next(-50, 50) ×
                                        // 0.1; a draw of 40 gives 4.0. Head and gun ease toward 5%
                                        // and 7% of the target at 0.01 per frame, so a target of
                                        // 4.0 moves the head toward 0.20 and the gun toward 0.28.
                                        menu_rot_target = R.Next(-50, 50) * 0.1f;
                                    }

                                    if (headrot < menu_rot_target * 0.05f) {
                                        headrot += 0.01f;
                                    }
                                    if (headrot > menu_rot_target * 0.05f) {
                                        headrot -= 0.01f;
                                    }

                                    if (gunrot < menu_rot_target * 0.07f) {
                                        gunrot += 0.01f;
                                    }
                                    if (gunrot > menu_rot_target * 0.07f) {
                                        gunrot -= 0.01f;
                                    }

                                    // The menu character is pinned at x 250 and slides 10 px per
                                    // frame toward y = 150 + 110 × menu_select, so entries are 110
                                    // px apart. Entry 3, for example, sits at y 480. Before the
                                    // slide, y is clamped to 0..500.
                                    bodypos.X = 250;

                                    if (bodypos.Y < 0) {
                                        bodypos.Y = 0;
                                    }

                                    if (bodypos.Y > 500) {
                                        bodypos.Y = 500;
                                    }

                                    if (bodypos.Y < menu_select * 110 + 150) {
                                        bodypos.Y += 10;
                                    }

                                    if (bodypos.Y > menu_select * 110 + 150) {
                                        bodypos.Y -= 10;
                                    }

                                    // running is the walk-cycle counter. After the first pass it
                                    // loops from 44 back to 5. The leg frame is running / 5
                                    // rounded down, so frames 1 to 8 repeat.
                                    running++;
                                    if (running > 44) {
                                        running = 5;
                                    }

                                    mylegs = (running - running % 5) / 5;

                                    // While muzzle_time is 0, gun and head bob outward as running
                                    // rises below 30 and come back from 30 on. For example,
                                    // running 40 gives a gun offset of 12 - 8 = 4 and a head
                                    // offset of 6 - 4 = 2.
                                    if (running < 30 && muzzle_time == 0) {
                                        gunpos.Y = running / 5;
                                        gunpos.X = running / 5;

                                        headpos.Y = running / 5 / 2;
                                        headpos.X = running / 5 / 2;
                                    } else {
                                        if (muzzle_time == 0) {
                                            gunpos.Y = 12 - running / 5;
                                            gunpos.X = 12 - running / 5;

                                            headpos.Y = 6 - running / 5 / 2;
                                            headpos.X = 6 - running / 5 / 2;
                                        }
                                    }

                                    // Menu input works only when the menu has settled (transition
                                    // 0) and no host-left notice is up. Down moves to the next
                                    // entry, clamped to the last one.
                                    if (menu_transition == 0) {
                                        if (
                                            !host_left && ((current.DPad.Down == ButtonState.Pressed &&
                                                            old.DPad.Down == ButtonState.Released ||
                                                            current.ThumbSticks.Left.Y <= -0.24f &&
                                                            old.ThumbSticks.Left.Y > -0.24f) &&
                                                           menu_select < menu_options.Count() - 1)) {
                                            // Each move restarts the label animation, resets body
                                            // and leg frames, and restores the head and gun saved
                                            // in saveThread.Save_Data. Changes made during a match
                                            // are undone, and the gun's ammo maximum is refreshed
                                            // for the restored gun.
                                            menu_letter = 0;
                                            menu_dir = "right";
                                            menu_select++;
                                            mybody = 0;
                                            mylegs = 0;
                                            myhead = saveThread.Save_Data.head;
                                            mygun.id = saveThread.Save_Data.gnum;
                                            get_gun_ammo_max(mygun.id);
                                        }

                                        // Up moves to the previous entry, clamped to 0, with the
                                        // same resets as moving down.
                                        if (
                                            !host_left && ((current.DPad.Up == ButtonState.Pressed &&
                                                            old.DPad.Up == ButtonState.Released ||
                                                            current.ThumbSticks.Left.Y > 0.24f &&
                                                            old.ThumbSticks.Left.Y < 0.24f) &&
                                                           menu_select > 0)) {
                                            menu_letter = 0;
                                            menu_dir = "right";
                                            menu_select--;
                                            mybody = 0;
                                            mylegs = 0;
                                            myhead = saveThread.Save_Data.head;
                                            mygun.id = saveThread.Save_Data.gnum;
                                            get_gun_ammo_max(mygun.id);
                                        }

                                        if (!host_left && (current.Buttons.A == ButtonState.Pressed &&
                                                           old.Buttons.A == ButtonState.Released ||
                                                           current.Buttons.Start == ButtonState.Pressed &&
                                                           old.Buttons.Start == ButtonState.Released)) {
                                            // wait_on_A swallows one A or Start press. After that,
                                            // presses work normally.
                                            if (wait_on_A) {
                                                wait_on_A = false;
                                            } else {
                                                // Entry 1, the online search, is refused without an
                                                // online profile or while the sick penalty runs.
                                                // Otherwise menu_transition becomes 1, which starts
                                                // the slide out handled above.
                                                if (!(menu_select == 1 &&
                                                      (myGamer == null || sick > 0))) {
                                                    menu_transition++;
                                                }
                                            }
                                        }
                                    }

                                    // While host_left is set the menu ignores other input. A or
                                    // Start clears the notice and returns the cursor to entry 0.
                                    if (host_left) {
                                        if ((current.Buttons.A == ButtonState.Pressed &&
                                             old.Buttons.A == ButtonState.Released ||
                                             current.Buttons.Start == ButtonState.Pressed &&
                                             old.Buttons.Start == ButtonState.Released)) {
                                            menu_letter = 0;
                                            menu_select = 0;
                                            host_left = false;
                                        }
                                    }
                                }
                            } else if (joining_match < 2) {
                                // joining_match below 2 selects the join branch, and it acts only
                                // at 1. The join uses the session chosen in the browser.
                                if (joining_match == 1) {
                                    try {
                                        // A successful join hooks session events before the
                                        // browser list is disposed. game_type becomes "open" and
                                        // the menu state is cleared. The level comes from the
                                        // session's property 0, so the joiner builds the host's
                                        // level.
                                        networkSession =
                                            NetworkSession.Join(availableSessions[selectedSessionIndex]);

                                        HookSessionEvents();
                                        availableSessions.Dispose();
                                        availableSessions = null;
                                        game_type = "open";
                                        menu_transition = 0;
                                        menu = false;
                                        planet_pick = false;
                                        game_start = false;
                                        Reset_Before_Next_Area();
                                        current_level = networkSession.SessionProperties[0].Value;
                                        Level_Setup();
                                        show_level = 250;
                                        Start_Level_Stats();
                                    } catch (NetworkSessionJoinException) {
                                        // On NetworkSessionJoinException the list is disposed,
                                        // finding_matches goes back to 0 for a fresh search, and
                                        // fail_find is set.
                                        availableSessions.Dispose();
                                        availableSessions = null;
                                        finding_matches = 0;
                                        fail_find = true;
                                    }

                                    // joining_match ends at 2 on either outcome, so each selection
                                    // is attempted once.
                                    joining_match = 2;
                                }
                            } else if (finding_matches < 2) {
                                // finding_matches below 2 selects the search branch, and it works
                                // only at 1. NetworkSession.Find is synchronous, so this frame
                                // waits until results arrive. It asks for player-match sessions
                                // for one local gamer with no property filter.
                                if (finding_matches == 1) {
                                    NetworkSessionProperties properties = new NetworkSessionProperties();

                                    availableSessions = NetworkSession.Find(
                                        NetworkSessionType.PlayerMatch,
                                        1,
                                        null
                                        );


                                    // The browser starts on the first result. Setting
                                    // finding_matches to 2 ensures the search runs once, and
                                    // fail_find from an earlier failed join is cleared.
                                    selectedSessionIndex = 0;
                                    finding_matches = 2;
                                    fail_find = false;
                                }
                            } else if (game_type == "find match") {
                                // Session browser, reached once the search is done while game_type
                                // is still "find match". With results, left and right move
                                // selectedSessionIndex, clamped to the list.
                                if (availableSessions.Count > 0) {
                                    arrow_bounce++;
                                    if (arrow_bounce > 100) {
                                        arrow_bounce = 0;
                                    }

                                    if (current.DPad.Left == ButtonState.Pressed &&
                                        old.DPad.Left == ButtonState.Released ||
                                        current.ThumbSticks.Left.X <= -0.24f &&
                                        old.ThumbSticks.Left.X > -0.24f) {
                                        if (selectedSessionIndex > 0) {
                                            selectedSessionIndex--;
                                        }
                                    }

                                    if (current.DPad.Right == ButtonState.Pressed &&
                                        old.DPad.Right == ButtonState.Released ||
                                        current.ThumbSticks.Left.X >= 0.24f &&
                                        old.ThumbSticks.Left.X <= 0.24f) {
                                        if (selectedSessionIndex < availableSessions.Count - 1) {
                                            selectedSessionIndex++;
                                        }
                                    }

                                    // A picks the highlighted session only if it has an open
                                    // public slot. Setting joining_match to 0 makes the join
                                    // branch above take over on the next frames.
                                    if (availableSessions[selectedSessionIndex].OpenPublicGamerSlots > 0 &&
                                        current.Buttons.A == ButtonState.Pressed &&
                                        old.Buttons.A == ButtonState.Released) {
                                        joining_match = 0;
                                    }

                                    // B returns to the menu with its slide-in. finding_matches
                                    // stays at 2, so the search branch is skipped until the menu
                                    // starts a new one.
                                    if (current.Buttons.B == ButtonState.Pressed &&
                                        old.Buttons.B == ButtonState.Released) {
                                        back_to_main_menu = true;
                                        menu = true;
                                        game_type = "";
                                        finding_matches = 2;
                                    }
                                } else {
                                    // With no results, X sets finding_matches back to 0 to search
                                    // again, and B returns to the menu.
                                    if (current.Buttons.X == ButtonState.Pressed &&
                                        old.Buttons.X == ButtonState.Released) {
                                        finding_matches = 0;
                                    }

                                    if (current.Buttons.B == ButtonState.Pressed &&
                                        old.Buttons.B == ButtonState.Released) {
                                        back_to_main_menu = true;
                                        menu = true;
                                        game_type = "";
                                        finding_matches = 2;
                                    }
                                }
                            } else // this is the multiplayer part of the game
                              {
                                // In-match branch. The outer try swallows any exception. The inner
                                // catch treats any exception while talking to the session as the
                                // host having left.
                                try {
                                    // Only an online profile outside trial mode sends or receives
                                    // packets. Otherwise the match runs locally and this whole
                                    // block is skipped.
                                    if (myGamer != null && !Guide.IsTrialMode) {
                                        try {
                                            // Each local gamer is matched to the profile by
                                            // comparing ToString() with the gamertag. The host
                                            // role comes from gamer.IsHost, and the host judges
                                            // match end only while the session is Playing.
                                            foreach (LocalNetworkGamer gamer in networkSession.LocalGamers) {
                                                if (gamer.ToString() == myGamer.Gamertag &&
                                                    networkSession.SessionState ==
                                                    NetworkSessionState.Playing) {
                                                    if (gamer.IsHost) {
                                                        // Kill race (levels -3 to -1): the host ends the
                                                        // game as soon as this player or any listed other
                                                        // player has at least KILL_REQUIREMENT kills.
                                                        if (current_level >= -3 && current_level < 0) {
                                                            // check for match end
                                                            var check = false;
                                                            if (mykills >= KILL_REQUIREMENT) {
                                                                check = true;
                                                            }

                                                            for (int i = 0; i < otherPlayers.Count(); i++) {
                                                                if (otherPlayers[i] != null) {
                                                                    if (otherPlayers[i].kills >=
                                                                        KILL_REQUIREMENT) {
                                                                        check = true;
                                                                        break;
                                                                    }
                                                                }
                                                            }

                                                            if (check) {
                                                                networkSession.EndGame();
                                                            }
                                                        } else if (current_level >= -6 && current_level < -3) {
                                                            // Flag mode (levels -6 to -4): once flagtimer has
                                                            // reached 30, the host moves the flag to slot
                                                            // R.Next(0, 8) and restarts the timer. flagtimer
                                                            // advances once per timer tick further down and is
                                                            // capped at 30 there.
                                                            if (!(flagtimer < 30)) {
                                                                flagspot = R.Next(0, 8);
                                                                flagpos = flag_positions[flagspot];
                                                                flagtimer = 0;
                                                            }

                                                            // Message 9, carrying the flag slot index, is
                                                            // written every frame. Bytes written to packetWriter
                                                            // accumulate until the next SendData below, so it
                                                            // goes out with the player update.
                                                            packetWriter.Write((byte)9); // we want to show random flag location
                                                            packetWriter.Write((byte)flagspot); // random flag slot

                                                            // check for match end
                                                            var check = false;
                                                            // Flag points are counted in mykills and in each
                                                            // other player's kills, so this match ends when
                                                            // anyone reaches FLAG_REQUIREMENT points.
                                                            if (mykills >= FLAG_REQUIREMENT) {
                                                                check = true;
                                                            }

                                                            for (int i = 0; i < otherPlayers.Count(); i++) {
                                                                if (otherPlayers[i] != null) {
                                                                    if (otherPlayers[i].kills >=
                                                                        FLAG_REQUIREMENT) {
                                                                        check = true;
                                                                        break;
                                                                    }
                                                                }
                                                            }

                                                            if (check) {
                                                                networkSession.EndGame();
                                                            }
                                                        } else {
                                                            // update zombies and such
                                                            packetWriter.Write((byte)10); // we want to update enemies
                                                            // Message 10 layout: the level as a byte, then x and
                                                            // y as half floats and a 0/1 alive byte for each
                                                            // zombie, then one 0/1 byte per spawn for a running
                                                            // skull spin. No counts are written, so a reader
                                                            // must already have the same number of zombies and
                                                            // spawns.
                                                            packetWriter.Write((byte)current_level);

                                                            // send out our enemies
                                                            for (int i = 0; i < zombies.Count(); i++) {
                                                                // Half floats keep 11 significant bits, so integer
                                                                // positions are exact only up to 2048. Above that,
                                                                // coordinates are rounded to a step of 2 or more.
                                                                HalfSingle test = new HalfSingle(zombies[i].bodypos.X);
                                                                packetWriter.Write(test.PackedValue);

                                                                test = new HalfSingle(zombies[i].bodypos.Y);
                                                                packetWriter.Write(test.PackedValue);

                                                                Alpha8 test2 = new Alpha8();
                                                                if (zombies[i].life > 0) {
                                                                    test2.PackedValue = 1;
                                                                } else {
                                                                    test2.PackedValue = 0;
                                                                }

                                                                packetWriter.Write(test2.PackedValue);
                                                            }

                                                            // send out our skulls
                                                            for (int i = 0; i < zombie_spawns.Count(); i++) {
                                                                Alpha8 test2 = new Alpha8();
                                                                if (zombie_spawns[i].skull_spin_timer > 0) {
                                                                    test2.PackedValue = 1;
                                                                } else {
                                                                    test2.PackedValue = 0;
                                                                }

                                                                packetWriter.Write(test2.PackedValue);
                                                            }

                                                            // see if we are the only one left
                                                            var check = false;
                                                            // The host ends the zombie match when its own life
                                                            // and every listed other player's life are 0 or
                                                            // below.
                                                            if (life > 0) {
                                                                check = true;
                                                            } else {
                                                                for (int i = 0;
                                                                    i < otherPlayers.Count();
                                                                    i++) {
                                                                    if (otherPlayers[i] != null) {
                                                                        if (otherPlayers[i].life > 0) {
                                                                            check = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            if (!check) {
                                                                networkSession.EndGame();
                                                            }
                                                        }
                                                    }
                                                }

                                                // For the local gamer, every frame: incoming packets
                                                // are read with ReceiveNetworkData, then timer
                                                // gathers elapsed seconds. Once timer reaches delay,
                                                // the player update is written and everything
                                                // buffered since the last send goes out together.
                                                if (gamer.ToString() == myGamer.Gamertag) {
                                                    ReceiveNetworkData(gamer, gameTime);

                                                    // send data to other gamers too
                                                    timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                                                    if (timer >= delay) {
                                                        // Message 1 layout: x and y as half floats, then
                                                        // life and head as bytes, kills as a ushort, the gun
                                                        // image as a byte, two 0/1 bytes for body and gun
                                                        // facing (1 means not flipped), and the aim angle
                                                        // byte. Values above 255 in the byte fields keep
                                                        // only their low 8 bits.
                                                        packetWriter.Write((byte)1); // we want to update the player

                                                        HalfSingle test = new HalfSingle(bodypos.X);
                                                        packetWriter.Write(test.PackedValue);

                                                        test = new HalfSingle(bodypos.Y);
                                                        packetWriter.Write(test.PackedValue);

                                                        packetWriter.Write((byte)life);
                                                        packetWriter.Write((byte)myhead);
                                                        packetWriter.Write((ushort)mykills);
                                                        packetWriter.Write((byte)mygun.image);
                                                        Alpha8 test2 = new Alpha8();
                                                        if (reverse == SpriteEffects.None) {
                                                            test2.PackedValue = 1;
                                                        } else {
                                                            test2.PackedValue = 0;
                                                        }
                                                        packetWriter.Write(test2.PackedValue);

                                                        test2 = new Alpha8();
                                                        if (gun_reverse == SpriteEffects.None) {
                                                            test2.PackedValue = 1;
                                                        } else {
                                                            test2.PackedValue = 0;
                                                        }
                                                        packetWriter.Write(test2.PackedValue);

                                                        // During a sword swing, the sent angle adds 0.3768
                                                        // rad per swing frame toward the gun's facing, so
                                                        // other players see the blade sweep. For example,
                                                        // swing frame 10 adds about 3.77 rad.
                                                        float real_amt = gunrot;
                                                        if (sword_attack_timer > 0) {
                                                            if (gun_reverse == SpriteEffects.None) {
                                                                real_amt += 0.3768f *
                                                                            sword_attack_timer;
                                                            } else {
                                                                real_amt -= 0.3768f *
                                                                            sword_attack_timer;
                                                            }
                                                        }

                                                        // The angle in radians is scaled by 256 / 2π into
                                                        // one byte, so a full turn spans 0 to 255. For
                                                        // example, 0.5 rad gives 20.37, which is truncated
                                                        // to 20.
                                                        float d = 0;
                                                        d = real_amt * 256f;
                                                        d /= 6.2831855f;

                                                        packetWriter.Write((byte)d);

                                                        // SendDataOptions.None gives neither guaranteed
                                                        // delivery nor ordering. Subtracting delay instead
                                                        // of zeroing timer keeps the send rate steady when a
                                                        // frame overshoots.
                                                        gamer.SendData(packetWriter, SendDataOptions.None);

                                                        timer -= delay;
                                                    }
                                                }
                                            }
                                        } catch {
                                            // host left
                                            host_left = true;
                                            // Any exception while reading or writing session data
                                            // is handled as losing the host. The player returns to
                                            // the menu pose at (250, 150), the menu slides in from
                                            // 100, the level becomes 1 and the level banners are
                                            // cleared.
                                            bodypos = new Vector2(250, 150);
                                            legpos = new Vector2(-2, -8);
                                            headpos = new Vector2(0, 0);
                                            gunpos = new Vector2(0, 0);
                                            reverse = SpriteEffects.None;
                                            gun_reverse = SpriteEffects.None;
                                            prompt_me = false;
                                            menu_transition = 100;
                                            back_to_main_menu = true;
                                            current_level = 1;
                                            menu = true;
                                            item_warning = false;
                                            show_level = 0;
                                            show_level_background = 0;
                                            show_level_text = 0;
                                            game_over = false;
                                            // The session is disposed and dropped. The empty loop
                                            // spins until IsDisposed reports true. A save is
                                            // queued when a storage device is known.
                                            if (networkSession != null) {
                                                networkSession.Dispose();
                                                while (!networkSession.IsDisposed) {
                                                }

                                                networkSession = null;
                                            }

                                            if (know_device) {
                                                GameSaveRequested = true;
                                                is_saving = 0;
                                            }
                                        }
                                    }
                                } catch (Exception) {
                                }

                                // Session state handling. When networkSession is null, the first
                                // line throws into the catch at the end of this try, so neither
                                // the lobby nor the in-play updates run that frame.
                                try {
                                    if (networkSession.SessionState == NetworkSessionState.Lobby) {
                                        try {
                                            // Before the first round has run, only the host can
                                            // start, and only once every gamer is ready. Versus
                                            // levels (below 0) need at least two gamers. Zombie
                                            // levels (above 0) start with any count, which allows
                                            // solo play.
                                            if (!already_readied) {
                                                if (networkSession.IsHost) {
                                                    if (networkSession.IsEveryoneReady) {
                                                        // multiplayer game
                                                        if (current_level < 0 &&
                                                            networkSession.AllGamers.Count > 1) {
                                                            networkSession.StartGame();
                                                        } else {
                                                            // single player game in Multiplayer Mode
                                                            if (current_level > 0) {
                                                                networkSession.StartGame();
                                                            }
                                                        }
                                                    }
                                                }
                                            } else {
                                                // this is for which area to show
                                                // could be turned off in options
                                                if (
                                                    current.Buttons.A == ButtonState.Pressed &&
                                                    old.Buttons.A == ButtonState.Released) {
                                                    // After the first round, already_readied is set. A
                                                    // in the lobby then toggles debrief instead of
                                                    // readying.
                                                    if (!debrief) {
                                                        debrief = true;
                                                    } else {
                                                        debrief = false;
                                                    }
                                                }
                                            }

                                            // B in the lobby unreadies every local gamer and
                                            // leaves through the same teardown as a lost host,
                                            // including host_left, so the menu waits for A before
                                            // it accepts input.
                                            if (
                                                current.Buttons.B == ButtonState.Pressed &&
                                                old.Buttons.B == ButtonState.Released) {
                                                foreach (LocalNetworkGamer gamer in networkSession.LocalGamers) {
                                                    gamer.IsReady = false;
                                                }

                                                host_left = true;
                                                bodypos = new Vector2(250, 150);
                                                legpos = new Vector2(-2, -8);
                                                headpos = new Vector2(0, 0);
                                                gunpos = new Vector2(0, 0);
                                                reverse = SpriteEffects.None;
                                                gun_reverse = SpriteEffects.None;
                                                prompt_me = false;
                                                menu_transition = 100;
                                                back_to_main_menu = true;
                                                current_level = 1;
                                                menu = true;
                                                item_warning = false;
                                                show_level = 0;
                                                show_level_background = 0;
                                                show_level_text = 0;
                                                game_over = false;
                                                if (networkSession != null) {
                                                    networkSession.Dispose();
                                                    while (!networkSession.IsDisposed) {
                                                    }

                                                    networkSession = null;
                                                }

                                                if (know_device) {
                                                    GameSaveRequested = true;
                                                    is_saving = 0;
                                                }
                                            } else {
                                                // Holding A, with no edge test, readies every local
                                                // gamer. This happens only before the first round.
                                                if (current.Buttons.A == ButtonState.Pressed &&
                                                    !already_readied) {
                                                    foreach (LocalNetworkGamer gamer in networkSession.LocalGamers) {
                                                        gamer.IsReady = true;
                                                    }
                                                }
                                            }
                                        } catch (Exception) {
                                        }
                                    } else {
                                        try {
                                            // In play, each other player's lastMessageReceived
                                            // goes up one per frame. Once it passes 300 frames
                                            // without being reset, the player is announced as
                                            // quit, disposed and its slot freed. At a 60 Hz update
                                            // that is five seconds.
                                            for (int i = 0; i < otherPlayers.Count(); i++) {
                                                if (otherPlayers[i] != null) {
                                                    otherPlayers[i].lastMessageReceived++;

                                                    if (otherPlayers[i].lastMessageReceived > 300) {
                                                        Add_Message(otherPlayers[i].theGamer.Gamertag + " quit.");
                                                        otherPlayers[i].lastMessageReceived = 0;
                                                        otherPlayers[i].Dispose();
                                                        otherPlayers[i] = null;
                                                    }
                                                }
                                            }

                                            // Zombie levels: the host runs ZombieAI. An offline or
                                            // trial player counts as host. Other clients only
                                            // animate what the host sends.
                                            if (current_level > 0) {
                                                bool hosting = false;

                                                if (myGamer != null && !Guide.IsTrialMode) {
                                                    foreach (LocalNetworkGamer gamer in networkSession.LocalGamers) {
                                                        if (gamer.IsHost) {
                                                            hosting = true;
                                                            break;
                                                        }
                                                    }
                                                } else {
                                                    hosting = true;
                                                }

                                                if (hosting) {
                                                    ZombieAI();
                                                } else {
                                                    // Client side, each running skull spin (above 0)
                                                    // counts up one per frame and stops at 100.
                                                    for (int i = 0; i < zombie_spawns.Count(); i++) {
                                                        if (zombie_spawns[i].skull_spin_timer > 0) {
                                                            zombie_spawns[i].skull_spin_timer++;
                                                        }

                                                        if (zombie_spawns[i].skull_spin_timer >= 100) {
                                                            zombie_spawns[i].skull_spin_timer = 0;
                                                        }
                                                    }

                                                    for (int i = 0; i < zombies.Count(); i++) {
                                                        // Clients pick zombie leg frames from how far the
                                                        // zombie moved since its old position. Falling more
                                                        // than 3 px shows frame 9, rising more than 3 px
                                                        // shows frame 10, and otherwise the walk
                                                        // cycle plays at 5 frames per step.
                                                        if (zombies[i].oldpos.Y < zombies[i].bodypos.Y - 3) {
                                                            zombies[i].legs = 9;
                                                        } else {
                                                            if (zombies[i].oldpos.Y > zombies[i].bodypos.Y + 3) {
                                                                zombies[i].legs = 10;
                                                            } else {
                                                                zombies[i].decision_timer++;
                                                                if (zombies[i].decision_timer > 44) {
                                                                    zombies[i].decision_timer = 0;
                                                                }

                                                                zombies[i].legs =
                                                                    (zombies[i].decision_timer -
                                                                     zombies[i].decision_timer % 5) / 5;
                                                            }
                                                        }
                                                    }
                                                }

                                                // get hit by a zombie
                                                if (got_hit == 0 && life > 0) {
                                                    for (int i = 0; i < zombies.Count(); i++) {
                                                        if (zombies[i].life > 0 &&
                                                            Vector2.Distance(zombies[i].bodypos, bodypos) < 20) {
                                                            // Perk 6 lowers zombie contact damage from 30 to
                                                            // 20.
                                                            if (perkCheck(6)) {
                                                                life -= 20;
                                                            } else {
                                                                life -= 30;
                                                            }

                                                            sounds[6].Play();
                                                            // got_hit = 50 gives 50 frames in which no zombie
                                                            // can hit again. The counter is run down in the
                                                            // blink code further on.
                                                            got_hit = 50;
                                                            Add_Blood(2, zombies[i].bodypos);
                                                            Add_Blood(2, zombies[i].bodypos);
                                                            Add_Blood(2, zombies[i].bodypos);
                                                            Add_Blood(2, zombies[i].bodypos);

                                                            if (life <= 0) {
                                                                you_died();
                                                                Add_Message("Zombies killed you!");
                                                            }

                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            // flagpos is re-read from flagspot every frame, so any
                                            // change to flagspot moves the flag.
                                            flagpos = flag_positions[flagspot];

                                            // already_readied marks that an in-play frame has run.
                                            // The lobby code checks it to stop readying and
                                            // starting again.
                                            already_readied = true;

                                            // if you have the ability to gain more xp and can cross the threshold, do so
                                            if (level < level_max.Count()) {
                                                // Level-up needs xp strictly above level_max[level].
                                                // Any surplus is discarded because xp restarts at 0.
                                                // Each level grants one unlock point. For example,
                                                // level_max[2] = 500 and xp 520 gives level 3 and xp
                                                // 0. At the last level xp is held at 0.
                                                if (xp > level_max[level]) {
                                                    Add_Popup(bodypos, 60, announce[1], announce_color[1]);
                                                    xp = 0;
                                                    level++;
                                                    unlocks++;
                                                }
                                            } else {
                                                xp = 0;
                                            }

                                            // laser special
                                            if (laser_timer > 0) {
                                                // The laser gun image alternates between 22 and 23.
                                                // It switches at 15 and the counter restarts after
                                                // passing 30.
                                                laser_image_timer++;
                                                if (laser_image_timer < 15) {
                                                    mygun.image = 22;
                                                } else {
                                                    mygun.image = 23;
                                                }

                                                if (laser_image_timer > 30) {
                                                    laser_image_timer = 0;
                                                }
                                            }

                                            // sword special
                                            if (sword_timer > 0) {
                                                // While the sword lasts, the head is forced to 1.
                                                // The blade image runs 21, 20, 19, 18, 17 as
                                                // sword_image_timer passes 0-5, 6-10, 11-15, 16-30
                                                // and 31-40, then repeats.
                                                myhead = 1;
                                                sword_image_timer++;
                                                if (sword_image_timer > 40) {
                                                    sword_image_timer = 0;
                                                }

                                                if (sword_image_timer > 30) {
                                                    mygun.image = 17;
                                                } else {
                                                    if (sword_image_timer > 15) {
                                                        mygun.image = 18;
                                                    } else {
                                                        if (sword_image_timer > 10) {
                                                            mygun.image = 19;
                                                        } else {
                                                            if (sword_image_timer > 5) {
                                                                mygun.image = 20;
                                                            } else {
                                                                mygun.image = 21;
                                                            }
                                                        }
                                                    }
                                                }

                                                // ammo_reload is held false so no reload runs while
                                                // the sword is out.
                                                ammo_reload = false;
                                                // A swing counts up from 1 (set by pulling the
                                                // trigger) to 50, then ends. Every 5
                                                // swing frames it spawns an invisible melee bullet
                                                // (type 3, damage 100). Every 25 swing frames it
                                                // plays the swing sound.
                                                if (sword_attack_timer > 0) {
                                                    // The swing spawns its hit 10 px in front of the gun
                                                    // side. When the gun is flipped, 3.14 is added to
                                                    // the angle, which mirrors it.
                                                    sword_attack_timer++;
                                                    if (sword_attack_timer > 50) {
                                                        sword_attack_timer = 0;
                                                    }

                                                    if (sword_attack_timer % 5 == 0) {
                                                        if (sword_attack_timer % 25 == 0) {
                                                            play_sound_nearby(2, bodypos);
                                                        }

                                                        if (gun_reverse == SpriteEffects.None) {
                                                            Add_Bullet(3,
                                                                new Vector2(gunpos.X + bodypos.X + 10,
                                                                    gunpos.Y + bodypos.Y),
                                                                gunrot,
                                                                0,
                                                                SpriteEffects.None,
                                                                100,
                                                                "player"); // melee
                                                        } else {
                                                            Add_Bullet(3,
                                                                new Vector2(gunpos.X + bodypos.X - 10,
                                                                    gunpos.Y + bodypos.Y),
                                                                3.14f + gunrot,
                                                                0,
                                                                SpriteEffects.None,
                                                                100,
                                                                "player");
                                                        } // melee

                                                        // Each sword hit is announced as message 2, the same
                                                        // shot message the guns use: aim angle byte, 0/1 gun
                                                        // facing byte, and damage 100 as a byte.
                                                        if (myGamer != null && !Guide.IsTrialMode) {
                                                            try {
                                                                foreach (LocalNetworkGamer gamer in networkSession
                                                                    .LocalGamers) {
                                                                    // the second part ensures the message does not get read more than once
                                                                    if (gamer.ToString() == myGamer.Gamertag) {
                                                                        packetWriter.Write((byte)2); // we want to send damage

                                                                        float real_amt = 0;
                                                                        real_amt = gunrot * 256f;
                                                                        real_amt /= 6.2831855f;
                                                                        packetWriter.Write((byte)real_amt);

                                                                        Alpha8 test =
                                                                            new Alpha8();
                                                                        if (gun_reverse == SpriteEffects.None) {
                                                                            test.PackedValue = 1;
                                                                        } else {
                                                                            test.PackedValue = 0;
                                                                        }

                                                                        packetWriter.Write(test.PackedValue);
                                                                        packetWriter.Write((byte)100);
                                                                    }
                                                                }
                                                            } catch {
                                                                // host left
                                                                host_left = true;
                                                                // Same lost-host teardown as in the player update,
                                                                // here reached when writing the sword message fails.
                                                                bodypos = new Vector2(250, 150);
                                                                legpos = new Vector2(-2, -8);
                                                                headpos = new Vector2(0, 0);
                                                                gunpos = new Vector2(0, 0);
                                                                reverse = SpriteEffects.None;
                                                                gun_reverse = SpriteEffects.None;
                                                                prompt_me = false;
                                                                menu_transition = 100;
                                                                back_to_main_menu = true;
                                                                current_level = 1;
                                                                menu = true;
                                                                item_warning = false;
                                                                show_level = 0;
                                                                show_level_background = 0;
                                                                show_level_text = 0;
                                                                game_over = false;
                                                                if (networkSession != null) {
                                                                    networkSession.Dispose();
                                                                    while (!networkSession.IsDisposed) {
                                                                    }

                                                                    networkSession = null;
                                                                }

                                                                if (know_device) {
                                                                    GameSaveRequested = true;
                                                                    is_saving = 0;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // hot special - back burner
                                            if (hot_timer > 0) {
                                                // Back burner: fire_release_timer passes 15 once
                                                // every 16 frames and then drops a type 8 bullet 20
                                                // px below the body, with 50 damage, using the
                                                // body's facing.
                                                fire_release_timer++;
                                                if (fire_release_timer > 15) {
                                                    fire_release_timer = 0;
                                                    Add_Bullet(8,
                                                        new Vector2(bodypos.X, bodypos.Y + 20),
                                                        0,
                                                        0,
                                                        reverse,
                                                        50,
                                                        "player"); // melee

                                                    if (myGamer != null && !Guide.IsTrialMode) {
                                                        try {
                                                            foreach (LocalNetworkGamer gamer in networkSession
                                                                .LocalGamers) {
                                                                // the second part ensures the message does not get read more than once
                                                                if (gamer.ToString() == myGamer.Gamertag) {
                                                                    // Message 6 carries the burner drop position as two
                                                                    // half floats, x and y + 20.
                                                                    packetWriter.Write((byte)6); // we want to send damage

                                                                    HalfSingle test =
                                                                        new HalfSingle(bodypos.X);
                                                                    packetWriter.Write(test.PackedValue);

                                                                    test =
                                                                        new HalfSingle(bodypos.Y + 20);
                                                                    packetWriter.Write(test.PackedValue);
                                                                }
                                                            }
                                                        } catch {
                                                            // host left
                                                            host_left = true;
                                                            // Same lost-host teardown, reached when writing the
                                                            // burner message fails.
                                                            bodypos = new Vector2(250, 150);
                                                            legpos = new Vector2(-2, -8);
                                                            headpos = new Vector2(0, 0);
                                                            gunpos = new Vector2(0, 0);
                                                            reverse = SpriteEffects.None;
                                                            gun_reverse = SpriteEffects.None;
                                                            prompt_me = false;
                                                            menu_transition = 100;
                                                            back_to_main_menu = true;
                                                            current_level = 1;
                                                            menu = true;
                                                            item_warning = false;
                                                            show_level = 0;
                                                            show_level_background = 0;
                                                            show_level_text = 0;
                                                            game_over = false;
                                                            if (networkSession != null) {
                                                                networkSession.Dispose();
                                                                while (!networkSession.IsDisposed) {
                                                                }

                                                                networkSession = null;
                                                            }

                                                            if (know_device) {
                                                                GameSaveRequested = true;
                                                                is_saving = 0;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Buzzsaw: buzzsaw_release_timer cycles 0 to 35. At
                                            // each multiple of 5 it fires a type 4 bullet at
                                            // direction (timer / 5) × 0.785 rad, so the eight
                                            // shots at 0, 5, ..., 35 step round the full circle
                                            // about π/4 apart.
                                            if (buzzsaw_timer > 0) {
                                                buzzsaw_release_timer++;
                                                if (buzzsaw_release_timer > 35) {
                                                    buzzsaw_release_timer = 0;
                                                }

                                                if (buzzsaw_release_timer % 5 == 0) {
                                                    float real_amt2 = ((buzzsaw_release_timer -
                                                                        buzzsaw_release_timer % 5) / 5) * .785f;
                                                    Add_Bullet(4,
                                                        bodypos,
                                                        real_amt2,
                                                        15,
                                                        SpriteEffects.None,
                                                        100,
                                                        "player");

                                                    if (myGamer != null && !Guide.IsTrialMode) {
                                                        try {
                                                            foreach (LocalNetworkGamer gamer in networkSession
                                                                .LocalGamers) {
                                                                // the second part ensures the message does not get read more than once
                                                                if (gamer.ToString() == myGamer.Gamertag) {
                                                                    // Message 7 sends the position and the direction
                                                                    // index 0 to 7 instead of the angle, which lets
                                                                    // receivers rebuild the same eight directions.
                                                                    packetWriter.Write((byte)7); // we want to send damage

                                                                    HalfSingle test =
                                                                        new HalfSingle(bodypos.X);
                                                                    packetWriter.Write(test.PackedValue);

                                                                    test =
                                                                        new HalfSingle(bodypos.Y);
                                                                    packetWriter.Write(test.PackedValue);

                                                                    packetWriter.Write((byte)
                                                                        ((buzzsaw_release_timer -
                                                                          buzzsaw_release_timer % 5) / 5));
                                                                }
                                                            }
                                                        } catch {
                                                            // host left
                                                            host_left = true;
                                                            // Same lost-host teardown, reached when writing the
                                                            // buzzsaw message fails.
                                                            bodypos = new Vector2(250, 150);
                                                            legpos = new Vector2(-2, -8);
                                                            headpos = new Vector2(0, 0);
                                                            gunpos = new Vector2(0, 0);
                                                            reverse = SpriteEffects.None;
                                                            gun_reverse = SpriteEffects.None;
                                                            prompt_me = false;
                                                            menu_transition = 100;
                                                            back_to_main_menu = true;
                                                            current_level = 1;
                                                            menu = true;
                                                            item_warning = false;
                                                            show_level = 0;
                                                            show_level_background = 0;
                                                            show_level_text = 0;
                                                            game_over = false;
                                                            if (networkSession != null) {
                                                                networkSession.Dispose();
                                                                while (!networkSession.IsDisposed) {
                                                                }

                                                                networkSession = null;
                                                            }

                                                            if (know_device) {
                                                                GameSaveRequested = true;
                                                                is_saving = 0;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // double damage
                                            if (double_damage > 0) {
                                                // Double damage runs down one per frame and holds
                                                // damage at twice damagemax. Every fifth frame it
                                                // spawns debris 31 above a living player. When the
                                                // counter reaches 0, damage returns to damagemax
                                                // later in the frame.
                                                double_damage--;
                                                damage = damagemax * 2;
                                                if (double_damage % 5 == 0) {
                                                    if (life > 0) {
                                                        Add_Debris(31, new Vector2(bodypos.X, bodypos.Y - 20));
                                                    }
                                                }
                                            }

                                            // double armor
                                            if (double_armor > 0) {
                                                // Double armor works the same way on armor, with
                                                // debris 50.
                                                double_armor--;
                                                armor = armormax * 2;
                                                if (double_armor % 5 == 0) {
                                                    if (life > 0) {
                                                        Add_Debris(50,
                                                            new Vector2(bodypos.X, bodypos.Y - 20));
                                                    }
                                                }
                                            }

                                            // backup firing
                                            if (backup > 0) {
                                                // Backup fire: every 15th frame of the countdown, a
                                                // shot of 85% of damage (at least 1) comes from 100
                                                // px above the player. Crits compare R.Next(0, 101)
                                                // against passive_amounts[4]. A crit adds 150%, so
                                                // 10 damage becomes 10 + 15 = 25, and 1 damage
                                                // becomes 2.
                                                backup--;
                                                if (backup % 15 == 0) {
                                                    var real_damage = (int)(damage * 0.85f);
                                                    if (real_damage < 1) {
                                                        real_damage = 1;
                                                    }

                                                    if (passive_amounts[4] > 0) {
                                                        if (R.Next(0, 101) <= passive_amounts[4]) {
                                                            // crit amt is applied

                                                            // BEWARE OF INT OVERFLOW IF YOU RAISE CRIT DIGIT LOTS OF TIMES
                                                            if ((int)(real_damage * 1.5f) > 1) {
                                                                real_damage += (int)(real_damage * 1.5f);
                                                            } else {
                                                                real_damage++;
                                                            }
                                                        }
                                                    }

                                                    // The backup angle is 0.7 rad when the body is
                                                    // flipped and 2.4 rad otherwise, plus R.Next(-3, 4)
                                                    // × 0.1.
                                                    float real_amt3 = 0;
                                                    if (reverse == SpriteEffects.FlipHorizontally) {
                                                        real_amt3 = 0.7f;
                                                        real_amt3 +=
                                                            R.Next(-3, 4) * .1f;
                                                    } else {
                                                        real_amt3 = 2.4f;
                                                        real_amt3 +=
                                                            R.Next(-3, 4) * .1f;
                                                    }

                                                    if (life > 0) {
                                                        Add_Bullet(16,
                                                            new Vector2(bodypos.X, bodypos.Y - 100),
                                                            real_amt3,
                                                            10,
                                                            SpriteEffects.None,
                                                            real_damage,
                                                            "player");

                                                        if (myGamer != null && !Guide.IsTrialMode) {
                                                            try {
                                                                foreach (LocalNetworkGamer gamer in
                                                                    networkSession.LocalGamers) {
                                                                    // the second part ensures the message does not get read more than once
                                                                    if (gamer.ToString() == myGamer.Gamertag) {
                                                                        // Message 11 is used for backup shots: x and y as
                                                                        // half-floats, angle byte, damage as a ushort, so
                                                                        // damage up to 65535 fits.
                                                                        packetWriter.Write((byte)11); // we want to send damage

                                                                        HalfSingle test =
                                                                            new HalfSingle(bodypos.X);
                                                                        packetWriter.Write(test.PackedValue);

                                                                        test = new HalfSingle(bodypos.Y - 100);
                                                                        packetWriter.Write(test.PackedValue);

                                                                        float real_amt = 0;
                                                                        real_amt = real_amt3 * 256f;
                                                                        real_amt /= 6.2831855f;
                                                                        packetWriter.Write((byte)real_amt);
                                                                        packetWriter.Write((ushort)real_damage);
                                                                    }
                                                                }
                                                            } catch {
                                                                // host left
                                                                host_left = true;
                                                                // Same lost-host teardown, reached when writing the
                                                                // backup message fails.
                                                                bodypos = new Vector2(250, 150);
                                                                legpos = new Vector2(-2, -8);
                                                                headpos = new Vector2(0, 0);
                                                                gunpos = new Vector2(0, 0);
                                                                reverse = SpriteEffects.None;
                                                                gun_reverse = SpriteEffects.None;
                                                                prompt_me = false;
                                                                menu_transition = 100;
                                                                back_to_main_menu = true;
                                                                current_level = 1;
                                                                menu = true;
                                                                item_warning = false;
                                                                show_level = 0;
                                                                show_level_background = 0;
                                                                show_level_text = 0;
                                                                game_over = false;
                                                                if (networkSession != null) {
                                                                    networkSession.Dispose();
                                                                    while (!networkSession.IsDisposed) {
                                                                    }

                                                                    networkSession = null;
                                                                }

                                                                if (know_device) {
                                                                    GameSaveRequested = true;
                                                                    is_saving = 0;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // area of effect
                                            if (aoe > 0) {
                                                // Area of effect: every fifth frame of the countdown
                                                // fires a type 4 bullet from the body at 85% damage.
                                                // The angle is (aoe % 100) × 0.06 rad, so successive
                                                // shots step 0.3 rad apart as aoe falls. For
                                                // example, aoe 95 fires at 5.7 rad and aoe 90 at 5.4
                                                // rad.
                                                aoe--;
                                                if (aoe % 5 == 0) {
                                                    var real_damage = (int)(damage * 0.85f);

                                                    if (passive_amounts[4] > 0) {
                                                        if (R.Next(0, 101) <= passive_amounts[4]) {
                                                            // crit amt is applied

                                                            // BEWARE OF INT OVERFLOW IF YOU RAISE CRIT DIGIT LOTS OF TIMES
                                                            if ((int)(real_damage * 1.5f) > 1) {
                                                                // A crit here adds half the damage, so 10 becomes
                                                                // 15.
                                                                real_damage += (int)(real_damage * .5f);
                                                            } else {
                                                                real_damage++;
                                                            }
                                                        }
                                                    }

                                                    float real_amt3 = 0;
                                                    real_amt3 = (aoe % 100) * 6 * .01f;

                                                    if (life > 0) {
                                                        Add_Bullet(4,
                                                            bodypos,
                                                            real_amt3,
                                                            10,
                                                            SpriteEffects.None,
                                                            real_damage,
                                                            "player");

                                                        if (myGamer != null && !Guide.IsTrialMode) {
                                                            try {
                                                                foreach (LocalNetworkGamer gamer in
                                                                    networkSession.LocalGamers) {
                                                                    // the second part ensures the message does not get read more than once
                                                                    if (gamer.ToString() == myGamer.Gamertag) {
                                                                        // Message 12 has the layout of message 11, for the
                                                                        // area shots.
                                                                        packetWriter.Write((byte)12); // we want to send damage

                                                                        HalfSingle test =
                                                                            new HalfSingle(bodypos.X);
                                                                        packetWriter.Write(test.PackedValue);

                                                                        test =
                                                                            new HalfSingle(bodypos.Y);
                                                                        packetWriter.Write(test.PackedValue);

                                                                        float real_amt = 0;
                                                                        real_amt = real_amt3 * 256f;
                                                                        real_amt /= 6.2831855f;
                                                                        packetWriter.Write((byte)real_amt);
                                                                        packetWriter.Write((ushort)real_damage);
                                                                    }
                                                                }
                                                            } catch {
                                                                // host left
                                                                host_left = true;
                                                                // Same lost-host teardown, reached when writing the
                                                                // area message fails.
                                                                bodypos = new Vector2(250, 150);
                                                                legpos = new Vector2(-2, -8);
                                                                headpos = new Vector2(0, 0);
                                                                gunpos = new Vector2(0, 0);
                                                                reverse = SpriteEffects.None;
                                                                gun_reverse = SpriteEffects.None;
                                                                prompt_me = false;
                                                                menu_transition = 100;
                                                                back_to_main_menu = true;
                                                                current_level = 1;
                                                                menu = true;
                                                                item_warning = false;
                                                                show_level = 0;
                                                                show_level_background = 0;
                                                                show_level_text = 0;
                                                                game_over = false;
                                                                if (networkSession != null) {
                                                                    networkSession.Dispose();
                                                                    while (!networkSession.IsDisposed) {
                                                                    }

                                                                    networkSession = null;
                                                                }

                                                                if (know_device) {
                                                                    GameSaveRequested = true;
                                                                    is_saving = 0;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Status effects on this player run down one per
                                            // frame.
                                            if (ice_block > 0) {
                                                ice_block--;
                                            }

                                            if (shield > 0) {
                                                shield--;
                                            }

                                            if (vanish > 0) {
                                                vanish--;
                                            }

                                            if (fire_dash > 0) {
                                                fire_dash--;
                                            }

                                            // Other players' effect counters run down locally at
                                            // the same rate, so their effects expire here without
                                            // waiting for a packet. Their damage and armor markers
                                            // are drawn from local counters as well.
                                            for (int i = 0; i < otherPlayers.Count(); i++) {
                                                if (otherPlayers[i] != null) {
                                                    if (otherPlayers[i].backup > 0) {
                                                        otherPlayers[i].backup--;
                                                    }

                                                    if (otherPlayers[i].ice_block > 0) {
                                                        otherPlayers[i].ice_block--;
                                                    }

                                                    if (otherPlayers[i].shield > 0) {
                                                        otherPlayers[i].shield--;
                                                    }

                                                    if (otherPlayers[i].vanish > 0) {
                                                        otherPlayers[i].vanish--;
                                                    }

                                                    if (otherPlayers[i].double_damage > 0) {
                                                        otherPlayers[i].double_damage--;
                                                        if (otherPlayers[i].double_damage % 5 == 0) {
                                                            if (otherPlayers[i].life > 0) {
                                                                Add_Debris(31,
                                                                    new Vector2(
                                                                        otherPlayers[i].bodypos.X,
                                                                        otherPlayers[i].bodypos.Y - 20));
                                                            }
                                                        }
                                                    }

                                                    if (otherPlayers[i].double_armor > 0) {
                                                        otherPlayers[i].double_armor--;
                                                        if (otherPlayers[i].double_armor % 5 == 0) {
                                                            if (otherPlayers[i].life > 0) {
                                                                Add_Debris(50,
                                                                    new Vector2(
                                                                        otherPlayers[i].bodypos.X,
                                                                        otherPlayers[i].bodypos.Y - 20));
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Entering play with menu music queues the match
                                            // music: track 1 for levels 0 and above, track 3 for
                                            // versus levels.
                                            if (new_music == 0) {
                                                switch_music = true;
                                                // single player does not use network, just change music early
                                                if (current_level >= 0) {
                                                    new_music = 1;
                                                } else {
                                                    new_music = 3;
                                                }
                                            }

                                            // On a multiplayer level change, a dead player returns
                                            // with a quarter of lifemax (100 gives 25). The level
                                            // is then rebuilt and body parts and facing are reset.
                                            if (multiplayer_switch_level) {
                                                if (life <= 0) {
                                                    life = (int)(lifemax * .25f);
                                                }

                                                Reset_Before_Next_Area();
                                                Level_Setup();
                                                multiplayer_switch_level = false;
                                                legpos = new Vector2(-2, -8);
                                                headpos = new Vector2(0, 0);
                                                gunpos = new Vector2(0, 0);
                                                reverse = SpriteEffects.None;
                                                gun_reverse = SpriteEffects.None;
                                            }

                                            // Specials fire on a press of X or the left bumper
                                            // (slot 1) or B or the right bumper (slot 2). The slot
                                            // must be filled, off cooldown and not running. Slot 1
                                            // wins if both are pressed in one frame. Use_Special
                                            // receives the slot's cooldown and timer by reference.
                                            if (life > 0) {
                                                if (!back_to_main_menu) {
                                                    // xbox joystick control
                                                    if ((
                                                            current.Buttons.X == ButtonState.Pressed &&
                                                            old.Buttons.X == ButtonState.Released ||
                                                            current.Buttons.LeftShoulder == ButtonState.Pressed &&
                                                            old.Buttons.LeftShoulder == ButtonState.Released) &&
                                                        special1_cooldown == 0 && special1_timer == 0 &&
                                                        special1 != -1) {
                                                        if (special1 != 0 && special1 != 9 ||
                                                            special1 == 9 && sword_timer == 0 ||
                                                            special1 == 0 && laser_timer == 0) {
                                                            // these two specials can't be restarted while they are running
                                                            Use_Special(ref special1_cooldown,
                                                                ref special1_timer,
                                                                special1);
                                                        }
                                                    } else {
                                                        if ((current.Buttons.B == ButtonState.Pressed &&
                                                             old.Buttons.B == ButtonState.Released ||
                                                             current.Buttons.RightShoulder == ButtonState.Pressed &&
                                                             old.Buttons.RightShoulder == ButtonState.Released) &&
                                                            special2_cooldown == 0 && special2_timer == 0 &&
                                                            special2 != -1) {
                                                            if (special2 != 0 && special2 != 9 ||
                                                                special2 == 9 && sword_timer == 0 ||
                                                                special2 == 0 && laser_timer == 0) {
                                                                // these two specials can't be restarted while they are running
                                                                Use_Special(ref special2_cooldown,
                                                                    ref special2_timer,
                                                                    special2);
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Back to menu
                                            if (
                                                current.Buttons.Start == ButtonState.Pressed &&
                                                old.Buttons.Start == ButtonState.Released &&
                                                life >= 0) {
                                                // Start opens the leave prompt while life is 0 or
                                                // above, and closes the inventory and vault views.
                                                back_to_main_menu = true;
                                                inventory = false;
                                                vault_inv = false;
                                            }

                                            // back to menu - pop open
                                            if (back_to_main_menu && !prompt_me) {
                                                // While the leave prompt is up, open overlays close
                                                // each frame. A confirms (prompt_me) and B cancels.
                                                // Specials are blocked because they require
                                                // back_to_main_menu to be false.
                                                if (anvil_screen) {
                                                    anvil_screen = false;
                                                }

                                                if (vault_inv) {
                                                    vault_inv = false;
                                                }

                                                if (inventory) {
                                                    inventory = false;
                                                    delete_prompt = false;
                                                    inv_hover = new Vector2(0, 0);
                                                    inventory_delay = 0;
                                                    inventory_delay2 = 0;
                                                }

                                                if (current.Buttons.A == ButtonState.Pressed &&
                                                    old.Buttons.A == ButtonState.Released) {
                                                    prompt_me = true;
                                                }

                                                if (
                                                    current.Buttons.B == ButtonState.Pressed &&
                                                    old.Buttons.B == ButtonState.Released &&
                                                    !prompt_me) {
                                                    back_to_main_menu = false;
                                                }
                                            }

                                            // back to menu - close
                                            if (back_to_main_menu && prompt_me) {
                                                // close the inventory back to menu
                                                if (inventory) {
                                                    // Confirmed leave: the inventory is closed and its
                                                    // cursor and delays reset.
                                                    inventory = false;
                                                    delete_prompt = false;
                                                    inv_hover = new Vector2(0, 0);
                                                    inventory_delay = 0;
                                                    inventory_delay2 = 0;
                                                }

                                                // menu_transition climbs 0.33 per frame, so leaving
                                                // from 0 takes about 303 frames. Being shot resets
                                                // it to 0 and cancels the prompt (see the bullet
                                                // code below).
                                                menu_transition += 0.33f;
                                                if (menu_transition >= 100) {
                                                    // Quitting a zombie level that is still running,
                                                    // with another player present, sets the 50-second
                                                    // sick penalty.
                                                    if (!game_over && !you_win && current_level > 0) {
                                                        for (int i = 0; i < otherPlayers.Count(); i++) {
                                                            if (otherPlayers[i] != null) {
                                                                sick = 50;
                                                                sick_timer = 0;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    // The same teardown as a lost host then runs, but
                                                    // without host_left, so the menu accepts input once
                                                    // it has slid in.
                                                    bodypos = new Vector2(250, 150);
                                                    legpos = new Vector2(-2, -8);
                                                    headpos = new Vector2(0, 0);
                                                    gunpos = new Vector2(0, 0);
                                                    reverse = SpriteEffects.None;
                                                    gun_reverse = SpriteEffects.None;
                                                    prompt_me = false;
                                                    menu_transition = 100;
                                                    back_to_main_menu = true;
                                                    current_level = 1;
                                                    menu = true;
                                                    item_warning = false;
                                                    show_level = 0;
                                                    show_level_background = 0;
                                                    show_level_text = 0;
                                                    game_over = false;
                                                    if (networkSession != null) {
                                                        networkSession.Dispose();
                                                        while (!networkSession.IsDisposed) {
                                                        }

                                                        networkSession = null;
                                                    }

                                                    if (know_device) {
                                                        GameSaveRequested = true;
                                                        is_saving = 0;
                                                    }
                                                }
                                            }

                                            // look for big changes that would affect movements/speed
                                            if (life > 0) {
                                                // temp_speed keeps the base speed. The boosts below
                                                // change myspeed only for this frame's movement, and
                                                // it is restored at the end of this block. Endurance
                                                // (perk 10) adds 1 below 80 life and 2 below 50.
                                                temp_speed = myspeed;

                                                // hot transition
                                                if (hot_timer > 0) {
                                                    myspeed += 6;
                                                }

                                                // endurance
                                                if (perkCheck(10)) {
                                                    if (life < 80) {
                                                        myspeed++;
                                                    }

                                                    if (life < 50) {
                                                        myspeed++;
                                                    }
                                                }

                                                // sword
                                                if (sword_attack_timer > 0) {
                                                    // Sword swing speed: +6 for swing frames 1 to 14, +8
                                                    // for 15 to 29, +2 for 30 to 39, and -1 from 40 on.
                                                    if (sword_attack_timer < 15) {
                                                        myspeed += 6;
                                                    } else {
                                                        if (sword_attack_timer < 30) {
                                                            myspeed += 8;
                                                        } else {
                                                            if (sword_attack_timer < 40) {
                                                                myspeed += 2;
                                                            } else {
                                                                myspeed--;
                                                            }
                                                        }
                                                    }
                                                }

                                                // character physics
                                                if (jump_time == 0) {
                                                    // Unless a jump is rising, the player counts as
                                                    // falling and fall_damage counts airborne frames.
                                                    // The collision pass clears falling when the body
                                                    // stands on a block.
                                                    falling = true;
                                                    fall_damage++;
                                                }

                                                // Both directions start open each frame. A side
                                                // contact below closes one, and the walk code reads
                                                // these flags.
                                                move_left = true;
                                                move_right = true;

                                                // checking collision with the map
                                                Vector2 newpos = bodypos;

                                                // The body box reaches 15 px to each side, 22 px
                                                // down and 44 px up from the centre (radius_h × 2
                                                // upward). newpos is where the stick and gravity
                                                // would put the body, and it is used only for
                                                // testing. The real move happens later through
                                                // move_left, move_right and the jump code.
                                                int radius_w = 15;
                                                int radius_h = 22;
                                                if (ice_block <= 0) {
                                                    if (current.ThumbSticks.Left.X >= 0.24f) {
                                                        newpos.X += myspeed;
                                                    }

                                                    if (current.ThumbSticks.Left.X <= -0.24f) {
                                                        newpos.X -= myspeed;
                                                    }

                                                    // for jumping or gravity
                                                    if (falling) {
                                                        newpos.Y += 4;
                                                    }
                                                }

                                                // Rising jump profile: 4 px per frame above 30, 3
                                                // above 15, 2 above 5. The real move below uses the
                                                // same steps.
                                                if (jump_time > 0) {
                                                    if (jump_time > 30) {
                                                        newpos.Y -= 4;
                                                        // Letting go of the left trigger while jump_time is
                                                        // between 31 and 62 cuts it to 21 for a short hop. A
                                                        // jump started at 90 by perk 0 cannot be cut for its
                                                        // first 28 frames.
                                                        if (jump_time <= 62 &&
                                                            current.Triggers.Left < 0.75f) // instant big jump
                                                        {
                                                            jump_time = 21;
                                                        }
                                                    } else {
                                                        if (jump_time > 15) {
                                                            newpos.Y -= 3;
                                                        } else {
                                                            if (jump_time > 5) {
                                                                newpos.Y -= 2;
                                                            }
                                                        }
                                                    }
                                                }

                                                Vector2 rel;

                                                /* Block Map Grid location */
                                                rel.X = (int)(bodypos.X - bodypos.X % 100) / 100;
                                                // Map cells are 100 px squares, so (x - x % 100) /
                                                // 100 is the cell index. For example, x 345 gives
                                                // column 3.
                                                rel.Y = (int)(bodypos.Y - bodypos.Y % 100) / 100;


                                                // Only the 5 × 5 cells around the body are tested,
                                                // and indices outside max_x × max_y are skipped.
                                                for (int i = (int)rel.X - 2; i < (int)rel.X + 2 + 1; i++) {
                                                    for (int j = (int)rel.Y - 2;
                                                        j < (int)rel.Y + 2 + 1;
                                                        j++) {
                                                        if (i > -1 && i < max_x && j > -1 && j < max_y) {
                                                            if (map[i, j] > 0) {
                                                                // A solid cell (map value above 0) is handled once
                                                                // the test box overlaps it. The checks run in order
                                                                // and the first match wins.
                                                                if (newpos.X + radius_w >= i * 100 &&
                                                                    newpos.X - radius_w <=
                                                                    i * 100 + 100 &&
                                                                    newpos.Y + radius_h >= j * 100 &&
                                                                    newpos.Y - radius_h * 2 <=
                                                                    j * 100 + 100) {
                                                                    bool check = false;
                                                                    // Landing on top snaps the body 4 px above the block
                                                                    // and stops the fall. For example, row 3 gives y =
                                                                    // 300 - 4 - 22 = 274.
                                                                    if (newpos.Y - radius_h < j * 100 &&
                                                                        bodypos.X +
                                                                        radius_w >= i * 100 &&
                                                                        bodypos.X -
                                                                        radius_w <=
                                                                        i * 100 + 100) // touching top of wall
                                                                    {
                                                                        bodypos.Y =
                                                                            j * 100 - 4 - radius_h;
                                                                        falling = false;
                                                                        check = true;
                                                                    }

                                                                    // Hitting the underside pushes the body below the
                                                                    // block (row 3 gives y = 444), ends the jump and
                                                                    // starts the fall.
                                                                    if (!check && newpos.Y + radius_h * 2 >
                                                                        j * 100 + 100 &&
                                                                        bodypos.X +
                                                                        radius_w >= i * 100 &&
                                                                        bodypos.X -
                                                                        radius_w <=
                                                                        i * 100 + 100) // touching bottom of leg (so you have to jump first)
                                                                    {
                                                                        bodypos.Y =
                                                                            j * 100 + 100 + radius_h * 2;
                                                                        jump_time = 0;
                                                                        falling = true;
                                                                        check = true;
                                                                    }

                                                                    // Side contacts use the current position for the
                                                                    // vertical overlap, so a block the body is passing
                                                                    // over does not block sideways movement.
                                                                    if (!check && newpos.X - radius_w <
                                                                        i * 100 && bodypos.Y +
                                                                        radius_h >=
                                                                        j * 100 &&
                                                                        bodypos.Y -
                                                                        radius_h * 2 <=
                                                                        j * 100 + 100) // touching right wall
                                                                    {
                                                                        move_right = false;
                                                                        check = true;
                                                                    }

                                                                    if (!check && newpos.X + radius_w >
                                                                        i * 100 + 100 && bodypos.Y +
                                                                        radius_h >=
                                                                        j * 100 &&
                                                                        bodypos.Y -
                                                                        radius_h * 2 <=
                                                                        j * 100 + 100) // touching left wall
                                                                    {
                                                                        move_left = false;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // hit the floor (not maintaining a jump)
                                                if (!falling) {
                                                    // you took fall damage
                                                    if (fall_damage > 120) {
                                                        // Landing: beyond 120 airborne frames the excess is
                                                        // taken from life, so 150 frames costs 30, unless
                                                        // perk 11 is held. killed_by names a recent shooter
                                                        // if one is set. fall_damage restarts on every
                                                        // landing.
                                                        if (!perkCheck(11)) {
                                                            life -= fall_damage - 120;
                                                            if (life <= 0) {
                                                                you_died();
                                                                if (killed_by == "") {
                                                                    Add_Message("You died from falling!");
                                                                } else {
                                                                    Add_Message(killed_by + " killed you!");
                                                                }
                                                            }
                                                        }
                                                    }

                                                    fall_damage = 0;
                                                }

                                                // Walking: the left stick past ±0.24 sets facing,
                                                // advances the walk cycle and moves the body by
                                                // myspeed. It does not move if a wall blocks that
                                                // side or the inventory is open.
                                                if (!back_to_main_menu) {
                                                    // Aiming the right stick against the walk direction
                                                    // sets cam_distance to 20 instead of 75 and turns
                                                    // the gun to face it.
                                                    if (current.ThumbSticks.Left.X >= 0.24f) {
                                                        if (current.ThumbSticks.Right.X <= -0.24f) {
                                                            cam_distance = 20;
                                                        } else {
                                                            cam_distance = 75;
                                                        }

                                                        running++;
                                                        if (move_right) {
                                                            if (!inventory) {
                                                                bodypos.X += myspeed;
                                                            }
                                                        }

                                                        reverse = SpriteEffects.None;

                                                        if (current.ThumbSticks.Right.X <= -0.24f) {
                                                            gun_reverse = SpriteEffects.FlipHorizontally;
                                                        } else {
                                                            gun_reverse = SpriteEffects.None;
                                                        }
                                                    } else {
                                                        if (current.ThumbSticks.Left.X <= -0.24f) {
                                                            if (current.ThumbSticks.Right.X >= 0.24f) {
                                                                cam_distance = 20;
                                                            } else {
                                                                cam_distance = 75;
                                                            }

                                                            reverse = SpriteEffects.FlipHorizontally;


                                                            running++;
                                                            if (move_left) {
                                                                if (!inventory) {
                                                                    bodypos.X -= myspeed;
                                                                }
                                                            }

                                                            if (current.ThumbSticks.Right.X >= 0.24f) {
                                                                gun_reverse = SpriteEffects.None;
                                                            } else {
                                                                gun_reverse = SpriteEffects.FlipHorizontally;
                                                            }
                                                        } else {
                                                            // With the stick centred the walk cycle stops at 0
                                                            // and cam_distance returns to 75.
                                                            running = 0;
                                                            cam_distance = 75;
                                                        }
                                                    }
                                                }

                                                // jump movement
                                                if (!falling && jump_time == 0) {
                                                    // On the ground the walk cycle drives legs, gun and
                                                    // head bob as on the menu.
                                                    cam_distance_Y = 0;

                                                    if (running > 44) {
                                                        running = 5;
                                                    }

                                                    mylegs = (running - running % 5) / 5;

                                                    if (running < 30) {
                                                        gunpos.Y = running / 5;
                                                        gunpos.X = running / 5;

                                                        headpos.Y = running / 5 / 2;
                                                        headpos.X = running / 5 / 2;
                                                    } else {
                                                        gunpos.Y = 12 - running / 5;
                                                        gunpos.X = 12 - running / 5;

                                                        headpos.Y = 6 - running / 5 / 2;
                                                        headpos.X = 6 - running / 5 / 2;
                                                    }

                                                    if (!inventory && !back_to_main_menu && ice_block <= 0) {
                                                        // A fresh left-trigger press starts a jump of 62
                                                        // frames, or 90 with perk 0. A jump cannot start in
                                                        // the inventory, in the leave prompt or while frozen
                                                        // in ice.
                                                        if (
                                                            current.Triggers.Left >= 0.75f &&
                                                            old.Triggers.Left < 0.75f) {
                                                            sounds[8].Play();
                                                            jump_time = 62;
                                                            if (perkCheck(0)) {
                                                                jump_time += 28;
                                                            }
                                                        }
                                                    }
                                                } // Else for(jumping) case
                                                else {
                                                    // In the air, the jump moves the body by the same
                                                    // steps as the newpos test and sets a vertical
                                                    // camera offset. With no jump left the body falls 4
                                                    // px per frame.
                                                    if (jump_time > 0) {
                                                        jump_time--;

                                                        if (jump_time > 30) {
                                                            bodypos.Y -= 4;
                                                            cam_distance_Y = -7.5f;
                                                        } else {
                                                            if (jump_time > 15) {
                                                                bodypos.Y -= 3;
                                                                cam_distance_Y = -15;
                                                            } else {
                                                                if (jump_time > 5) {
                                                                    bodypos.Y -= 2;
                                                                    cam_distance_Y = -20;
                                                                } else {
                                                                    cam_distance_Y = 0;
                                                                }
                                                            }
                                                        }
                                                    } else {
                                                        bodypos.Y += 4;
                                                        cam_distance_Y = 15;
                                                    }

                                                    // The air leg frame is 10 while rising and 9 while
                                                    // hanging or falling.
                                                    if (jump_time > 5) {
                                                        mylegs = 10;
                                                    } else {
                                                        mylegs = 9;
                                                    }
                                                }

                                                // Aiming: the right stick sets gun facing. Its Y
                                                // value gives gun rotation up to ±0.9 rad and head
                                                // rotation up to ±0.5 rad, mirrored when flipped.
                                                if (!anvil_screen && !inventory && !back_to_main_menu && ice_block <= 0) {
                                                    if (current.ThumbSticks.Right.X >= 0.24f) {
                                                        gun_reverse = SpriteEffects.None;
                                                    } else {
                                                        if (current.ThumbSticks.Right.X <= -0.24f) {
                                                            gun_reverse = SpriteEffects.FlipHorizontally;
                                                        }
                                                    }

                                                    if (gun_reverse == SpriteEffects.None) {
                                                        // get head rotation
                                                        gunrot = current.ThumbSticks.Right.Y *
                                                                 -.90f;
                                                        headrot = current.ThumbSticks.Right.Y *
                                                                  -.50f;
                                                    } else {
                                                        // get head rotation
                                                        gunrot = current.ThumbSticks.Right.Y * .90f;
                                                        headrot = current.ThumbSticks.Right.Y * .50f;
                                                    }

                                                    // head_tilt is the offset from the head point to
                                                    // what Move returns for angle headrot and distance
                                                    // headrot × 25. For example, headrot 0.5 uses a
                                                    // distance of 12.5.
                                                    if (headrot != 0) {
                                                        head_tilt = Move(
                                                            new Vector2(headpos.X + bodypos.X,
                                                                headpos.Y + bodypos.Y + HEAD_Y),
                                                            headrot,
                                                            headrot * 25.0f);

                                                        head_tilt.X -=
                                                            bodypos.X +
                                                            headpos.X;
                                                        head_tilt.Y -= headpos.Y + bodypos.Y + HEAD_Y;
                                                    } else {
                                                        head_tilt = new Vector2(0, 0);
                                                    }

                                                    // add more tilt to aim
                                                    if (aimAmt > 0 && !ammo_reload) {
                                                        // While aiming and not reloading, aimAmt adds up to
                                                        // 5 px to the tilt's X toward the facing and 2.5 px
                                                        // to its Y.
                                                        if (gun_reverse == SpriteEffects.None) {
                                                            head_tilt.X += aimAmt * 0.5f;
                                                        } else {
                                                            head_tilt.X -= aimAmt * 0.5f;
                                                        }
                                                        head_tilt.Y += aimAmt * 0.25f;
                                                    }

                                                    // aim builds up while the trigger is held
                                                    if (current.Triggers.Right > 0.75f) {
                                                        // Holding the right trigger builds aimAmt to 10 over
                                                        // ten frames, and it decays by 1 per frame on
                                                        // release.
                                                        aimAmt++;
                                                        if (aimAmt > 10) {
                                                            aimAmt = 10;
                                                        }
                                                    } else {
                                                        aimAmt--;
                                                        if (aimAmt < 0) {
                                                            aimAmt = 0;
                                                        }
                                                    }
                                                }

                                                // Reset movement to a default speed
                                                myspeed = temp_speed;
                                            }

                                            if (life > 0) {
                                                // gun pistol/rifle muzzle fire
                                                if (sword_attack_timer == 0) {
                                                    // Recoil: gunpos.X is pushed by muzzle_time against
                                                    // the body's facing. muzzle_time is 5 right after a
                                                    // shot and falls 1 per frame. This overrides the
                                                    // walk bob set earlier.
                                                    if (reverse == SpriteEffects.None) {
                                                        gunpos.X = -muzzle_time;
                                                    } else {
                                                        gunpos.X = muzzle_time;
                                                    }

                                                    if (muzzle_time > 0) {
                                                        muzzle_time--;
                                                    }

                                                    // gun rifle/pistol firing
                                                    if (!ammo_reload) {
                                                        // An empty magazine, or Y with rounds missing, calls
                                                        // get_gun_attributes_to_reload.
                                                        if (ammo == 0 || ammo < ammo_max &&
                                                            current.Buttons.Y == ButtonState.Pressed &&
                                                            old.Buttons.Y == ButtonState.Released) {
                                                            get_gun_attributes_to_reload(mygun.id);
                                                        }

                                                        // The right trigger is tested as held, not as an
                                                        // edge. reloading_time limits fire to one shot per
                                                        // reload_time frames, halved with perk 5. With the
                                                        // sword active, pulling the trigger starts a swing
                                                        // instead.
                                                        if (current.Triggers.Right >= 0.75f && reloading_time == 0 &&
                                                            !inventory && !back_to_main_menu) {
                                                            if (sword_timer > 0) {
                                                                sword_attack_timer = 1;
                                                            } else {
                                                                // Every gun except 2 ejects a casing. Sound 4 plays
                                                                // for gun ids below 3, sound 2 for 3 and sound 11
                                                                // for 4.
                                                                if (mygun.id != 2) {
                                                                    // don't do casing if using rocket launcher
                                                                    shoot_player_gun_casing(bodypos,
                                                                        gunpos,
                                                                        gun_reverse,
                                                                        gunrot);
                                                                }

                                                                if (mygun.id < 3) {
                                                                    play_sound_nearby(4,
                                                                        bodypos); // pistol and my machine gun both use pistol for now
                                                                } else {
                                                                    if (mygun.id == 3) {
                                                                        play_sound_nearby(2,
                                                                            bodypos); // sword/melee 
                                                                    } else {
                                                                        if (mygun.id == 4) {
                                                                            play_sound_nearby(11,
                                                                                bodypos); // rocket 
                                                                        }
                                                                    }
                                                                }

                                                                // firststrike doubles only the next shot and is
                                                                // consumed by it. The local damage copies
                                                                // mygun.damage and shadows the field of the same
                                                                // name.
                                                                var damage = mygun.damage;
                                                                if (firststrike) {
                                                                    firststrike = false;
                                                                    damage *= 2;
                                                                }

                                                                if (gun_reverse == SpriteEffects.None) {
                                                                    // Gun 0 fires five type 0 bullets fanned at 0, ±0.06
                                                                    // and ±0.15 rad. Gun 1 fires one type 1 bullet from
                                                                    // the gun. Gun 2 fires type 2 from 15 px higher. Gun
                                                                    // 4 fires type 7 from 5 px lower.
                                                                    if (mygun.id == 0) {
                                                                        // ultimate machine gun
                                                                        Add_Bullet(0,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X + 10,
                                                                                gunpos.Y + bodypos.Y),
                                                                            gunrot,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");

                                                                        Add_Bullet(0,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X + 10,
                                                                                gunpos.Y + bodypos.Y),
                                                                            gunrot + 0.15f,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");

                                                                        Add_Bullet(0,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X + 10,
                                                                                gunpos.Y + bodypos.Y),
                                                                            gunrot - 0.15f,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");

                                                                        Add_Bullet(0,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X + 10,
                                                                                gunpos.Y + bodypos.Y),
                                                                            gunrot + .06f,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");

                                                                        Add_Bullet(0,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X + 10,
                                                                                gunpos.Y + bodypos.Y),
                                                                            gunrot - .06f,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");
                                                                    }

                                                                    if (mygun.id == 1) {
                                                                        // riot gun
                                                                        Add_Bullet(1,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X,
                                                                                gunpos.Y + bodypos.Y),
                                                                            gunrot,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");
                                                                    }

                                                                    if (mygun.id == 2) {
                                                                        // rocket launcher
                                                                        Add_Bullet(2,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X + 10,
                                                                                gunpos.Y + bodypos.Y - 15),
                                                                            gunrot,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");
                                                                    }

                                                                    if (mygun.id == 4) {
                                                                        // plasma cannon
                                                                        Add_Bullet(7,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X + 10,
                                                                                gunpos.Y + bodypos.Y + 5),
                                                                            gunrot,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");
                                                                    }
                                                                } else {
                                                                    // A flipped gun spawns 10 px on the other side and
                                                                    // adds 3.14 to every angle. Gun 3 spawns nothing
                                                                    // here.
                                                                    if (mygun.id == 0) {
                                                                        // ultimate machine gun
                                                                        Add_Bullet(0,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X - 10,
                                                                                gunpos.Y + bodypos.Y),
                                                                            3.14f + gunrot,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");

                                                                        Add_Bullet(0,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X - 10,
                                                                                gunpos.Y + bodypos.Y),
                                                                            3.14f + gunrot + 0.15f,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");

                                                                        Add_Bullet(0,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X - 10,
                                                                                gunpos.Y + bodypos.Y),
                                                                            3.14f + gunrot - 0.15f,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");

                                                                        Add_Bullet(0,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X - 10,
                                                                                gunpos.Y + bodypos.Y),
                                                                            3.14f + gunrot + .06f,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");

                                                                        Add_Bullet(0,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X - 10,
                                                                                gunpos.Y + bodypos.Y),
                                                                            3.14f + gunrot - .06f,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");
                                                                    }

                                                                    if (mygun.id == 1) {
                                                                        // riot gun
                                                                        Add_Bullet(1,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X,
                                                                                gunpos.Y + bodypos.Y),
                                                                            3.14f + gunrot,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");
                                                                    }

                                                                    if (mygun.id == 2) {
                                                                        // rocket launcher
                                                                        Add_Bullet(2,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X - 10,
                                                                                gunpos.Y + bodypos.Y - 15),
                                                                            3.14f + gunrot,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");
                                                                    }

                                                                    if (mygun.id == 4) {
                                                                        // plasma cannon
                                                                        Add_Bullet(7,
                                                                            new Vector2(
                                                                                gunpos.X + bodypos.X - 10,
                                                                                gunpos.Y + bodypos.Y + 5),
                                                                            3.14f + gunrot,
                                                                            10,
                                                                            SpriteEffects.None,
                                                                            damage,
                                                                            "player");
                                                                    }
                                                                }

                                                                // After a shot come 5 frames of recoil and the
                                                                // reload delay. One round is used unless the laser
                                                                // is running, which makes ammo unlimited.
                                                                muzzle_time = 5;
                                                                reloading_time = reload_time;

                                                                // double tap reduction
                                                                if (perkCheck(5)) {
                                                                    reloading_time /= 2;
                                                                }

                                                                if (laser_timer == 0) {
                                                                    ammo--;
                                                                }

                                                                if (myGamer != null && !Guide.IsTrialMode) {
                                                                    try {
                                                                        foreach (LocalNetworkGamer gamer in
                                                                            networkSession.LocalGamers) {
                                                                            // the second part ensures the message does not get read more than once
                                                                            if (gamer.ToString() == myGamer.Gamertag) {
                                                                                // Message 2 sends the aim angle byte, the 0/1 gun
                                                                                // facing byte and damage as one byte, so only the
                                                                                // low 8 bits of damage arrive.
                                                                                packetWriter.Write((byte)2); // we want to send damage

                                                                                float real_amt = 0;
                                                                                real_amt = gunrot * 256f;
                                                                                real_amt /= 6.2831855f;
                                                                                packetWriter.Write((byte)real_amt);

                                                                                Alpha8 test =
                                                                                    new Alpha8();
                                                                                if (gun_reverse ==
                                                                                    SpriteEffects.None) {
                                                                                    test.PackedValue = 1;
                                                                                } else {
                                                                                    test.PackedValue = 0;
                                                                                }

                                                                                packetWriter.Write(test.PackedValue);
                                                                                packetWriter.Write((byte)damage);
                                                                            }
                                                                        }
                                                                    } catch {
                                                                        // host left
                                                                        host_left = true;
                                                                        // Same lost-host teardown, reached when writing the
                                                                        // shot message fails.
                                                                        bodypos = new Vector2(250, 150);
                                                                        legpos = new Vector2(-2, -8);
                                                                        headpos = new Vector2(0, 0);
                                                                        gunpos = new Vector2(0, 0);
                                                                        reverse = SpriteEffects.None;
                                                                        gun_reverse = SpriteEffects.None;
                                                                        prompt_me = false;
                                                                        menu_transition = 100;
                                                                        back_to_main_menu = true;
                                                                        current_level = 1;
                                                                        menu = true;
                                                                        item_warning = false;
                                                                        show_level = 0;
                                                                        show_level_background = 0;
                                                                        show_level_text = 0;
                                                                        game_over = false;
                                                                        if (networkSession != null) {
                                                                            networkSession.Dispose();
                                                                            while (!networkSession.IsDisposed) {
                                                                            }

                                                                            networkSession = null;
                                                                        }

                                                                        if (know_device) {
                                                                            GameSaveRequested = true;
                                                                            is_saving = 0;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    } else {
                                                        // every "reloading" time the player is reloading
                                                        if (reloading_time == 0) {
                                                            // Reload animation: after reloading_time runs out,
                                                            // ammo_reload_counter must pass ammo_reload_speed
                                                            // before each step. Each step therefore lasts speed
                                                            // + 1 frames and shows the next image from
                                                            // ammo_reload_frames.
                                                            ammo_reload_counter++;
                                                            if (
                                                                ammo_reload_counter > ammo_reload_speed) {
                                                                // For gun 2, step 3 ejects a casing, plus a second
                                                                // casing with perk 1 when reloading from empty.
                                                                if (
                                                                    mygun.id == 2 &&
                                                                    ammo_reload_index ==
                                                                    3) // just load rocket
                                                                  {
                                                                    // bullet casing early only if reloading from 0
                                                                    shoot_player_gun_casing(bodypos,
                                                                        gunpos,
                                                                        gun_reverse,
                                                                        gunrot);
                                                                    if (perkCheck(1)) {
                                                                        if (ammo == 0) {
                                                                            // insert second round casing
                                                                            shoot_player_gun_casing(bodypos,
                                                                                gunpos,
                                                                                gun_reverse,
                                                                                gunrot);
                                                                        }
                                                                    }
                                                                }

                                                                ammo_reload_counter = 0;
                                                                ammo_reload_index++;
                                                            }

                                                            if (
                                                                ammo_reload_index <
                                                                ammo_reload_frames.Count()) {
                                                                mygun.image =
                                                                    ammo_reload_frames[ammo_reload_index];
                                                            } else {
                                                                // After the last frame the magazine is filled and
                                                                // the reload ends.
                                                                ammo = ammo_max;
                                                                ammo_reload = false;
                                                                get_gun_ammo_max(mygun.id);
                                                            }
                                                        }
                                                    }

                                                    if (reloading_time > 0) {
                                                        reloading_time--;
                                                    }
                                                }
                                            }

                                            // bullets are being made active and moving
                                            for (int i = 0; i < bullet.Count(); i++) {
                                                // Every active bullet moves, then is tested against
                                                // solid cells in the 5 × 5 block around its grid
                                                // cell, using its sprite rectangle as the hit box.
                                                if (bullet[i].active) {
                                                    bullet[i].Update();

                                                    Vector2 rel;

                                                    /* Block Map Grid location */
                                                    rel.X = (int)(bullet[i].pos.X - bullet[i].pos.X % 100) / 100;
                                                    rel.Y = (int)(bullet[i].pos.Y - bullet[i].pos.Y % 100) / 100;


                                                    for (int j = (int)rel.X - 2; j < (int)rel.X + 2 + 1; j++) {
                                                        for (int k = (int)rel.Y - 2;
                                                            k < (int)rel.Y + 2 + 1;
                                                            k++) {
                                                            if (j > -1 && j < max_x && k > -1 && k < max_y) {
                                                                // A wall hit deactivates the bullet and leaves blood
                                                                // 8 and debris 26. Types 5 and 7 pass through walls.
                                                                if (map[j, k] > 0 && bullet[i].type != 5 &&
                                                                    bullet[i].type != 7) {
                                                                    // bullet landmines and plasma don't die to walls
                                                                    // collision detection
                                                                    if (bullet[i].pos.X +
                                                                        bullets_rectangles[bullet[i].type].Width /
                                                                        2 >= j * 100 &&
                                                                        bullet[i].pos.X -
                                                                        bullets_rectangles[bullet[i].type].Width /
                                                                        2 <= j * 100 + 100 &&
                                                                        bullet[i].pos.Y +
                                                                        bullets_rectangles[bullet[i].type].Height /
                                                                        2 >= k * 100 &&
                                                                        bullet[i].pos.Y -
                                                                        bullets_rectangles[bullet[i].type].Height /
                                                                        2 <= k * 100 + 100) {
                                                                        bullet[i].active = false;
                                                                        Add_Blood(8, bullet[i].pos);
                                                                        Add_Debris(26, bullet[i].pos);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            if (life > 0) {
                                                // Hit flash: myblink recovers 0.1 per frame up to 1.
                                                // While got_hit runs down, it drops to 0.1 whenever
                                                // it climbs past 0.5, which makes it flicker.
                                                if (myblink < 1) {
                                                    myblink += 0.1f;
                                                }

                                                if (myblink > 1) {
                                                    myblink = 1;
                                                }

                                                if (got_hit > 0) {
                                                    got_hit--;
                                                }

                                                if (got_hit > 0 && myblink > 0.5f) {
                                                    myblink = 0.1f;
                                                }
                                            } else {
                                                // When dead and draw_[1] is false, bodypos copies
                                                // the old_position of the first living other player.
                                                if (!draw_[1]) {
                                                    for (int i = 0; i < otherPlayers.Count(); i++) {
                                                        if (otherPlayers[i] != null) {
                                                            if (otherPlayers[i].life > 0) {
                                                                bodypos = otherPlayers[i].old_position;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }

                                                // While myblink is above 0, each body part whose
                                                // draw_ flag is set is moved by Move_Body_Parts.
                                                // myblink is clamped at 0.
                                                if (myblink > 0) {
                                                    if (draw_[2]) {
                                                        Move_Body_Parts(get_heads_rectangle(myhead), ref headpos, 2);
                                                    }
                                                    if (draw_[1]) {
                                                        Move_Body_Parts(get_bodies_rectangle(mybody), ref bodypos, 1);
                                                    }
                                                    if (draw_[3]) {
                                                        Move_Body_Parts(get_guns_rectangle(mygun.image), ref gunpos, 3);
                                                    }

                                                    if (draw_[0]) {
                                                        Move_Body_Parts(legs_rectangles[0], ref legpos, 0);
                                                    }
                                                }

                                                if (myblink <= 0) {
                                                    myblink = 0;
                                                }
                                            }

                                            // current_timer ticks about once a second, sped up by
                                            // 5% per point of passive_amounts[3]. With 4 points it
                                            // gathers 1.2 seconds per second. Everything inside
                                            // runs once per tick, so that passive also speeds
                                            // cooldowns and regeneration.
                                            current_timer +=
                                                (float)gameTime.ElapsedGameTime.TotalSeconds +
                                                (float)gameTime.ElapsedGameTime.TotalSeconds * passive_amounts[3] *
                                                0.05f;
                                            if (current_timer > 1) {
                                                current_timer--;

                                                // only for pvp games
                                                if (current_level >= -6 && current_level < -3) {
                                                    // Flag mode, each tick: flagtimer advances toward
                                                    // its cap of 30 for the host's relocation check.
                                                    // contested becomes true if any living other player
                                                    // is within FLAG_SCORE_DISTANCE.
                                                    flagtimer++;
                                                    if (!(flagtimer < 30)) {
                                                        flagtimer = 30;
                                                    }
                                                    contested = false;
                                                    for (int i = 0; i < otherPlayers.Count(); i++) {
                                                        if (otherPlayers[i] != null) {
                                                            if (otherPlayers[i].life > 0) {
                                                                if (Vector2.Distance(
                                                                        otherPlayers[i].bodypos,
                                                                        flagpos) <= FLAG_SCORE_DISTANCE) {
                                                                    contested = true;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (!contested) {
                                                        // An uncontested tick in range gives 15 + 2 × level
                                                        // XP and one point. While money is below 99,
                                                        // reaching 90 or 180 points grants one money.
                                                        if (Vector2.Distance(bodypos, flagpos) <= FLAG_SCORE_DISTANCE) {
                                                            add_to_xp_que(15 + level * 2);
                                                            mykills++;
                                                            if (money < 99 && (mykills == 90 || mykills == 180)) {
                                                                Add_Popup(bodypos, 60, announce[0], announce_color[0]);
                                                                money++;
                                                            }
                                                        }
                                                    }
                                                }

                                                if (life > 0) {
                                                    // life back model
                                                    lifeback++;
                                                    // Regeneration: after more than LIFEBACK_SECONDS
                                                    // ticks, 15 life is restored up to lifemax and the
                                                    // count restarts. At full life the counter keeps
                                                    // growing, so healing starts on the first tick after
                                                    // damage.
                                                    if (lifeback > LIFEBACK_SECONDS) {
                                                        if (life < lifemax && life > 0) {
                                                            life += 15;
                                                            if (life > lifemax) {
                                                                life = lifemax;
                                                            }
                                                            lifeback = 0;
                                                        }
                                                    }

                                                    // cooldown - abilities / specials / specialties
                                                    if (special1_timer == 0) {
                                                        // A special's cooldown drops only while its effect
                                                        // timer is 0, by 1 per tick or by 2 with perk 4, and
                                                        // is floored at 0.
                                                        if (
                                                            // cooldown specialty
                                                            perkCheck(4)) {
                                                            special1_cooldown--;
                                                        }

                                                        special1_cooldown--;
                                                        if (special1_cooldown < 0) {
                                                            special1_cooldown = 0;
                                                        }
                                                    }

                                                    if (special2_timer == 0) {
                                                        if (
                                                            // cooldown specialty
                                                            perkCheck(4)) {
                                                            special2_cooldown--;
                                                        }

                                                        special2_cooldown--;
                                                        if (special2_cooldown < 0) {
                                                            special2_cooldown = 0;
                                                        }
                                                    }

                                                    special1_timer--;
                                                    if (special1_timer < 0) {
                                                        special1_timer = 0;
                                                    }

                                                    special2_timer--;
                                                    if (special2_timer < 0) {
                                                        special2_timer = 0;
                                                    }

                                                    // sword_timer at 1 is the sword's last tick. The
                                                    // swing stops and the saved head and the gun's ammo
                                                    // maximum come back before the timer reaches 0.
                                                    if (sword_timer == 1) {
                                                        // just as it expires (the following 0 will, so here is what we should do)
                                                        sword_attack_timer = 0;
                                                        myhead = saveThread.Save_Data.head;
                                                        get_gun_ammo_max(mygun.id);
                                                    }

                                                    // item timer uses
                                                    sword_timer--;
                                                    if (sword_timer < 0) {
                                                        sword_timer = 0;
                                                    }

                                                    hot_timer--;
                                                    if (hot_timer < 0) {
                                                        hot_timer = 0;
                                                    }

                                                    // landmine_timer at 1 is its last tick. A type 5
                                                    // mine is dropped two bullet-widths behind the
                                                    // body's x and 20 px lower, with 100 damage.
                                                    if (landmine_timer == 1) {
                                                        // before timer destroy, use it to release landmine then
                                                        Add_Bullet(5,
                                                            new Vector2(
                                                                bodypos.X - bullets_rectangles[5].Width * 2,
                                                                bodypos.Y + 20),
                                                            0,
                                                            0,
                                                            reverse,
                                                            100,
                                                            "player"); // melee
                                                        // Message 5 announces the mine as two half floats, x
                                                        // and y + 23.
                                                        if (myGamer != null && !Guide.IsTrialMode) {
                                                            try {
                                                                foreach (LocalNetworkGamer gamer in
                                                                    networkSession.LocalGamers) {
                                                                    // the second part ensures the message does not get read more than once
                                                                    if (gamer.ToString() == myGamer.Gamertag) {
                                                                        // bullets being formed
                                                                        packetWriter.Write((byte)5); // we want to send damage

                                                                        HalfSingle test =
                                                                            new HalfSingle(bodypos.X);
                                                                        packetWriter.Write(test.PackedValue);

                                                                        test =
                                                                            new HalfSingle(bodypos.Y + 23);
                                                                        packetWriter.Write(test.PackedValue);
                                                                    }
                                                                }
                                                            } catch {
                                                                // host left
                                                                host_left = true;
                                                                // Same lost-host teardown, reached when writing the
                                                                // mine message fails.
                                                                bodypos = new Vector2(250, 150);
                                                                legpos = new Vector2(-2, -8);
                                                                headpos = new Vector2(0, 0);
                                                                gunpos = new Vector2(0, 0);
                                                                reverse = SpriteEffects.None;
                                                                gun_reverse = SpriteEffects.None;
                                                                prompt_me = false;
                                                                menu_transition = 100;
                                                                back_to_main_menu = true;
                                                                current_level = 1;
                                                                menu = true;
                                                                item_warning = false;
                                                                show_level = 0;
                                                                show_level_background = 0;
                                                                show_level_text = 0;
                                                                game_over = false;
                                                                if (networkSession != null) {
                                                                    networkSession.Dispose();
                                                                    while (!networkSession.IsDisposed) {
                                                                    }

                                                                    networkSession = null;
                                                                }

                                                                if (know_device) {
                                                                    GameSaveRequested = true;
                                                                    is_saving = 0;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    landmine_timer--;
                                                    if (landmine_timer < 0) {
                                                        landmine_timer = 0;
                                                    }

                                                    // laser_timer at 1 restores the gun saved when the
                                                    // laser started.
                                                    if (laser_timer == 1) {
                                                        mygun.id = save_original_gun;
                                                        get_gun_ammo_max(mygun.id);
                                                    }

                                                    laser_timer--;
                                                    if (laser_timer < 0) {
                                                        laser_timer = 0;
                                                    }

                                                    shield_timer--;
                                                    if (shield_timer < 0) {
                                                        shield_timer = 0;
                                                    }

                                                    smokescreen_timer--;
                                                    if (smokescreen_timer < 0) {
                                                        smokescreen_timer = 0;
                                                    }

                                                    vanish_timer--;
                                                    if (vanish_timer < 0) {
                                                        vanish_timer = 0;
                                                    }

                                                    buzzsaw_timer--;
                                                    if (buzzsaw_timer < 0) {
                                                        buzzsaw_timer = 0;
                                                    }
                                                }

                                                // only in multiplayer modes
                                                for (int i = 0; i < otherPlayers.Count(); i++) {
                                                    // On each tick every other player's special_timer is
                                                    // set to 0.
                                                    if (otherPlayers[i] != null) {
                                                        if (otherPlayers[i].special_timer > 0) {
                                                            otherPlayers[i].special_timer = 0;
                                                        }
                                                    }
                                                }
                                            }

                                            // update popuped
                                            for (int i = 0; i < popups.Count(); i++) {
                                                // Popups with lifespan left are updated. Expired
                                                // ones are skipped.
                                                if (popups[i].lifespan > 0) {
                                                    popups[i].Update();
                                                }
                                            }

                                            // Damage and armor return to their maximums once the
                                            // doubled effects end.
                                            if (double_damage <= 0) {
                                                damage = damagemax;
                                            }

                                            if (double_armor <= 0) {
                                                armor = armormax;
                                            }

                                            // shoot my bullets at other people
                                            for (int i = 0; i < bullet.Count(); i++) {
                                                // Versus levels: each active bullet is tested
                                                // against each other player, skipping bullets whose
                                                // good field names that player. The player's
                                                // position is interpolated between old_position and
                                                // bodypos by lerp_amount.
                                                if (bullet[i].active) {
                                                    if (current_level < 0) {
                                                        for (int T = 0; T < otherPlayers.Count(); T++) {
                                                            if (otherPlayers[T] != null) {
                                                                // A raised shield stops bullets in a strip 60 to 80
                                                                // px in front of the gun's facing, from 44 px above
                                                                // the centre to 22 px below.
                                                                if (otherPlayers[T].life > 0 &&
                                                                    otherPlayers[T].shield > 0 &&
                                                                    bullet[i].good !=
                                                                    otherPlayers[T].theGamer.ToString()) {
                                                                    // side shield, my own
                                                                    if (otherPlayers[T].gun_reverse ==
                                                                        SpriteEffects.None) {
                                                                        Vector2 co = Vector2.Lerp(
                                                                            otherPlayers[T].old_position,
                                                                            otherPlayers[T].bodypos,
                                                                            lerp_amount);
                                                                        if (bullet[i].pos.X +
                                                                            bullets_rectangles[bullet[i].type].Width /
                                                                            2 >= co.X + 60 &&
                                                                            bullet[i].pos.X -
                                                                            bullets_rectangles[bullet[i].type].Width /
                                                                            2 <= co.X + 80 &&
                                                                            bullet[i].pos.Y +
                                                                            bullets_rectangles[bullet[i].type].Height /
                                                                            2 >= co.Y - 44 &&
                                                                            bullet[i].pos.Y -
                                                                            bullets_rectangles[bullet[i].type].Height /
                                                                            2 <= co.Y + 22) {
                                                                            bullet[i].active = false;
                                                                        }
                                                                    } else {
                                                                        Vector2 co = Vector2.Lerp(
                                                                            otherPlayers[T].old_position,
                                                                            otherPlayers[T].bodypos,
                                                                            lerp_amount);
                                                                        if (bullet[i].pos.X +
                                                                            bullets_rectangles[bullet[i].type].Width /
                                                                            2 >= co.X - 80 &&
                                                                            bullet[i].pos.X -
                                                                            bullets_rectangles[bullet[i].type].Width /
                                                                            2 <= co.X - 100 + 60 &&
                                                                            bullet[i].pos.Y +
                                                                            bullets_rectangles[bullet[i].type].Height /
                                                                            2 >= co.Y - 44 &&
                                                                            bullet[i].pos.Y -
                                                                            bullets_rectangles[bullet[i].type].Height /
                                                                            2 <= co.Y + 22) {
                                                                            bullet[i].active = false;
                                                                        }
                                                                    }
                                                                }

                                                                if (otherPlayers[T].life > 0 &&
                                                                    bullet[i].good !=
                                                                    otherPlayers[T].theGamer
                                                                        .ToString()) // they're alive and my bullets can hit them aggain
                                                                {
                                                                    // real player standing hit detection
                                                                    Vector2 co = Vector2.Lerp(
                                                                        otherPlayers[T].old_position,
                                                                        otherPlayers[T].bodypos,
                                                                        lerp_amount);
                                                                    // The body hit box is 32 px each side, 44 px up and
                                                                    // 38 px down.
                                                                    if (bullet[i].pos.X +
                                                                        bullets_rectangles[bullet[i].type].Width / 2 >=
                                                                        co.X - 32 &&
                                                                        bullet[i].pos.X -
                                                                        bullets_rectangles[bullet[i].type].Width / 2 <=
                                                                        co.X + 32 &&
                                                                        bullet[i].pos.Y +
                                                                        bullets_rectangles[bullet[i].type].Height /
                                                                        2 >= co.Y - 44 &&
                                                                        bullet[i].pos.Y -
                                                                        bullets_rectangles[bullet[i].type].Height /
                                                                        2 <= co.Y + 38) {
                                                                        bullet[i].active = false;
                                                                        otherPlayers[T].killed_by = bullet[i].good;

                                                                        // Bullet types below 3 mark a normal death and other
                                                                        // types a special death. Local bullets play sound 5.
                                                                        // Hits more than 12 px above the centre mark a
                                                                        // headshot. Life is not reduced here; each client
                                                                        // reduces its own life in the local check below.
                                                                        if (bullet[i].type <
                                                                            3) // not machine sword or other specials bullet
                                                                        {
                                                                            otherPlayers[T].special_death = false;
                                                                        } else {
                                                                            otherPlayers[T].special_death = true;
                                                                        }

                                                                        //Play sound if player hit
                                                                        if (bullet[i].good == "player") {
                                                                            otherPlayers[T].headshot_last = false;
                                                                            sounds[5].Play();
                                                                        }


                                                                        // headshot
                                                                        if (bullet[i].pos.Y < co.Y - 12) {
                                                                            otherPlayers[T].headshot_last = true;
                                                                            Add_Blood(2, bullet[i].pos);
                                                                            Add_Blood(2, bullet[i].pos);
                                                                            Add_Blood(2, bullet[i].pos);
                                                                            Add_Blood(2, bullet[i].pos);
                                                                        }

                                                                        // this code was previously reserved just for bosses
                                                                        if (bullet[i].type == 5 &&
                                                                            bullet[i].good == "player") {
                                                                            // landmine released 
                                                                            for (int j = 0; j < 8; j++) {
                                                                                // A type 5 mine that hits bursts into eight type 6
                                                                                // shots 0.785 rad apart. Each shot writes its own
                                                                                // message 8 with the burst position, so eight
                                                                                // identical messages go out.
                                                                                Add_Bullet(6,
                                                                                    new Vector2(bullet[i].pos.X,
                                                                                        bullet[i].pos.Y),
                                                                                    j * .785f,
                                                                                    15,
                                                                                    SpriteEffects.None,
                                                                                    100,
                                                                                    "player"); // melee

                                                                                // also send platform bullets 
                                                                                if (myGamer != null &&
                                                                                    !Guide.IsTrialMode) {
                                                                                    packetWriter.Write((byte)8); // we want to send damage

                                                                                    HalfSingle test =
                                                                                        new HalfSingle(
                                                                                            bullet[i].pos.X);
                                                                                    packetWriter.Write(test.PackedValue);

                                                                                    test =
                                                                                        new HalfSingle(
                                                                                            bullet[i].pos.Y);
                                                                                    packetWriter.Write(test.PackedValue);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // The local player in versus uses the same shield
                                                        // and body boxes against bullets from anyone but
                                                        // this player.
                                                        if (life > 0) {
                                                            if (shield > 0 && bullet[i].active &&
                                                                bullet[i].good != "player") {
                                                                // side shield
                                                                if (gun_reverse == SpriteEffects.None) {
                                                                    if (
                                                                        bullet[i].pos.X +
                                                                        bullets_rectangles[bullet[i].type].Width /
                                                                        2 >=
                                                                        bodypos.X + 60 &&
                                                                        bullet[i].pos.X -
                                                                        bullets_rectangles[bullet[i].type].Width /
                                                                        2 <=
                                                                        bodypos.X + 80 &&
                                                                        bullet[i].pos.Y +
                                                                        bullets_rectangles[bullet[i].type].Height /
                                                                        2 >=
                                                                        bodypos.Y - 44 &&
                                                                        bullet[i].pos.Y -
                                                                        bullets_rectangles[bullet[i].type].Height /
                                                                        2 <=
                                                                        bodypos.Y + 22) {
                                                                        bullet[i].active = false;
                                                                    }
                                                                } else {
                                                                    if (
                                                                        bullet[i].pos.X +
                                                                        bullets_rectangles[bullet[i].type].Width /
                                                                        2 >=
                                                                        bodypos.X - 80 &&
                                                                        bullet[i].pos.X -
                                                                        bullets_rectangles[bullet[i].type].Width /
                                                                        2 <=
                                                                        bodypos.X - 60 &&
                                                                        bullet[i].pos.Y +
                                                                        bullets_rectangles[bullet[i].type].Height /
                                                                        2 >=
                                                                        bodypos.Y - 44 &&
                                                                        bullet[i].pos.Y -
                                                                        bullets_rectangles[bullet[i].type].Height /
                                                                        2 <=
                                                                        bodypos.Y + 22) {
                                                                        bullet[i].active = false;
                                                                    }
                                                                }
                                                            }

                                                            if (life > 0 && bullet[i].active &&
                                                                bullet[i].good != "player") {
                                                                // "real" player standing
                                                                if (bullet[i].pos.X +
                                                                    bullets_rectangles[bullet[i].type].Width / 2 >=
                                                                    bodypos.X - 32 &&
                                                                    bullet[i].pos.X -
                                                                    bullets_rectangles[bullet[i].type].Width / 2 <=
                                                                    bodypos.X + 32 &&
                                                                    bullet[i].pos.Y +
                                                                    bullets_rectangles[bullet[i].type].Height /
                                                                    2 >=
                                                                    bodypos.Y - 44 &&
                                                                    bullet[i].pos.Y -
                                                                    bullets_rectangles[bullet[i].type].Height /
                                                                    2 <=
                                                                    bodypos.Y + 38) {
                                                                    bullet[i].active =
                                                                        false;

                                                                    // A hit cancels a pending leave, starts 50 frames of
                                                                    // got_hit, resets the leave ramp and records the
                                                                    // shooter in killed_by.
                                                                    if (back_to_main_menu) {
                                                                        back_to_main_menu = false;
                                                                        prompt_me = false;
                                                                    }

                                                                    killed_by = bullet[i].good;

                                                                    sounds[6].Play();
                                                                    got_hit = 50;
                                                                    menu_transition = 0;

                                                                    // Mid-swing (frames 1 to 39) the sword parries: the
                                                                    // bullet is spent with no damage and debris 31
                                                                    // shows.
                                                                    if (sword_attack_timer > 0 &&
                                                                        sword_attack_timer < 40) {
                                                                        Add_Debris(31, bullet[i].pos);
                                                                        Add_Debris(31, bullet[i].pos);
                                                                    } else {
                                                                        Add_Blood(2, bullet[i].pos);

                                                                        // reduce damage if the player has this perk
                                                                        if (perkCheck(6)) {
                                                                            // Otherwise perk 6 halves damage from bullet types 3
                                                                            // and up (to at least 1), and a headshot then
                                                                            // doubles it. For example, 30 damage from type 4
                                                                            // with perk 6 becomes 15, or 30 as a headshot.
                                                                            if (bullet[i].type >= 3) {
                                                                                bullet[i].damage /= 2;
                                                                                if (bullet[i].damage < 1) {
                                                                                    bullet[i].damage = 1;
                                                                                }
                                                                            }
                                                                        }

                                                                        // headshot
                                                                        if (bullet[i].pos.Y < bodypos.Y - 12) {
                                                                            bullet[i].damage *= 2;
                                                                            Add_Blood(2, bullet[i].pos);
                                                                            Add_Blood(2, bullet[i].pos);
                                                                            Add_Blood(2, bullet[i].pos);
                                                                            Add_Blood(2, bullet[i].pos);
                                                                        }

                                                                        life -= bullet[i].damage;
                                                                    }

                                                                    if (life <= 0) {
                                                                        you_died();
                                                                        Add_Message(killed_by + " killed you!");
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    } else {
                                                        // Zombie levels: every client tests its bullets
                                                        // against zombies, but only the host applies damage
                                                        // and awards kills. Clients still spend the bullet
                                                        // and show blood.
                                                        bool hosting = false;

                                                        if (myGamer != null && !Guide.IsTrialMode) {
                                                            foreach (LocalNetworkGamer gamer in networkSession
                                                                .LocalGamers) {
                                                                if (gamer.IsHost) {
                                                                    hosting = true;
                                                                    break;
                                                                }
                                                            }
                                                        } else {
                                                            hosting = true;
                                                        }

                                                        // if mine, collision checking on enemies get hurt by me
                                                        for (int K = 0; K < zombies.Count(); K++) {
                                                            if (zombies[K].life > 0) {
                                                                // Zombie hit boxes use the same 64 × 82 px body box
                                                                // around the interpolated position.
                                                                Vector2 co = Vector2.Lerp(zombies[K].oldpos,
                                                                    zombies[K].bodypos,
                                                                    lerp_amount);
                                                                if (bullet[i].pos.X +
                                                                    bullets_rectangles[bullet[i].type].Width / 2 >=
                                                                    co.X - 32 &&
                                                                    bullet[i].pos.X -
                                                                    bullets_rectangles[bullet[i].type].Width / 2 <=
                                                                    co.X + 32 &&
                                                                    bullet[i].pos.Y +
                                                                    bullets_rectangles[bullet[i].type].Height / 2 >=
                                                                    co.Y - 44 &&
                                                                    bullet[i].pos.Y -
                                                                    bullets_rectangles[bullet[i].type].Height / 2 <=
                                                                    co.Y + 38) {
                                                                    // A bullet stops at the first zombie it hits. A kill
                                                                    // by this player gives 3 queued XP, one kill, 3 life
                                                                    // with perk 2 (capped at 100), and one money every
                                                                    // 500 kills while money is below 99.
                                                                    zombies[K].last_hit_by = bullet[i].good;
                                                                    if (hosting) {
                                                                        zombies[K].life -= bullet[i].damage;
                                                                        if (zombies[K].life <= 0) {
                                                                            // get xp for killing a zombie
                                                                            if (bullet[i].good == "player") {
                                                                                if (perkCheck(2)) {
                                                                                    // thrive
                                                                                    life += 3;
                                                                                    if (life > 100) {
                                                                                        life = 100;
                                                                                    }
                                                                                }

                                                                                mykills++;
                                                                                add_to_xp_que(3);
                                                                                if (money < 99 && mykills > 0 &&
                                                                                    mykills % 500 == 0) {
                                                                                    Add_Popup(bodypos,
                                                                                        60,
                                                                                        announce[0],
                                                                                        announce_color[0]);
                                                                                    money++;
                                                                                }
                                                                            }

                                                                            // Each kill also leaves 30 blood particles offset by
                                                                            // R.Next(-20, 21) in x and y.
                                                                            Vector2 pos = new Vector2(0, 0);
                                                                            for (int L = 0; L < 30; L++) {
                                                                                pos.X = zombies[K].bodypos.X +
                                                                                        R.Next(-20, 21);
                                                                                pos.Y = zombies[K].bodypos.Y +
                                                                                        R.Next(-20, 21);
                                                                                Add_Blood(2, pos);
                                                                            }
                                                                        }
                                                                    }

                                                                    Add_Blood(2, bullet[i].pos);
                                                                    Add_Blood(2, bullet[i].pos);

                                                                    bullet[i].active = false;

                                                                    if (bullet[i].good == "player") {
                                                                        sounds[5].Play();
                                                                        // A player mine that hits a zombie bursts and sends
                                                                        // message 8 the same way as in versus.
                                                                        if (bullet[i].type == 5) {
                                                                            // landmine released 
                                                                            for (int j = 0; j < 8; j++) {
                                                                                Add_Bullet(6,
                                                                                    new Vector2(bullet[i].pos.X,
                                                                                        bullet[i].pos.Y),
                                                                                    j * .785f,
                                                                                    15,
                                                                                    SpriteEffects.None,
                                                                                    100,
                                                                                    "player"); // melee

                                                                                // also send platform bullets 
                                                                                if (myGamer != null &&
                                                                                    !Guide.IsTrialMode) {
                                                                                    packetWriter.Write((byte)8); // we want to send damage

                                                                                    HalfSingle test =
                                                                                        new HalfSingle(
                                                                                            bullet[i].pos.X);
                                                                                    packetWriter.Write(test.PackedValue);

                                                                                    test =
                                                                                        new HalfSingle(
                                                                                            bullet[i].pos.Y);
                                                                                    packetWriter.Write(test.PackedValue);
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // update blood
                                            for (int i = 0; i < blood.Count(); i++) {
                                                if (blood[i].active) {
                                                    // if a new blood particle, check if it can be wall blood, then update every frame
                                                    if (blood[i].fading == 100) {
                                                        // Blood still at fading 100, that is new, is checked
                                                        // against walls once before its first Update.
                                                        blood_wall(blood[i]);
                                                    }

                                                    blood[i].Update();
                                                }
                                            }

                                            for (int i = 0; i < debris.Count(); i++) {
                                                if (debris[i].active) {
                                                    // The can_ flags are set to true before debris_wall
                                                    // and copied onto the particle afterward. Debris
                                                    // with xspeed 0 or below keeps only the downward
                                                    // result.
                                                    can_up_check = can_down_check = can_right_check =
                                                        can_left_check = true;
                                                    if (debris[i].xspeed > 0) {
                                                        debris_wall(debris[i]);
                                                    } else {
                                                        debris_wall(debris[i]);

                                                        can_left_check = false;
                                                        can_up_check = false;
                                                        can_right_check = false;
                                                    }

                                                    debris[i].can_up = can_up_check;
                                                    debris[i].can_down = can_down_check;
                                                    debris[i].can_right = can_right_check;
                                                    debris[i].can_left = can_left_check;
                                                    debris[i].Update();
                                                }
                                            }

                                            if (respawning_in > 0) {
                                                // lose all status effects on death
                                                if (mygun.id == 4) {
                                                    // While respawning, the laser's gun 4 is swapped
                                                    // back for the saved gun, the saved head returns and
                                                    // every special timer is cleared.
                                                    mygun.id = save_original_gun; // the gun we saved at special pickup time
                                                }
                                                myhead = saveThread.Save_Data.head;
                                                get_gun_ammo_max(mygun.id);
                                                sword_attack_timer = 0;
                                                sword_image_timer = 0;
                                                sword_timer = 0;
                                                buzzsaw_release_timer = 0;
                                                buzzsaw_timer = 0;
                                                hot_timer = 0;
                                                landmine_timer = 0;
                                                laser_image_timer = 0;
                                                laser_timer = 0;
                                                shield_timer = 0;
                                                smokescreen_timer = 0;
                                                vanish_timer = 0;
                                                // respawning_in counts down in real seconds, not
                                                // sped up by passive_amounts[3]. At 0 pvp_reset
                                                // runs.
                                                current_timer2 +=
                                                    (float)gameTime.ElapsedGameTime.TotalSeconds; // get seconds
                                                if (current_timer2 > 1) {
                                                    current_timer2--;
                                                    respawning_in--;
                                                }

                                                if (respawning_in <= 0) {
                                                    pvp_reset();
                                                }
                                            }
                                        } catch (Exception) {
                                        }

                                        // update messages
                                        try {
                                            // Broadcast messages scroll every 250 frames: slot 0
                                            // drops off, the rest move up one and slot 4 is
                                            // emptied.
                                            mpmessage_life++;
                                            if (mpmessage_life >= 250) {
                                                mpmessage_life = 0;
                                                mpmessages[0] = mpmessages[1];
                                                mpmessages[1] = mpmessages[2];
                                                mpmessages[2] = mpmessages[3];
                                                mpmessages[3] = mpmessages[4];
                                                mpmessages[4] = "";
                                            }
                                        } catch (Exception) {
                                        }
                                    }
                                } catch (Exception) {
                                }
                            } // ending of else for an active game session
                        }
                    }
                }
            }

            // The session is pumped every frame in every state, so packets and session events keep
            // flowing during menus.
            if (networkSession != null && !networkSession.IsDisposed) {
                networkSession.Update();
            }

            // old must be stored after every input check, so the next frame's edge tests compare
            // against this frame.
            old = current;

            // base.Update lets the XNA Game class update its registered game components.
            base.Update(gameTime);
        }
    }
}
