/*
 * Checks the logger by sending Console output and error into two string writers and reading back
 * what the UnityEngine Debug methods wrote. Log, LogWarning and Break write to standard output,
 * and LogError writes to standard error. The logger's filter is static, so the constructor resets
 * it before each test and the tests run one at a time. Each test calls MeltaTra directly or
 * through JalririaBehaviour and JalririaScript subclasses, then checks which messages reached
 * which stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GarbeRio;
using UnityEngine;
using Xunit;

// The logger's state is static and the tests read the console, so they run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace GarbeRio.Tests
{
    public class MeltaTraTests
    {
        /// <summary>
        /// Collects Debug.Log, LogWarning (with a "Warning: " prefix) and Break output.
        /// </summary>
        private readonly StringWriter _out = new StringWriter();
        /// <summary>
        /// Only Debug.LogError writes here, with an "Error: " prefix.
        /// </summary>
        private readonly StringWriter _err = new StringWriter();

        /// <summary>
        /// xUnit makes a new instance for every test, so this runs before each one. LogAll clears
        /// any AddIdToLog or LogNothing left over from an earlier test.
        /// </summary>
        public MeltaTraTests()
        {
            Console.SetOut( _out );
            Console.SetError( _err );
            MeltaTra.LogAll();
        }

        /// <summary>
        /// A dump target with a field, a read-only property, a list of ints and a list of nested
        /// objects.
        /// </summary>
        public class Sample
        {
            public int Field = 1;
            public string Prop { get { return "p"; } }
            public List< int > List = new List< int > { 1, 2 };
            public List< Pair > Items = new List< Pair > { new Pair() };
        }

        public class Pair
        {
            public int A = 1;
            public int B = 2;
        }

        /// <summary>
        /// Both the getter and ToString throw, to check how dumping and file writing handle members
        /// that fail.
        /// </summary>
        public class Throwing
        {
            public int Bad { get { throw new InvalidOperationException(); } }
            public override string ToString() { throw new InvalidOperationException(); }
        }

        private class Component : JalririaBehaviour
        {
        }

        /// <summary>
        /// Calls the protected logging methods, which only a subclass can reach.
        /// </summary>
        private class Script : JalririaScript
        {
            public void Log()
            {
                Print( "a", "script print" );
                Print( "b", "script hidden" );
                PrintWarning( "a", "script warning" );
                PrintError( "script error" );
            }
        }

        /// <summary>
        /// Walks through three filter states. Under LogAll both ids print. After AddIdToLog("a"),
        /// only "a" passes Print and PrintWarning. After LogNothing, neither prints.
        /// </summary>
        [Fact]
        public void IdFilterPassesOnlyWhatItShould()
        {
            MeltaTra.Print( "a", "all a" );
            MeltaTra.Print( "b", "all b" );
            MeltaTra.AddIdToLog( "a" );
            MeltaTra.Print( "a", "listed a" );
            MeltaTra.Print( "b", "listed b" );
            MeltaTra.PrintWarning( "a", "warn a" );
            MeltaTra.PrintWarning( "b", "warn b" );
            MeltaTra.LogNothing();
            MeltaTra.Print( "a", "nothing a" );
            MeltaTra.PrintWarning( "a", "nothing warn" );

            string log = _out.ToString();
            Assert.Contains( "all a", log );
            Assert.Contains( "all b", log );
            Assert.Contains( "listed a", log );
            Assert.DoesNotContain( "listed b", log );
            Assert.Contains( "Warning: warn a", log );
            Assert.DoesNotContain( "warn b", log );
            // "nothing" matches both "nothing a" and "nothing warn".
            Assert.DoesNotContain( "nothing", log );
        }

        [Fact]
        public void PrintErrorIgnoresTheFilter()
        {
            MeltaTra.LogNothing();
            // The filter is closed, yet the error still reaches standard error as "broken 7".
            MeltaTra.PrintError( "broken {0}", 7 );

            Assert.Contains( "Error: broken 7", _err.ToString() );
        }

        [Fact]
        public void FormatFillsArgumentsAndKeepsBracesWithoutThem()
        {
            MeltaTra.Print( "a", "n={0}", 5 );
            // With no arguments, the braces stay literal; as a format string, "{x, y}" would be an
            // invalid format item.
            MeltaTra.Print( "a", "set {x, y}" );

            string log = _out.ToString();
            Assert.Contains( "n=5", log );
            Assert.Contains( "set {x, y}", log );
        }

        [Fact]
        public void PrintToFileWritesTheTextIntoThePersistentDataFolder()
        {
            string folder = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString() );
            Directory.CreateDirectory( folder );
            Application.persistentDataPath = folder;
            // The expected file name is the time in the "f" pattern with colons turned into
            // dashes. Sampling the time before and after the write covers a minute that rolls over
            // during it.
            string before = DateTime.Now.ToString( "f" ).Replace( ":", "-" );

            MeltaTra.PrintToFile( "saved text" );

            string after = DateTime.Now.ToString( "f" ).Replace( ":", "-" );
            string file = Assert.Single( Directory.GetFiles( folder ) );
            Assert.Contains( Path.GetFileNameWithoutExtension( file ), new[] { before, after } );
            Assert.Equal( "saved text", File.ReadAllText( file ) );
            Assert.Contains( "Wrote a file to: " + folder + "/", _out.ToString() );

            // A failed write still closes the file, so it can be opened alone at once.
            File.Delete( file );
            // ToString throws, so the write fails. The folder was just emptied, so the single file
            // found next comes from this failed write. Opening it with FileShare.None works only
            // if no handle is still open.
            Assert.Throws< InvalidOperationException >( () => MeltaTra.PrintToFile( new Throwing() ) );
            File.Open( Assert.Single( Directory.GetFiles( folder ) ), FileMode.Open, FileAccess.ReadWrite, FileShare.None ).Dispose();
            Directory.Delete( folder, true );
        }

        [Fact]
        public void DumpShowsFieldsPropertiesAndCollections()
        {
            string text = MeltaTra.ObjectToString( new Sample() );
            // Under LogAll, a null object logs "DumpObject(null)". The filter is then narrowed to
            // "a", so the dump under "b" is dropped and no "Sample" text reaches the log.
            MeltaTra.DumpObject( "a", null );
            MeltaTra.AddIdToLog( "a" );
            MeltaTra.DumpObject( "b", new Sample() );

            Assert.Contains( "Sample.Field = 1", text );
            Assert.Contains( "Sample.Prop = p", text );
            // A list of ints is shown as its count in brackets and its values in braces. Nested
            // objects appear by index and member path.
            Assert.Contains( "Sample.List[2] = {1,2}", text );
            Assert.Contains( "Sample.Items[0].A = 1", text );
            Assert.Contains( "Sample.Items[0].B = 2", text );
            // When a member throws, the result is the type name followed by "???".
            Assert.Equal( "Throwing???", MeltaTra.ObjectToString( new Throwing() ) );
            string log = _out.ToString();
            Assert.Contains( "DumpObject(null)", log );
            Assert.DoesNotContain( "Sample", log );
        }

        [Fact]
        public void AssertLogsAndPausesOnlyWhenFalse()
        {
            MeltaTra.Assert( true, "kept quiet" );
            // A true condition writes nothing to either stream.
            Assert.Equal( "", _out.ToString() + _err.ToString() );

            MeltaTra.Assert( false, "went wrong" );
            Assert.Contains( "Error: went wrong", _err.ToString() );
            // A false condition logs an error and also calls Debug.Break, which prints this line.
            Assert.Contains( "The editor paused.", _out.ToString() );
        }

        [Fact]
        public void InEditorModeIsTheOppositeOfPlaying()
        {
            bool inEditorMode = false;
            Application.isPlaying = true;
            MeltaTra.InEditorMode( ref inEditorMode );
            Assert.False( inEditorMode );

            Application.isPlaying = false;
            // Each call sets the ref flag to the inverse of Application.isPlaying, replacing its
            // earlier value.
            MeltaTra.InEditorMode( ref inEditorMode );
            Assert.True( inEditorMode );
        }

        [Fact]
        public void BaseClassesForwardToTheFilteredLog()
        {
            // Only "a" is listed, so the lines containing "hidden" under "b" must be dropped,
            // while errors pass regardless.
            MeltaTra.AddIdToLog( "a" );
            var component = new Component();
            component.Print( "a", "component {0}", "print" );
            component.Print( "b", "component hidden" );
            component.PrintWarning( "a", "component warning" );
            component.PrintError( "component error" );
            new Script().Log();

            string log = _out.ToString();
            Assert.Contains( "component print", log );
            Assert.Contains( "Warning: component warning", log );
            Assert.Contains( "script print", log );
            Assert.Contains( "Warning: script warning", log );
            Assert.DoesNotContain( "hidden", log );
            Assert.Contains( "Error: component error", _err.ToString() );
            Assert.Contains( "Error: script error", _err.ToString() );
        }
    }
}
