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
    /// Base state whose public Entering and Exiting always forward to overridable hooks; subclasses
    /// override DoEntering or DoExiting, which do nothing by default.
    /// </summary>
    public abstract class SolidState : ISolidState
    {
        protected virtual void DoEntering(object context) { }

        protected virtual void DoExiting(object context) { }

        public void Entering(object context) {
            this.DoEntering(context);
        }

        public void Exiting(object context) {
            this.DoExiting(context);
        }
    }
}
