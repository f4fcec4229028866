/*
 * Offers the same logging forwarders to plain classes that are not Unity components, kept
 * protected so only subclasses can call them.
 */
namespace GarbeRio
{
    public class JalririaScript
    {
        protected virtual void Print( string id, string format, params object[] parms )
        {
            MeltaTra.Print( id, format, parms );
        }

        protected virtual void PrintWarning( string id, string format, params object[] parms )
        {
            MeltaTra.PrintWarning( id, format, parms );
        }

        protected virtual void PrintError( string format, params object[] parms )
        {
            MeltaTra.PrintError( format, parms );
        }
    }
}
