// Stand-in for the Umeng analytics SDK: no service is reached; each event's name is printed.
namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId) => UnityEngine.Host.Print("event " + eventId);
    }
}
