namespace Solid.State
{
    using System;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization.Configuration;
    using System.Security;
    using System.Security.Principal;

    public interface IStateResolver
    {
        /// <summary>
        /// Returns the state instance to use for the given state type.
        /// </summary>
        ISolidState ResolveState(Type stateType);
    }
}
