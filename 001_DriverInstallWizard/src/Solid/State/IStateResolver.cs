/*
 * Maps a state's Type to the ISolidState instance to use for it.
 */
namespace Solid.State
{
    using System;

    public interface IStateResolver
    {
        ISolidState ResolveState(Type stateType);
    }
}
