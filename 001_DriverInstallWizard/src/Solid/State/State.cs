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
    /// Handler signature for the transitioned event, using the usual sender and event-arguments
    /// pair.
    /// </summary>
    public delegate void TransitionedEventHandler(object sender, TransitionedEventArgs e);
}
