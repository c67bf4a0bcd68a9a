namespace Solid.State
{
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization.Configuration;
    using System.Security;
    using System.Security.Principal;

    /// <summary>
    /// Whether a state type shares one instance or gets a new instance per transition.
    /// </summary>
    public enum StateInstantiationMode
    {
        Singleton = 0,

        PerTransition = 1
    }
}
