/*
 * Runs the game twice on one temporary data directory. The first run changes the loadout in the
 * Market and waits for the save to finish, and the XML file on disk is checked before the second
 * run must read the same loadout back. A separate run starts from an empty save file.
 */
using System.Collections;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace blockops.Tests
{
    /// <summary>The loadout changed in the Market is saved as BOSAVE and comes back on the next start.</summary>
    public class SaveTests
    {
        [Fact]
        public void MarketChangesSurviveARestart()
        {
            string data = Directory.CreateTempSubdirectory("blockops").FullName;
            // Both runs get the same directory, so the file written by the first run is the one
            // the second run loads.
            Harness.Run(GetType(), nameof(ChangeLoadout), data);
            XmlDocument save = new XmlDocument();
            save.Load(Path.Combine(data, "blockops", "BOSAVE", "BOSAVE"));
            Assert.Equal("1", save.SelectSingleNode("//perk1").InnerText);
            Harness.Run(GetType(), nameof(LoadoutIsBack), data);
        }

        [Fact]
        public void ASaveCutOffWhileWrittenLeavesTheDefaults()
        {
            string data = Directory.CreateTempSubdirectory("blockops").FullName;
            Directory.CreateDirectory(Path.Combine(data, "blockops", "BOSAVE"));
            // An empty file stands for a save cut off while being written; start-up must still
            // come up with the defaults of 4 unlocks and no first perk (-1).
            File.WriteAllText(Path.Combine(data, "blockops", "BOSAVE", "BOSAVE"), "");
            Harness.Run(GetType(), nameof(DefaultsLoad), data);
        }

        public static IEnumerable DefaultsLoad(Harness h)
        {
            // Trial mode is switched off so the start does not enter the trial tutorial, which
            // sets its own perks.
            Guide.SimulateTrialMode = false;
            foreach (object f in h.Start()) yield return f;
            Assert.Equal((4, -1), (h.Get<int>("unlocks"), h.Get<int>("perk1")));
        }

        public static IEnumerable ChangeLoadout(Harness h)
        {
            Guide.SimulateTrialMode = false;
            foreach (object f in h.Start()) yield return f;
            foreach (object f in h.Menu(2)) yield return f;
            // Gun row: left picks the next gun. Perk 1 row: the second perk, bought with an unlock.
            foreach (object f in h.Taps(Btn.A, Btn.Left, Btn.A, Btn.Right, Btn.A, Btn.Right, Btn.A)) yield return f;
            Assert.Equal(1, h.Get<int>("perk1"));
            foreach (object f in h.Tap(Btn.B)) yield return f;
            // The save counts as done once the menu is back, is_saving has reached 2 and the
            // harness sees a saved file.
            foreach (object f in h.Until(() => h.Get<bool>("menu") && h.Get<int>("is_saving") == 2 && h.Saved(), "the save")) yield return f;
        }

        public static IEnumerable LoadoutIsBack(Harness h)
        {
            Guide.SimulateTrialMode = false;
            foreach (object f in h.Start()) yield return f;
            Assert.Equal(1, h.Get<int>("perk1"));
            // Buying the second perk spent one of the 4 default unlocks, leaving 3.
            Assert.Equal(3, h.Get<int>("unlocks"));
            Assert.True(h.Get<bool[]>("perk_unlocks")[1]);
            Assert.Equal(1, h.GunId());
        }
    }
}
