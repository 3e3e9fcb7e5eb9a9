/*
 * Stands in for UnityEngine.Time: the engine clock. It advances only by the frames the engine
 * steps, so realtimeSinceStartup is the sum of the frames' deltaTime too.
 */
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return Engine.deltaTime; }
        }

        public static float time
        {
            get { return (float)Engine.clock; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)Engine.clock; }
        }

        public static int frameCount
        {
            get { return Engine.frameCount; }
        }
    }
}
