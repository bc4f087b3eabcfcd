// Stand-in for the Firebase Analytics SDK: keeps each event and prints it; nothing is sent.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<string> events = new List<string>();

        public static void LogEvent(string name) => Keep(name);
        public static void LogEvent(string name, string parameterName, string parameterValue) => Keep(name + " " + parameterName + "=" + parameterValue);
        public static void LogEvent(string name, string parameterName, int parameterValue) => Keep(name + " " + parameterName + "=" + parameterValue);

        static void Keep(string e)
        {
            events.Add(e);
            Console.WriteLine("[firebase] " + e);
        }
    }
}
