namespace MMO.Client.Unity.Rules
{
    /// <summary>
    /// Scene events of the rules object that reach the game listener (CTF forwards event 1).
    /// </summary>
    public enum GameEvents
    {
        TimerUpdate = 1,
    }
}
