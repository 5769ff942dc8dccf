using System;
using System.Collections.Generic;

namespace FSM
{
	// FlexFSM – A finite state machine that allows you to define your own states
	public class FlexFSM<T> : IDisposable
		where T : FSMContext
	{
		/// <summary>
		/// Initializes a new instance of the FlexFSM class.
		/// </summary>
		/// <param name="ctx">The State context.</param>
		public FlexFSM(T ctx)
		{
			// Sets the states dictionary. This Hashmap contains all the states.
			this.states = new Dictionary<Enum, FlexState<T>>();
			this.Context = ctx;
		}

		/// <summary>
		/// Gets the current state.
		/// </summary>
		/// <value>
		/// The current state in TFlexState.
		/// </value>
		public FlexState<T> CurrentState { get; protected set; }

		/// <summary>
		/// Gets the FSM state Context.
		/// </summary>
		/// <value>
		/// The State Context.
		/// </value>
		public T Context { get; protected set; }

		/// <summary>
		/// Gets or sets whether the state machine is active.
		/// </summary>
		/// <value>
		/// If it is active, it returns true; otherwise, it returns false.
		/// </value>
		public bool IsActive { get; set; }

		/// <summary>
		/// Registers a new state and an id for it in the internal dictionary.
		/// </summary>
		/// <param name="stateId">The id for the state in this FSM.</param>
		/// <param name="state">The instance of the state.</param>
		public FlexFSM<T> AddState(Enum stateId, FlexState<T> state)
		{
			if (this.states.ContainsKey(stateId))
				throw new ArgumentException(string.Format("State '{0}' has already added!", stateId.ToString()));

			state.SetFSM(this);
			state.Configure(stateId);
			this.states.Add(stateId, state);

			return this;
		}

		/// <summary>
		/// Changes the internal State to the new State in the internal dictionary.
		/// </summary>
		/// <param name="stateId">The id set in the AddState for the specific state.</param>
		public void ChangeState(Enum stateId)
		{
			// If the dictionary of states contains the key, then changes the current state for another.
			// Notice that in this mode we can only use the states saved in the internal dictionary.
			if (this.states.ContainsKey(stateId))
			{
				ChangeState(this.states[stateId]);
			}
		}

		private void ChangeState(FlexState<T> state)
		{
			// Notifies the current state that it is going to exit.
			if (this.CurrentState != null)
			{
				this.CurrentState.OnExit();
			}

			// Changes the current state for another.
			// Notice that in this mode we can only use the states saved in the internal dictionary.
			this.CurrentState = state;

			// Notifies the new state that it has entered the state machine.
			this.CurrentState.OnEnter();
		}

		/// <summary>
		/// Updates the state machine.
		/// </summary>
		/// <param name="passedTime">The elapsed time from the last call.</param>
		public void Update(float passedTime)
		{
			// If the machine is active, updates the current state.
			if (this.IsActive)
			{
				this.CurrentState.OnUpdate(passedTime);
			}
		}

		public bool IsCurrentState(FlexState<T> state)
		{
			return FlexFSM<T>.IsSameState(this.CurrentState, state);
		}

		public bool IsCurrentState(Enum stateId)
		{
			return CurrentState.StateId.Equals(stateId);
		}

		public void Dispose()
		{
			IsActive = false;

			foreach (var item in this.states)
			{
				item.Value.Dispose();
			}

			this.states.Clear();
			this.states = null;

			this.CurrentState = null;

			this.Context = null;
		}

		private static bool IsSameState(FlexState<T> a, FlexState<T> b)
		{
			return object.ReferenceEquals(a, b);
		}

		private Dictionary<Enum, FlexState<T>> states;
	}
}
