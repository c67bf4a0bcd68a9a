namespace Solid.State
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A state machine over state types: each configured state lists, per trigger, the state it
    /// goes to, optionally behind a guard. The context is handed to the states as they are entered
    /// and exited.
    /// </summary>
    public class SolidMachine<TTrigger>
    {
        private readonly object _context;
        private readonly List<StateConfiguration> _states = new List<StateConfiguration>();

        public SolidMachine(object context)
        {
            _context = context;
        }

        /// <summary>
        /// The object handed to the states when they are entered and exited.
        /// </summary>
        public object Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Starts, or goes on with, the configuration of a state.
        /// </summary>
        public StateConfiguration State<TState>() where TState : ISolidState
        {
            StateConfiguration state = _states.Find(s => s.StateType == typeof(TState));
            if (state == null)
            {
                state = new StateConfiguration(typeof(TState));
                _states.Add(state);
            }
            return state;
        }

        /// <summary>
        /// The transitions out of one state.
        /// </summary>
        public class StateConfiguration
        {
            internal readonly List<TransitionConfiguration> Transitions = new List<TransitionConfiguration>();

            internal StateConfiguration(Type stateType)
            {
                StateType = stateType;
            }

            public Type StateType { get; private set; }

            public TransitionConfiguration On(TTrigger trigger)
            {
                return On(trigger, null);
            }

            /// <summary>
            /// A transition taken only while the guard returns true.
            /// </summary>
            public TransitionConfiguration On(TTrigger trigger, Func<bool> guard)
            {
                TransitionConfiguration transition = new TransitionConfiguration(this, trigger, guard);
                Transitions.Add(transition);
                return transition;
            }
        }

        /// <summary>
        /// One trigger of a state, waiting for its target.
        /// </summary>
        public class TransitionConfiguration
        {
            private readonly StateConfiguration _source;

            internal TransitionConfiguration(StateConfiguration source, TTrigger trigger, Func<bool> guard)
            {
                _source = source;
                Trigger = trigger;
                Guard = guard;
            }

            public TTrigger Trigger { get; private set; }

            public Func<bool> Guard { get; private set; }

            public Type TargetType { get; private set; }

            /// <summary>
            /// Sets the target and returns the source state, so its next trigger can follow.
            /// </summary>
            public StateConfiguration GoesTo<TTarget>() where TTarget : ISolidState
            {
                TargetType = typeof(TTarget);
                return _source;
            }
        }
    }

    /// <summary>
    /// The states a transition went from and to.
    /// </summary>
    public class TransitionedEventArgs : EventArgs
    {
        public TransitionedEventArgs(Type sourceState, Type targetState)
        {
            SourceState = sourceState;
            TargetState = targetState;
        }

        public Type SourceState { get; private set; }

        public Type TargetState { get; private set; }
    }
}
