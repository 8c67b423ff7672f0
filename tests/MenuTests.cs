/*
 * Exercises the main menu through the harness: moving the cursor, a refused Join without a
 * profile, Reset Game, Quit and the arena pick. Entries are addressed by index, as the other tests
 * use them: 0 opens the arena pick, 1 Join, 2 the market, 3 Quit and 4 Reset Game. Each test is an
 * iterator run by Harness.Run. It yields the harness's own steps so the game advances between
 * inputs, and it reads and sets game state by field name.
 */
using System.Collections;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace blockops.Tests
{
    /// <summary>The main menu and the arena pick.</summary>
    public class MenuTests
    {
        [Fact] public void MenuMovesRefusesJoinResetsAndStarts() { Harness.Run(GetType(), nameof(MainMenu)); }

        public static IEnumerable MainMenu(Harness h)
        {
            Guide.SimulateTrialMode = false;
            foreach (object f in h.Start()) yield return f;
            // Input starts only once the menu shows and menu_transition is back at 0.
            foreach (object f in h.Until(() => h.Get<bool>("menu") && h.Get<float>("menu_transition") == 0, "the menu")) yield return f;
            foreach (object f in h.Taps(Btn.Down, Btn.Down)) yield return f;
            // Two Downs from the top entry give index 2.
            Assert.Equal(2, h.Get<int>("menu_select"));
            foreach (object f in h.Taps(Btn.Up, Btn.A)) yield return f;
            // Join needs an online profile.
            object gamer = h.Get<object>("myGamer");
            h.Set("myGamer", null);
            foreach (object f in h.Tap(Btn.A)) yield return f;
            // menu_transition still at 0 shows the press did not start leaving the menu.
            Assert.Equal(0f, h.Get<float>("menu_transition"));
            h.Set("myGamer", gamer);
            // Reset Game clears the progress and saves it.
            h.Set("xp", 5000L);
            h.Set("unlocks", 0);
            foreach (object f in h.Menu(4)) yield return f;
            Assert.Equal(0L, h.Get<long>("xp"));
            Assert.Equal(4, h.Get<int>("unlocks"));
            foreach (object f in h.Until(() => h.Get<int>("is_saving") == 2 && h.Saved(), "the save")) yield return f;
            // Start on the first entry opens the arena pick.
            foreach (object f in h.Taps(Btn.Up, Btn.Up, Btn.Up, Btn.Up, Btn.Start)) yield return f;
            foreach (object f in h.Until(() => h.Get<bool>("planet_pick"), "the arena pick")) yield return f;
        }

        [Fact] public void QuitEndsTheProgram() { Harness.Run(GetType(), nameof(Quit)); }

        public static IEnumerable Quit(Harness h)
        {
            Guide.SimulateTrialMode = false;
            foreach (object f in h.Start()) yield return f;
            // With ExpectExit set, the exit caused by Menu(3) ends the run. Reaching the throw
            // means the iterator resumed with the game still running.
            h.ExpectExit = true;
            foreach (object f in h.Menu(3)) yield return f;
            throw new System.Exception("still running after Quit");
        }

        [Fact] public void TrialArenaPickOnlyStartsZombies() { Harness.Run(GetType(), nameof(ArenaPick)); }

        public static IEnumerable ArenaPick(Harness h)
        {
            // Unlike the other tests, this one does not set Guide.SimulateTrialMode, and it runs
            // the tutorial before the menu.
            foreach (object f in h.Start()) yield return f;
            foreach (object f in h.Tutorial()) yield return f;
            foreach (object f in h.Menu(0)) yield return f;
            Assert.True(h.Get<bool>("planet_pick"));
            foreach (object f in h.Taps(Btn.Right, Btn.Right, Btn.Right)) yield return f;
            // Three Rights end at index 2, the last arena, so the selection does not go past it.
            Assert.Equal(2, h.Get<int>("planet_select"));
            foreach (object f in h.Taps(Btn.Left, Btn.A)) yield return f;
            Assert.Equal(1, h.Get<int>("planet_select"));
            // A on arena 1 must not start a match. game_start stays false, and B then returns to
            // the menu.
            Assert.False(h.Get<bool>("game_start"));
            foreach (object f in h.Tap(Btn.B)) yield return f;
            foreach (object f in h.Until(() => h.Get<bool>("menu") && !h.Get<bool>("planet_pick"), "the menu")) yield return f;
        }
    }
}
