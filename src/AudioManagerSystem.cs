namespace AudioManagerSystem
{
    /// <summary>
    /// What a sound is for; soundFinder looks sounds up by type and name.
    /// </summary>
    public enum Type
    {
        Normal,
        BallHit,
        ColidedReaction,
        Announcer,
        ThemeMusic
    }

    /// <summary>
    /// The section of the game a sound list belongs to, loaded and unloaded together.
    /// </summary>
    public enum Category
    {
        InGame,
        Menu,
        Tutorial
    }
}
