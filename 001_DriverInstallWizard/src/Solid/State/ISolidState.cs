/*
 * A state that receives a shared context object when it is entered and exited.
 */
namespace Solid.State
{
    public interface ISolidState
    {
        void Entering(object context);

        void Exiting(object context);
    }
}
