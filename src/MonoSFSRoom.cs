/*
 * Joins the room named in roomName. When the join fails with a message containing "exist", it asks
 * the server to create that room. Creation is tracked by subscribing to the room-added and
 * creation-error events. Each handler removes both subscriptions, so each attempt handles only one
 * outcome.
 */
using Sfs2X.Entities;
using Sfs2X.Requests;
using UnityEngine;

public class MonoSFSRoom : MonoBehaviour
{
    #region public fields

    public string roomName;

    #endregion

    #region protected fields

    /// <summary>
    /// Null until a join succeeds, and creating a room never fills it, so JoinRoom must be called
    /// again afterwards.
    /// </summary>
    public Room room;
    public bool create;

    #endregion

    #region public methods

    public void JoinRoom()
    {
        SFS.JoinRoom(roomName, string.Empty, (Room r) =>
        {
            room = r;
        }, OnJoinFail);
    }

    #endregion

    #region private methods

    void OnJoinFail(string e)
    {
        // Lowercasing lets "exist" match regardless of case. Any other join failure is ignored.
        if (e.ToLower().Contains("exist"))
        {
            // Register room creation events
            SFS.sfs.AddEventListener(Sfs2X.Core.SFSEvent.ROOM_ADD, OnRoomAdded);
            // Both listeners are added before the request is sent, so neither outcome can arrive
            // unheard.
            SFS.sfs.AddEventListener(Sfs2X.Core.SFSEvent.ROOM_CREATION_ERROR, OnRoomCreationError);
            RoomSettings settings = new RoomSettings(roomName);
            settings.MaxUsers = 40;
            settings.GroupId = "TestGroup";
            SFS.sfs.Send(new CreateRoomRequest(settings));
            Debug.Log("Attempting to create room");
        }
    }

    #endregion

    #region room creation

    void OnRoomCreationError(Sfs2X.Core.BaseEvent evt)
    {
        // Only logs the error. The room stays unjoined.
        Debug.Log("An error occurred while attempting to create the Room: " + evt.Params["errorMessage"]);

        // Unregister room creation events
        SFS.sfs.RemoveEventListener(Sfs2X.Core.SFSEvent.ROOM_ADD, OnRoomAdded);
        SFS.sfs.RemoveEventListener(Sfs2X.Core.SFSEvent.ROOM_CREATION_ERROR, OnRoomCreationError);
    }

    void OnRoomAdded(Sfs2X.Core.BaseEvent evt)
    {
        Debug.Log("A new Room was added: " + evt.Params["room"]);

        // Unregister room creation events
        SFS.sfs.RemoveEventListener(Sfs2X.Core.SFSEvent.ROOM_ADD, OnRoomAdded);
        SFS.sfs.RemoveEventListener(Sfs2X.Core.SFSEvent.ROOM_CREATION_ERROR, OnRoomCreationError);
    }

    #endregion
    /// <summary>
    /// Passes the room from the last successful join, which is never cleared here.
    /// </summary>
    public void LeaveRoom()
    {
        SFS.LeaveRoom(room, null, null);
    }
}
