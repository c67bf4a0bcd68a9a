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
    /// A state that receives a caller-supplied context each time it is entered or exited.
    /// </summary>
    public interface ISolidState
    {
        void Entering(object context);

        void Exiting(object context);
    }
}
