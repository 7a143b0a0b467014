/*
 * Lists the game server states, valued 0 for IDLE through 4 for GAME_FINISHED.
 */
namespace MMO.Common
{
    public enum EGameServerSate
    {
        IDLE,
        WAIT_PLAYERS,
        REDY_TO_START_GAME,
        GAME,
        GAME_FINISHED
    }
}
