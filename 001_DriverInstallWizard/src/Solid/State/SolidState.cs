/*
 * Base state whose public Entering and Exiting simply forward to protected hooks that do nothing
 * by default, so subclasses override only the hooks they need.
 */
namespace Solid.State
{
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
