// Stand-in for the Umeng analytics SDK: records each game event and says so.
using System;
using System.Collections.Generic;

public static class Umeng
{
    public static readonly List<string> events = new List<string>();

    public static void Event(string eventId)
    {
        events.Add(eventId);
        Console.WriteLine("  umeng: " + eventId);
    }
}
