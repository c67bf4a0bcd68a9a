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
        private readonly Dictionary<Type, ISolidState> _instances = new Dictionary<Type, ISolidState>();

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
        /// Makes the states; without one, a state is made by its parameterless constructor.
        /// </summary>
        public IStateResolver StateResolver { get; set; }

        /// <summary>
        /// Singleton (the default) keeps one instance of each state, so a state entered again
        /// still holds what it held; PerTransition makes a new one each time a state is entered.
        /// </summary>
        public StateInstantiationMode StateInstantiationMode { get; set; }

        /// <summary>
        /// The state the machine is in; null before Start.
        /// </summary>
        public ISolidState CurrentState { get; private set; }

        public event TransitionedEventHandler Transitioned;

        /// <summary>
        /// Enters the first configured state.
        /// </summary>
        public void Start()
        {
            EnterState(_states[0].StateType);
        }

        /// <summary>
        /// Takes the current state's first transition on the trigger whose guard, if any, returns
        /// true. A trigger with no such transition is ignored; the result tells whether one was
        /// taken.
        /// </summary>
        public bool Trigger(TTrigger trigger)
        {
            StateConfiguration state = CurrentState == null ? null : _states.Find(s => s.StateType == CurrentState.GetType());
            TransitionConfiguration transition = state == null ? null : state.Transitions.Find(
                t => EqualityComparer<TTrigger>.Default.Equals(t.Trigger, trigger) && (t.Guard == null || t.Guard()));
            if (transition == null)
            {
                return false;
            }
            CurrentState.Exiting(_context);
            EnterState(transition.TargetType);
            return true;
        }

        private void EnterState(Type stateType)
        {
            Type source = CurrentState == null ? null : CurrentState.GetType();
            ISolidState state;
            if (StateInstantiationMode == StateInstantiationMode.PerTransition || !_instances.TryGetValue(stateType, out state))
            {
                state = StateResolver != null ? StateResolver.ResolveState(stateType) : (ISolidState)Activator.CreateInstance(stateType);
                _instances[stateType] = state;
            }
            CurrentState = state;
            state.Entering(_context);
            if (Transitioned != null)
            {
                Transitioned(this, new TransitionedEventArgs(source, stateType));
            }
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
