namespace blockops
{
    /// <summary>
    /// Tile values of the level grids: the code "N" in a level's map gives the tile N, which Draw
    /// cuts from terrains as get_terrain_rectangle(N - 1). Any value above ZERO is solid.
    /// </summary>
    public enum Mtile
    {
        ZERO = 0, GRAYTILE, TAN, WHITE, SEEYT, FSHD, PLKS, FANCY, SPIKEDROP, RICHARD, LIFE, ZOMBIE, ZOMBIEBASE,
        SPIKEBLOCK, CIRCLESAW, CIRCLEX, CIRCLEY, POINTDIAG, POINTDIAG2, SPINNINGSAWV, FLAGVIS, SPRINGY,
        SIMPLESPIKES, ARROW_R, ARROW_L, DROPPINGBLOCK, ARROW_D, ARROW_U, BRIDGE, WARPSPOT, BUTTONJUMP, SPIKEUP,
        SPIDERWEB, REGENERO, WATER, ICE, LIGHTP1, LIGHTP2, LIGHTP3, LIGHTP4, LIGHTP5, PAPERSIGNS, TREES1,
        RICHARD2, FENCE, CONSTRUCTBLOCK, SPINNERPUSHH, LVL4A, TEMP_BOLLARDSC, EYE, ZOMBIEJUMP, STEEL, POTBELLY,
        SIGNS1, EYELID, FIREBALL, PIPE, GRASS, STPPOINT, STPBASE, STPJUMP, MECHANICAL, PORTJUMP, ARROW_BTN
    }

    /// <summary>Perk ids used by name; they index perks (Game1.LoadStuff.cs).</summary>
    public static class PerkId
    {
        public const int FIRSTSTRIKE = 3; // "First Strike"
    }
}
