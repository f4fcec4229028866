/*
 * Editor-only logging and debugging helpers for Unity. Print and PrintWarning check a shared id
 * filter that LogAll, LogNothing and AddIdToLog set, while PrintError and Assert log regardless;
 * all of them pass text through Format into Unity's Debug log. Dump walks an object by reflection
 * to build readable text for ObjectToString and DumpObject. Calls to methods marked Conditional on
 * UNITY_EDITOR are removed wherever that symbol is undefined.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace GarbeRio
{
    public static class MeltaTra
    {
        /// <summary>
        /// Null means every id is logged; any list, even an empty one, means only ids it contains
        /// are logged.
        /// </summary>
        private static List< string > __idsToLog;

        // call the following two methods to control the print methods accepting ids

        public static void LogAll()
        {
            __idsToLog = null;
        }

        public static void LogNothing()
        {
            __idsToLog = new List< string >();
        }

        /// <summary>
        /// After LogAll this starts a fresh list, narrowing logging from all ids to just this one.
        /// </summary>
        public static void AddIdToLog( string id )
        {
            if ( __idsToLog == null )
            {
                __idsToLog = new List< string >();
            }

            __idsToLog.Add( id );
        }

        [Conditional( "UNITY_EDITOR" )]
        public static void Print( string id, object input, params object[] parms )
        {
            // don't log

            if ( __idsToLog != null )
            {
                if ( !__idsToLog.Contains( id ) )
                {
                    return;
                }
            }

            // log
            
            Debug.Log( Format( input.ToString(), parms ) );
        }


        [Conditional( "UNITY_EDITOR" )]
        public static void PrintWarning( string id, object input, params object[] parms )
        {
            // don't log

            if ( __idsToLog != null )
            {
                if ( !__idsToLog.Contains( id ) )
                {
                    return;
                }
            }

            // log

            Debug.LogWarning( Format( input.ToString(), parms ) );
        }


        [Conditional( "UNITY_EDITOR" )]
        public static void PrintError( object input, params object[] parms )
        {
            Debug.LogError( Format( input.ToString(), parms ) );
        }


        private static string Format( string frm, params object[] parms )
        {
            // With no arguments, braces are doubled so string.Format prints "{x}" literally
            // instead of throwing on it as a bad placeholder; with arguments they act as
            // placeholders.
            if ( parms.Length == 0 )
            {
                frm = frm.Replace( "{", "{{" );
                frm = frm.Replace( "}", "}}" );
            }

            return string.Format( frm, parms ) + "\n";
        }


        [Conditional( "UNITY_EDITOR" )]
        public static void PrintToFile(object input)
        {
            // Colons are swapped for hyphens because Windows file names cannot contain them; calls
            // that format to the same text reuse one path, which StreamWriter overwrites.
            var now = DateTime.Now.ToString("f");
            now = now.Replace(":", "-");
            var path = Application.persistentDataPath + "/" + now + ".txt";
            var writer = new StreamWriter(path);
            try
            {
                writer.Write(input.ToString());
            }
            finally
            {
                writer.Close();
            }
            Debug.Log("Wrote a file to: " + path);
        }


        public static string ObjectToString( object obj )
        {
            // obj must not be null, since GetType is called on it; DumpObject handles null
            // instead.
            return Dump( obj, obj.GetType().Name, 10 );
        }


        [Conditional( "UNITY_EDITOR" )]
        public static void DumpObject( string id, object obj )
        {
            string txt = ( obj == null ) ? "DumpObject(null)" : Dump( obj, obj.GetType().Name, 10 );
            Print( id, txt );
        }


        private static string Dump(object o, string name = "", int depth = 3)
        {
            // Any exception, such as from a property getter or an indexed property, turns the
            // whole object into its name followed by "???".
            try
            {
                // A blank name, as list elements get, yields no " = " prefix.
                string prefix = IsNullOrWhiteSpace(name) ? name : name + " = ";

                if ( null == o )
                  return prefix + "null";

                var t = o.GetType();
                // Post-decrement: depth 0 stops here and each nested call gets one less. Strings
                // stop here before the IEnumerable branch, so they are never split into
                // characters.
                if ( depth-- < 1 || t == typeof(string) || t.IsValueType )
                  return prefix + o;

                var sb = new StringBuilder();

                var enumerable = o as System.Collections.IEnumerable;
                if ( null != enumerable )
                {
                  name = (name ?? "").TrimEnd('[', ']') + '[';
                  var list = new List<string>();
                  foreach ( object val in enumerable )
                    list.Add(Dump(val, "", depth));

                  // For name "a" and elements 1 and 2 this yields "a[2] = {1,2}".
                  string value = list.Count + "] = {" + string.Join(",", list.ToArray()) + '}';
                  if ( !value.Contains( System.Environment.NewLine ) )
                    return name + value;

                  // If any element spans several lines, every line of each element is prefixed
                  // "a[i]" so nested output stays attributed.
                  int i = 0;
                  foreach ( var val in list )
                  {
                    string key = name + (i++) + ']';
                    sb.Append(key).AppendLine(val.Replace(System.Environment.NewLine, System.Environment.NewLine + key));
                  }

                  return sb.ToString();
                }

                // Only public members are read, each labelled as the path plus ".member".
                foreach ( var f in t.GetFields() )
                  sb.AppendLine(Dump(f.GetValue(o), name + '.' + f.Name, depth));

                foreach ( var p in t.GetProperties() )
                  sb.AppendLine(Dump(p.GetValue(o, null), name + '.' + p.Name, depth));

                if ( sb.Length == 0 )
                  return prefix + o;

                return sb.ToString().TrimEnd();
            }
            catch { return name + "???"; }
        }


        private static bool IsNullOrWhiteSpace( string value )
        {
            if ( value != null )
            {
                for ( int i = 0; i < value.Length; i++ )
                {
                    if ( !char.IsWhiteSpace( value[ i ] ) )
                    {
                        return false;
                    }
                }
            }
            return true;
        }


        [Conditional( "UNITY_EDITOR" )]
        public static void Assert( bool eval, object message )
        {
            if ( !eval )
            {
                // No arguments are passed, so braces in the message print literally; Debug.Break
                // then pauses the editor.
                PrintError( message.ToString() );
                Debug.Break();
            }
        }


        [Conditional( "UNITY_EDITOR" )]
        public static void InEditorMode( ref bool inEditorMode )
        {
            // The result comes back through ref because a Conditional method must return void;
            // where the call is removed, the caller's variable keeps its old value.
            inEditorMode = !Application.isPlaying;
        }
    }
}
