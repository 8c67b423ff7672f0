/*
 * Checks calls that no screen makes. One Enemy object is built and then re-made by Reset into
 * three other kinds, and repeated Update calls drive its targeting and movement. A harness-run
 * routine starts the game, fills inventory and equipment slots, and then calls the item
 * comparison, description, swap and vault methods in turn. Each of those calls sees the slots that
 * the call before it changed.
 */
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace blockops.Tests
{
    /// <summary>The public Enemy class and Game1's inventory calls, which no screen uses.</summary>
    public class PublicCallTests
    {
        [Fact]
        public void EnemyKindsGetTheirStatsAndChase()
        {
            Enemy enemy = new Enemy(new Vector2(500, 500), "boss5");
            Assert.Equal((60000, 400, 30, 165), (enemy.life, enemy.damage, enemy.armor, enemy.myrectangle));
            // Reset reuses the same object, so every stat and the position must be overwritten for
            // the new kind; the two asserts after it catch any value left over from the boss.
            enemy.Reset(new Vector2(100, 200), "ant2");
            Assert.Equal((1400, 170, 45, 151, 6f), (enemy.life, enemy.damage, enemy.armor, enemy.myrectangle, enemy.xspeed));
            Assert.Equal(new Vector2(100, 200), enemy.pos);
            // A skeleton on open ground picks the nearest ally (-100 marks an empty slot) as it fades in, and walks to it.
            enemy.Reset(new Vector2(100, 200), "skeleton");
            enemy.can_left = enemy.can_right = true;
            enemy.can_down = enemy.can_up = false;
            // Seen from (100, 200), the ally at (300, 200) is 200 away and the one at (900, 200)
            // is 800 away, so the nearer one at index 2 must become the target.
            Vector2[] allies = { new Vector2(900, 200), new Vector2(-100, 0), new Vector2(300, 200), new Vector2(-100, 0) };
            for (int frame = 0; frame < 10; frame++) enemy.Update(allies);
            Assert.Equal(allies[2], enemy.target);
            float x = enemy.pos.X;
            // The target lies to the right at the same height, and only sideways moves are open,
            // so the X coordinate has to grow.
            for (int frame = 0; frame < 50; frame++) enemy.Update(allies);
            Assert.True(enemy.pos.X > x, "skeleton from " + x + " to " + enemy.pos);
            // A slimeknight fades in with its aggro flag set, then chases the nearest ally.
            enemy.Reset(new Vector2(100, 200), "slimeknight");
            enemy.Update(allies);
            Assert.True(enemy.decision_helper);
            // These 130 frames let it finish fading in before the 20 frames whose movement is
            // measured.
            for (int frame = 0; frame < 130; frame++) enemy.Update(allies);
            x = enemy.pos.X;
            for (int frame = 0; frame < 20; frame++) enemy.Update(allies);
            Assert.True(enemy.pos.X > x, "slimeknight from " + x + " to " + enemy.pos);
        }

        [Fact] public void InventoryAndVaultMoveAndCompareItems() { Harness.Run(GetType(), nameof(Inventory)); }

        public static IEnumerable Inventory(Harness h)
        {
            Guide.SimulateTrialMode = false;
            foreach (object f in h.Start()) yield return f;
            // The slot arrays are fetched only after start-up, and the asserts after the writes
            // below rely on them being the game's own arrays.
            Game1.inventory_entry[] inventory = h.Get<Game1.inventory_entry[]>("my_inventory");
            Game1.inventory_entry[] equipment = h.Get<Game1.inventory_entry[]>("my_equipment");
            Game1.inventory_entry[] vault = h.Get<Game1.inventory_entry[]>("my_vault");
            Game1.inventory_entry rifle = new Game1.inventory_entry { type = "gun", name = "Rifle", flavor = "", passive = "Movement Speed", passive_amount = 2, damage = 7 };
            Game1.inventory_entry helmet = new Game1.inventory_entry { type = "head", name = "Helmet", which = 3, armor = 2 };
            equipment[1] = new Game1.inventory_entry { type = "gun", name = "Pistol", damage = 3 };
            inventory[0] = rifle;
            inventory[1] = helmet;
            // Damage is compared with the gun in equipment slot 1: Rifle 7 against Pistol 3 gives
            // "(+4)", a damage of 1 gives "(-2)", and the Pistol against itself gives "(0)".
            Assert.Equal("(+4)", h.Game.compare_items(rifle, "damage", 0));
            Assert.Equal("(-2)", h.Game.compare_items(new Game1.inventory_entry { type = "gun", damage = 1 }, "damage", 0));
            Assert.Equal("(0)", h.Game.compare_items(equipment[1], "damage", 0));
            h.Game.read_inventory(rifle);
            // A passive_amount of 2 is shown as 20%, and the unset life and armor show as 0.
            Assert.Equal(new[] { "Rifle", "", "Life: 0", "Armor: 0", "Damage: 7", "+ 20% Movement Speed" }, h.Get<string[]>("messages"));
            // Swapping slot 0 moves the gun into equipment slot 1 and the Pistol back into
            // inventory slot 0; swapping slot 1 puts the head item in equipment slot 0, and its
            // which value 3 becomes myhead.
            h.Game.swap_items(0);
            Assert.Equal("Rifle", equipment[1].name);
            Assert.Equal("Pistol", inventory[0].name);
            h.Game.swap_items(1);
            Assert.Equal("Helmet", equipment[0].name);
            Assert.Equal(3, h.Get<int>("myhead"));
            // Inventory slot 0 now holds the Pistol, so moving it to vault slot 5 leaves an entry
            // there whose name is empty.
            h.Game.transfer_vault(0, 5);
            Assert.Equal("Pistol", vault[5].name);
            Assert.Equal("", inventory[0].name);
            Assert.Equal(new Rectangle(612, 408, 100, 100), h.Game.get_terrain_rectangle(54));
            yield break;
        }
    }
}
