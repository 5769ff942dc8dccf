/*
 * Base state-machine context that carries an optional name, null by default.
 */
namespace FSM
{
	public class FSMContext
	{
		public FSMContext(string name = null)
		{
			this.Name = name;
		}

		public string Name { get; protected set; }
	}
}
