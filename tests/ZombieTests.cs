/*
 * Plays zombie matches and loads every arena, reading and writing game state through the harness
 * between frames. One test watches wave one spawn and hurt the player. Another forces the end of a
 * wave to see the next one start and revive the player. A third runs Level_Setup for each level
 * and checks where players and flags are placed.
 */
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace blockops.Tests
{
    /// <summary>Zombie waves and the level loaders.</summary>
    public class ZombieTests
    {
        [Fact] public void ZombiesWaveOneComesOutAndReachesThePlayer() { Harness.Run(GetType(), nameof(Zombies)); }

        public static IEnumerable Zombies(Harness h)
        {
            foreach (object f in h.ZombiesMatch()) yield return f;
            Assert.Contains("ZOMBIES LEVEL: 1", h.Get<string[]>("mpmessages"));
            // Every zombie comes out at a spawn skull; the five of wave one reach the player.
            Vector2[] skulls = h.Get<Game1.enemy_spawn_point[]>("zombie_spawns").Select(s => s.pos).ToArray();
            // seen marks zombie slots already counted, so each zombie is checked and counted once,
            // on the first frame it has life.
            bool[] seen = new bool[25];
            int comeOut = 0;
            bool hurt = false;
            foreach (object f in h.Until(() =>
            {
                Game1.enemy[] zombies = h.Get<Game1.enemy[]>("zombies");
                for (int i = 0; i < zombies.Length; i++)
                    if (zombies[i].life > 0 && !seen[i])
                    {
                        seen[i] = true;
                        comeOut++;
                        // A zombie counts as spawned at a skull when its body is within 30 units
                        // of one.
                        Assert.Contains(skulls, s => Vector2.Distance(s, zombies[i].bodypos) < 30);
                    }
                hurt |= h.Get<int>("life") < 100;
                // The wait ends once five zombies have come out and life has dropped below the
                // starting 100; 3000 is the harness limit for it.
                return comeOut == 5 && hurt;
            }, "wave one to come out and reach the player", 3000)) yield return f;
            // With all five out, none are left to come, and the player, given no input, is still
            // at the start position.
            Assert.Equal(0, h.Get<int>("zombies_left"));
            Assert.Equal(new Vector2(1450, 1874), h.Get<Vector2>("bodypos"));
            // Start opens the leave prompt; A leaves to the menu.
            foreach (object f in h.Taps(Btn.Start, Btn.A)) yield return f;
            Assert.True(h.Get<bool>("prompt_me"));
            foreach (object f in h.Until(() => h.Get<bool>("menu"), "the menu", 600)) yield return f;
        }

        [Fact] public void NextWaveRevivesTheDeadPlayer() { Harness.Run(GetType(), nameof(NextWave)); }

        public static IEnumerable NextWave(Harness h)
        {
            foreach (object f in h.ZombiesMatch()) yield return f;
            // Wave one is over: no zombie left to come, none alive, no skull spinning; the player died.
            h.Set("zombies_left", 0);
            Game1.enemy[] zombies = h.Get<Game1.enemy[]>("zombies");
            for (int i = 0; i < zombies.Length; i++) zombies[i].life = 0;
            Game1.enemy_spawn_point[] skulls = h.Get<Game1.enemy_spawn_point[]>("zombie_spawns");
            for (int i = 0; i < skulls.Length; i++) skulls[i].skull_spin_timer = 0;
            h.Set("life", 0);
            foreach (object f in h.Until(() => h.Get<int>("current_level") == 2, "wave 2")) yield return f;
            Assert.Contains("ZOMBIES LEVEL: 2", h.Get<string[]>("mpmessages"));
            // Wave 2 queues 10 zombies against the 5 of wave one, and the player is back at full
            // life on the first spawn spot.
            Assert.Equal(10, h.Get<int>("zombies_left"));
            Assert.Equal(100, h.Get<int>("life"));
            Assert.Equal(h.Get<Vector2[]>("pvp_spawn_spots")[0], h.Get<Vector2>("bodypos"));
        }

        [Fact] public void EveryArenaLoadsForBothModes() { Harness.Run(GetType(), nameof(Arenas)); }

        /// <summary>Start and spawn spots stand on a floor (its top less 26) in open cells.</summary>
        public static IEnumerable Arenas(Harness h)
        {
            foreach (object f in h.Start()) yield return f;
            foreach (int level in new[] { -6, -5, -4, -3, -2, -1, 1 })
            {
                h.Set("current_level", level);
                h.Game.Level_Setup();
                int[,] map = h.Get<int[,]>("map");
                // The first ten spawn spots and the start position are checked, and the ten spawn
                // spots must all differ.
                Vector2[] spots = h.Get<Vector2[]>("pvp_spawn_spots").Take(10).Append(h.Get<Vector2>("bodypos")).ToArray();
                Assert.Equal(10, spots.Take(10).Distinct().Count());
                foreach (Vector2 spot in spots)
                {
                    // Example: a Y of 1874 plus 26 is 1900, a multiple of 100, so at an X of 1450
                    // the spot stands on column 14, row 19; that cell must be solid (above 0) and
                    // row 18 above it empty (0).
                    int x = (int)spot.X / 100, y = (int)(spot.Y + 26) / 100;
                    Assert.True((spot.Y + 26) % 100 == 0 && map[x, y] > 0 && map[x, y - 1] == 0, "level " + level + " spot " + spot);
                }
                // Flags sit on the same ten spots, in the same order.
                Assert.Equal(h.Get<Vector2[]>("pvp_spawn_spots").Take(10), h.Get<Vector2[]>("flag_positions"));
            }
            yield break;
        }
    }
}
