/*
 * Reads and writes the player's progress as XML in a file named BOSAVE, inside a storage container
 * with the same name. Save_Data holds the live values: the constructor fills defaults, Load copies
 * a saved file over them field by field, and Save serializes the whole struct. Both methods block
 * the calling thread until the container opens. They then set LoadingDone or SavingDone, which
 * stay true until set back through the properties.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;

namespace blockops
{
    public class SaveThread
    {
        /// <summary>
        /// Holds the latest container-open request. Load and Save each replace it and close its
        /// wait handle once the container is obtained.
        /// </summary>
        public IAsyncResult result;

        // loading flag
        bool loadingDone = false;

        // saving flag
        bool savingDone = false;

        // loaded flag
        public bool LoadingDone
        {
            get { return loadingDone; }
            set { loadingDone = value; }
        }

        // saved flag
        public bool SavingDone
        {
            get { return savingDone; }
            set { savingDone = value; }
        }

        /// <summary>
        /// XmlSerializer writes and reads this struct's public fields by name, including the three
        /// bool arrays.
        /// </summary>
        public struct SaveGameData
        {
            public long xp;
            public int level;
            public int unlocks;
            public int perk1;
            public int perk2;
            public int special1;
            public int special2;
            public int gnum;
            public bool[] perk_unlocks;
            public bool[] special_unlocks;
            public bool[] costumes;
            public int head;
            public int money;
        };

        public SaveGameData Save_Data = new SaveGameData();



        /// <summary>
        /// Sets the defaults for a player with no save: unlocks starts at 4, perk and special
        /// choices at -1, and the arrays hold 10 specials, 12 perks and 40 costumes, all false.
        /// Load writes into these same arrays, so they must exist before Load runs.
        /// </summary>
        public SaveThread()
        {
                Save_Data.xp = 0;
                Save_Data.level = 0;
                Save_Data.unlocks = 4;
                Save_Data.perk1 = -1;
                Save_Data.perk2 = -1;
                Save_Data.special1 = -1;
                Save_Data.special2 = -1;
                Save_Data.gnum = 0;
                Save_Data.head = 0;
                Save_Data.money = 0;

                Save_Data.special_unlocks = new bool[10];
                Save_Data.perk_unlocks = new bool[12];
                Save_Data.costumes = new bool[40];

                for (int i = 0; i < 10; i++)
                {
                    Save_Data.special_unlocks[i] = false;
                }
                for (int i = 0; i < 12; i++)
                {
                    Save_Data.perk_unlocks[i] = false;
                }
                for (int i = 0; i < 40; i++)
                {
                    Save_Data.costumes[i] = false;
                }
        }
        public void do_nothing()
        {
        }
        
        public void Load(ContentManager Content, StorageDevice d)
        {
            SaveGameData data = new SaveGameData();
            // Waiting on the handle turns the asynchronous open into a blocking one.
            // EndOpenContainer then returns the opened container.
            result = d.BeginOpenContainer("BOSAVE", null, null);
            result.AsyncWaitHandle.WaitOne();
            StorageContainer container = d.EndOpenContainer(result);
            result.AsyncWaitHandle.Close();

            // Check if file exists
            if (container.FileExists("BOSAVE"))
            {
                // Open file
                using (Stream stream = container.OpenFile("BOSAVE", FileMode.OpenOrCreate, FileAccess.Read))
                {
                    // Deserialise
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                    // XmlSerializer fills the fields by name. Fields absent from an older file
                    // stay at the default value of their type, and arrays stay null. A file it
                    // cannot read leaves Save_Data as it is, and the container is still closed.
                    try
                    {
                        data = (SaveGameData)serializer.Deserialize(stream);
                    }
                    catch (InvalidOperationException)
                    {
                        // Falling back to Save_Data makes the copy below write each field onto
                        // itself.
                        data = Save_Data;
                    }

                }
                // Scalars are copied one by one into the existing Save_Data. When no BOSAVE file
                // exists, this block is skipped and the defaults stay.
                Save_Data.xp = data.xp;
                Save_Data.level = data.level;
                Save_Data.unlocks = data.unlocks;
                Save_Data.perk1 = data.perk1;
                Save_Data.perk2 = data.perk2;
                Save_Data.special1 = data.special1;
                Save_Data.special2 = data.special2;
                Save_Data.gnum = data.gnum;
                Save_Data.head = data.head;
                Save_Data.money = data.money;
                if (data.special_unlocks != null)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        Save_Data.special_unlocks[i] = data.special_unlocks[i];
                    }
                }
                if (data.perk_unlocks != null)
                {
                    for (int i = 0; i < 12; i++)
                    {
                        Save_Data.perk_unlocks[i] = data.perk_unlocks[i];
                    }
                }
                if (data.costumes != null)
                {
                    for (int i = 0; i < 40; i++)
                    {
                        // Costumes stop at the saved array's length. A file with fewer than 40
                        // entries sets only those and leaves the rest at their current value.
                        if (i >= data.costumes.Count())
                            break;
                        Save_Data.costumes[i] = data.costumes[i];
                    }
                }
            }

            // Close the container
            container.Dispose();

            // Tell the game we are done
            LoadingDone = true;
        }

        /// <summary>
        /// Save the game
        /// </summary>
        public void Save(ContentManager Content, StorageDevice d)
        {
            result = d.BeginOpenContainer("BOSAVE", null, null);

            //wait for thread
            result.AsyncWaitHandle.WaitOne();
            StorageContainer container = d.EndOpenContainer(result);
            result.AsyncWaitHandle.Close();

            // Delete older saves
            if (container.FileExists("BOSAVE"))
                container.DeleteFile("BOSAVE");

            // Save current
            using (Stream stream = container.CreateFile("BOSAVE"))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                // Writes every field of Save_Data, so all values loaded or changed since start are
                // kept.
                serializer.Serialize(stream, Save_Data);
            }

            // Close the container
            container.Dispose();            

            // Tell the game we are done
            SavingDone = true;
        }

        
    }

}
