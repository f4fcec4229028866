// A plain stand-in for the Unity engine, which is a host and is not rebuilt: only the members that
// src/ calls, writing to the console where the editor would show its log.
using System;
using System.IO;

namespace UnityEngine
{
    public class MonoBehaviour
    {
    }

    public static class Debug
    {
        public static void Log( object message )
        {
            Console.WriteLine( message );
        }

        public static void LogWarning( object message )
        {
            Console.WriteLine( "Warning: " + message );
        }

        public static void LogError( object message )
        {
            Console.Error.WriteLine( "Error: " + message );
        }

        public static void Break()
        {
            Console.WriteLine( "The editor paused." );
        }
    }

    /// <summary>
    /// The host's part (the example, a test) sets these as the editor would.
    /// </summary>
    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.GetTempPath().TrimEnd( Path.DirectorySeparatorChar );

        public static bool isPlaying { get; set; }
    }
}
