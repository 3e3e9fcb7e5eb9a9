// Stands in for Sfs2X.Protocol.Serialization: what crosses the (in-process) wire is a copy.
using Sfs2X.Entities.Data;

namespace Sfs2X.Protocol.Serialization
{
    public static class SFSObjectCopier
    {
        // Deep copy, so client and server never share one data object, as with a real connection.
        public static SFSObject Copy(SFSObject source)
        {
            if (source == null)
            {
                return null;
            }
            SFSObject copy = new SFSObject();
            foreach (string key in source.GetKeys())
            {
                object value = source.GetRaw(key);
                copy.PutRaw(key, value is SFSObject o ? Copy(o) : value);
            }
            return copy;
        }
    }
}
