/*
 * Two modes: Singleton is 0, so it is the default for an unset field, and PerTransition is 1.
 */
namespace Solid.State
{
    public enum StateInstantiationMode
    {
        Singleton = 0,

        PerTransition = 1
    }
}
