/*
 * Stores a message in the highest-indexed empty slot of mpmessages, scanning from 4 down to 0.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace blockops
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        public void Add_Message(string newmessage)
        {
            for (int lcv = 4; lcv > -1;lcv-- )
            {
                // Only "" counts as free, so a null slot is skipped; with slots 0 to 4 all taken,
                // the message is dropped.
                if (mpmessages[lcv] == "") { mpmessages[lcv] = newmessage; return;}
            }
        }
    }
}
