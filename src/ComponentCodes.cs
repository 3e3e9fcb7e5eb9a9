/*
 * Names the server components whose messages the client filters by code.
 */
using ServerApplication;

public enum ComponentCodes : byte
{
    Users = GameStatics.Components.UsersManager
}
