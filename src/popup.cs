/*
 * Floating text label that drifts up one unit per Update while its lifespan counts down; Reset
 * refills an existing instance with new values.
 */
using Microsoft.Xna.Framework;

namespace blockops
{
    public class Popup
    {
        public Vector2 pos;
        public float rot;
        public int lifespan;
        public string text;
        public Color color;


        public Popup(Vector2 npos, int nlifespan, string ntext, Color ncolor)
        {
            pos = npos;
            lifespan = nlifespan;
            text = ntext;
            color = ncolor;
        }

        public void Reset(Vector2 npos, int nlifespan, string ntext, Color ncolor)
        {
            pos = npos;
            lifespan = nlifespan;
            text = ntext;
            color = ncolor;
        }


        public void Update()
        {
            // Not clamped: a popup with lifespan 3 reaches 0 after three calls and goes negative
            // after more.
            lifespan--;
            pos.Y -= 1;
        }


    }
}
