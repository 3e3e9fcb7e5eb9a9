/*
 * The table the player last asked to join; the game scene reads it to know which table to join.
 */
public class GameTableRequest
{
    public static GameTableRequest lastRequest = new GameTableRequest();

    public string roomName;
    public bool isPrivate;
}
