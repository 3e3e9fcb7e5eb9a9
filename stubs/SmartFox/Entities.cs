// Stands in for Sfs2X.Entities Room and User, the client's view of a SmartFox room and user.
namespace Sfs2X.Entities
{
    public class Room
    {
        public int Id { get; }
        public string Name { get; }
        public string GroupId { get; }
        public int MaxUsers { get; }
        /// <summary>
        /// Fixed at construction, so a held Room never follows later joins and leaves, unlike the
        /// library's live room objects.
        /// </summary>
        public int UserCount { get; }

        public Room(int id, string name, string groupId, int maxUsers, int userCount)
        {
            Id = id;
            Name = name;
            GroupId = groupId;
            MaxUsers = maxUsers;
            UserCount = userCount;
        }

        public override string ToString()
        {
            return "[Room: " + Name + ", Id: " + Id + ", GroupId: " + GroupId + "]";
        }
    }

    public class User
    {
        public int Id { get; }
        public string Name { get; }
        public bool IsItMe { get; }

        public User(int id, string name, bool isItMe)
        {
            Id = id;
            Name = name;
            IsItMe = isItMe;
        }

        public override string ToString()
        {
            return "[User: " + Name + ", Id: " + Id + "]";
        }
    }
}
