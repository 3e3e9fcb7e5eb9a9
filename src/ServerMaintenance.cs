/*
 * Set while the server is under maintenance; the login screen does not connect then.
 */
public static class ServerMaintenance
{
    public static bool onMaintenance = false;
}
