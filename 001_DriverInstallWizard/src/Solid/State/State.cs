/*
 * Handler signature for notifications that carry TransitionedEventArgs after a transition.
 */
namespace Solid.State
{
    public delegate void TransitionedEventHandler(object sender, TransitionedEventArgs e);
}
