using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GarbeRio.Example
{
    /// <summary>
    /// A component whose Print override adds its own name before forwarding.
    /// </summary>
    public class Player : JalririaBehaviour
    {
        public int Level = 3;
        public string Title { get { return "Hero"; } }
        public List< int > Scores = new List< int > { 1, 2 };

        public override void Print( string id, string format, params object[] parms )
        {
            base.Print( id, GetType().Name + ": " + format, parms );
        }
    }

    /// <summary>
    /// A plain class that logs through the protected methods of its base.
    /// </summary>
    public class Bag : JalririaScript
    {
        public void Add( string item )
        {
            Print( "player", "The bag took the {0}", item );
            PrintWarning( "player", "The bag is nearly full" );
            PrintError( "The bag is full: the {0} is dropped (errors pass any filter)", item );
        }
    }

    /// <summary>
    /// Plays the Unity editor's part on the stand-in of stubs/UnityEngine, then runs each job of
    /// the logger once.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The editor enters play mode with a data folder of its own.
            Application.isPlaying = true;
            Application.persistentDataPath = Path.Combine( Path.GetTempPath(), "GarbeRio.Example" );
            Directory.CreateDirectory( Application.persistentDataPath );

            MeltaTra.LogAll();
            MeltaTra.Print( "start", "Every id is logged, this one with an argument: {0}", 42 );

            MeltaTra.AddIdToLog( "player" );
            var player = new Player();
            player.Print( "player", "Moved to tile {0}", 7 );
            player.Print( "enemy", "Not printed: enemy was not added" );
            new Bag().Add( "shield" );
            player.Print( "player", "Literal braces stay: {x, y}" );

            MeltaTra.DumpObject( "player", player );
            string text = MeltaTra.ObjectToString( player );
            MeltaTra.PrintToFile( text );

            bool inEditorMode = false;
            MeltaTra.InEditorMode( ref inEditorMode );
            player.Print( "player", "In edit mode: {0}", inEditorMode );

            MeltaTra.Assert( player.Level > 5, "The player's level should be above 5" );
        }
    }
}
