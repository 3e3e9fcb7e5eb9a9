/*
 * Holds the web services' address as settings: callers join baseUrl with an endpoint path, such as
 * passEncrypt or "getversion". Both point at a server on this machine.
 */
public static class WebServices
{
    public static string baseUrl = "http://127.0.0.1:8080/";
    public static string passEncrypt = "passencrypt";
}
