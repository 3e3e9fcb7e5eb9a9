/*
 * Names of the two scenes and of the SmartFox zone the lobby logs in to.
 */
public static class GameInfo
{
    public static string lobbyScene = "Lobby";
    public static string gameScene = "Game";
    public static string lobbyZone = "TeenPatti";
}
