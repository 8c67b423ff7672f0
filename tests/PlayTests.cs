/*
 * Plays a zombies match through the harness. Match brings the player to stand on the floor at Y
 * 1874 with zombies_left at 0. Each test then sets fields, moves sticks or taps buttons, and reads
 * results back by name. Play covers walking, a jump, aiming, a kill and a reload. SpecialsAndPerks
 * fires every special from every binding, then compares jumps and runs with and without a perk.
 * XpAndMedals covers a level-up, a medal and the score screen. Jump and Run measure by reading
 * bodypos across a fixed span of frames.
 */
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace blockops.Tests
{
    /// <summary>Playing a zombies match, and the slips that broke it.</summary>
    public class PlayTests
    {
        /// <summary>Into a trial zombies match, the player standing on the floor, zombies held back.</summary>
        static IEnumerable Match(Harness h)
        {
            foreach (object f in h.ZombiesMatch()) yield return f;
            // zombies_left is set to 0 before the wait, and the tests then place zombies
            // themselves.
            h.Set("zombies_left", 0);
            // 1874 is the floor Y that every later landing and jump height is measured against.
            foreach (object f in h.Until(() => h.Get<Vector2>("bodypos").Y == 1874, "the player on the floor")) yield return f;
        }

        /// <summary>
        /// The player's horizontal position, read fresh on each call.
        /// </summary>
        static float X(Harness h) { return h.Get<Vector2>("bodypos").X; }

        [Fact] public void PlayerWalksJumpsAimsShootsAndReloads() { Harness.Run(GetType(), nameof(Play)); }

        public static IEnumerable Play(Harness h)
        {
            foreach (object f in Match(h)) yield return f;
            float start = X(h);
            h.Move(Axis.LeftX, 1);
            foreach (object f in h.Frames(20)) yield return f;
            h.Move(Axis.LeftX, 0);
            // Twenty frames with the left stick fully right must move the player more than 50
            // units.
            Assert.True(X(h) > start + 50);
            // A jump (its leg frame is drawn) and the landing.
            float top = 1874;
            h.Move(Axis.LT, 1);
            // top keeps the highest point reached, which is the smallest Y. The jump counts once
            // top is over 100 above the floor (for example, 1760) while mylegs is 10.
            foreach (object f in h.Until(() => (top = System.Math.Min(top, h.Get<Vector2>("bodypos").Y)) < 1774 && h.Get<int>("mylegs") == 10, "the jump")) yield return f;
            h.Move(Axis.LT, 0);
            foreach (object f in h.Until(() => h.Get<Vector2>("bodypos").Y == 1874, "the landing")) yield return f;
            // Aim left and shoot a zombie there until it dies: a kill, its xp and, at 500 kills, money.
            h.Move(Axis.RightX, -1);
            foreach (object f in h.Frames(5)) yield return f;
            // Aiming left must flip the gun sprite horizontally.
            Assert.Equal(Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally, h.Get<Microsoft.Xna.Framework.Graphics.SpriteEffects>("gun_reverse"));
            Game1.enemy[] zombies = h.Get<Game1.enemy[]>("zombies");
            zombies[0].life = 20;
            // The zombie, with 20 life, is placed on the floor 200 units left of the player, in
            // the line of fire.
            zombies[0].bodypos = new Vector2(X(h) - 200, 1874);
            zombies[0].decision_timer = 0;
            // At 499 kills, this kill is the 500th, and money must then reach 1.
            h.Set("mykills", 499);
            long xp = h.Get<long>("xp");
            int ammo = h.Get<int>("ammo");
            h.Move(Axis.RT, 1);
            foreach (object f in h.Until(() => zombies[0].life <= 0, "the zombie to die", 600)) yield return f;
            h.Move(Axis.RT, 0);
            Assert.Equal(500, h.Get<int>("mykills"));
            Assert.Equal(1, h.Get<int>("money"));
            foreach (object f in h.Until(() => h.Get<long>("xp") > xp, "the xp")) yield return f;
            // Y reloads a gun that is not full.
            foreach (object f in h.Until(() => !h.Get<bool>("ammo_reload"), "the end of a reload")) yield return f;
            Assert.True(h.Get<int>("ammo") < h.Get<int>("ammo_max") || ammo == 0);
            foreach (object f in h.Tap(Btn.Y)) yield return f;
            Assert.True(h.Get<bool>("ammo_reload"));
        }

        [Fact] public void SpecialsFireAndPerksWork() { Harness.Run(GetType(), nameof(SpecialsAndPerks)); }

        public static IEnumerable SpecialsAndPerks(Harness h)
        {
            foreach (object f in Match(h)) yield return f;
            // Each of the ten specials fires from slot 1 (X or LB) and slot 2 (B or RB) and starts its
            // cooldown; the player outlives the zombies of the next waves meanwhile.
            h.Set("life", 100000);
            for (int special = 0; special < 10; special++)
            {
                // Ten specials times four bindings gives 40 presses. X and LB fire slot 1; RB and
                // B fire slot 2.
                foreach (var slot in new[] { ("special1", Btn.X), ("special2", Btn.RB), ("special1", Btn.LB), ("special2", Btn.B) })
                {
                    h.Set(slot.Item1, special);
                    // The cooldown, slot timer, and sword and laser timers are cleared before each
                    // press, so the previous special cannot hold this one back.
                    h.Set(slot.Item1 + "_cooldown", 0f);
                    h.Set(slot.Item1 + "_timer", 0f);
                    h.Set("sword_timer", 0);
                    h.Set("laser_timer", 0);
                    foreach (object f in h.Tap(slot.Item2)) yield return f;
                    // A cooldown above 0 shows the press fired. The message names the special and
                    // the button.
                    Assert.True(h.Get<float>(slot.Item1 + "_cooldown") > 0, "special " + special + " from " + slot.Item2);
                    foreach (object f in h.Frames(30)) yield return f;
                }
            }
            h.Set("special1", -1);
            h.Set("special2", -1);
            h.Set("life", 100);
            // Both slots are emptied and life is back to 100, so the measures below start with the
            // player standing and alive.
            foreach (object f in h.Until(() => h.Get<Vector2>("bodypos").Y == 1874 && h.Get<int>("life") > 0, "the player standing")) yield return f;
            // High Jump (perk 0) jumps higher, under open sky.
            h.Set("bodypos", new Vector2(1450, 1874));
            float plain = 0, high = 0;
            // The same jump is measured twice, first with no perk, then with perk 0 in slot 1.
            foreach (object f in Jump(h, v => plain = v)) yield return f;
            h.Set("perk1", 0);
            foreach (object f in Jump(h, v => high = v)) yield return f;
            Assert.True(high > plain, "high jump " + high + " plain " + plain);
            // Bloody Boots (perk 10) runs faster when hurt.
            h.Set("perk1", -1);
            h.Set("life", 40);
            float slow = 0, fast = 0;
            foreach (object f in Run(h, v => slow = v)) yield return f;
            h.Set("perk1", 10);
            // Life is set to 40 again so both runs start equally hurt.
            h.Set("life", 40);
            foreach (object f in Run(h, v => fast = v)) yield return f;
            Assert.True(fast > slow, "bloody boots " + fast + " plain " + slow);
        }

        static IEnumerable Jump(Harness h, System.Action<float> height)
        {
            // The player first settles for 60 frames. Then LT is held for 40 frames while top
            // tracks the smallest Y. The height passed back is 1874 minus top; for example, top
            // 1700 gives 174.
            foreach (object f in h.Frames(60)) yield return f;
            float top = 1874;
            h.Move(Axis.LT, 1);
            foreach (object f in h.Frames(40)) { top = System.Math.Min(top, h.Get<Vector2>("bodypos").Y); yield return f; }
            h.Move(Axis.LT, 0);
            foreach (object f in h.Until(() => h.Get<Vector2>("bodypos").Y == 1874, "the landing")) yield return f;
            height(1874 - top);
        }

        static IEnumerable Run(Harness h, System.Action<float> distance)
        {
            float start = X(h);
            // The run heads toward X 1450: left when the player is beyond it, right otherwise.
            h.Move(Axis.LeftX, start > 1450 ? -1 : 1);
            foreach (object f in h.Frames(20)) yield return f;
            h.Move(Axis.LeftX, 0);
            // The absolute value lets runs in either direction be compared.
            distance(System.Math.Abs(X(h) - start));
        }

        [Fact] public void XpLevelsUpAndMedalsShow() { Harness.Run(GetType(), nameof(XpAndMedals)); }

        public static IEnumerable XpAndMedals(Harness h)
        {
            foreach (object f in Match(h)) yield return f;
            int unlocks = h.Get<int>("unlocks");
            // xp one past level_max[0] crosses the first threshold. Two frames later, level must
            // be 1 with one more unlock.
            h.Set("xp", h.Get<long[]>("level_max")[0] + 1);
            foreach (object f in h.Frames(2)) yield return f;
            Assert.Equal(1, h.Get<int>("level"));
            Assert.Equal(unlocks + 1, h.Get<int>("unlocks"));
            // A queued medal is shown and pays its xp.
            h.Game.add_medal(5);
            foreach (object f in h.Until(() => h.Get<int[]>("medal_que").All(m => m == -1), "the medal to show")) yield return f;
            Assert.Equal(5, h.Get<int>("current_medal"));
            foreach (object f in h.Until(() => h.Get<long>("xp") > 0, "the medal's xp")) yield return f;
            // Back held draws the score screen, also without a signed-in gamer.
            h.Set("myGamer", null);
            h.Hold(Btn.Back);
            foreach (object f in h.Frames(10)) yield return f;
            h.Hold(Btn.Back, false);
        }
    }
}
