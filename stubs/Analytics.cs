// Stands in for the analytics service: nothing is sent; each event prints a line.
using System;

public static class Analytics {
    public static void LogEvent(string eventName) {
        Console.WriteLine("analytics: " + eventName);
    }
}
