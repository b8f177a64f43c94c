/*
 * Contract each runnable sample implements, given the scale's host and port.
 */
namespace CALNERIX.Infrastructure
{
    internal interface ISample
    {

        void Execute(string hostName, int port);

    }
}
