namespace UI.MiniMap
{
    /// <summary>
    /// Kind of minimap marker, as the minimap legend names them; the value indexes View.m_arPrefabs.
    /// </summary>
    public enum ETileType
    {
        ePlayer,
        eAlly,
        eEnemy,
        eEnemyBase,
        eOwnBase,
        eHealing,
        eArms,
        eBonus
    }
}
