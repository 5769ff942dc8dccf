/*
 * Abstract base for FlexFSM states. Adding a state calls SetFSM and then Configure, which stores
 * its id. The machine then calls OnEnter, OnUpdate and OnExit as it switches states, and
 * ChangeState hands the switch to the owning machine.
 */
using System;

namespace FSM
{
	public abstract class FlexState<T> : IDisposable
		where T : FSMContext
	{
		protected FlexFSM<T> fsm;

		protected FlexState()
		{
		}

		public Enum StateId { get; protected set; }

		public void SetFSM(FlexFSM<T> value)
		{
			this.fsm = value;
		}

		public void ChangeState(Enum stateId)
		{
			this.fsm.ChangeState(stateId);
		}

		public virtual void Configure(Enum stateId)
		{
			this.StateId = stateId;
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnExit()
		{

		}

		public virtual void OnUpdate(float passedTime)
		{
		}

		public virtual void Dispose()
		{
			this.fsm = null;
		}
	}
}
