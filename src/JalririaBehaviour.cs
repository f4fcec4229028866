/*
 * Gives MonoBehaviour subclasses instance logging that forwards to MeltaTra; the methods are
 * virtual, so a subclass can override them to redirect or silence its own messages.
 */
using UnityEngine;

namespace GarbeRio
{
    public class JalririaBehaviour : MonoBehaviour
    {
        public virtual void Print( string id, string format, params object[] parms )
        {
            MeltaTra.Print( id, format, parms );
        }

        public virtual void PrintWarning( string id, string format, params object[] parms )
        {
            MeltaTra.PrintWarning( id, format, parms );
        }

        public virtual void PrintError( string format, params object[] parms )
        {
            MeltaTra.PrintError( format, parms );
        }
    }
}
