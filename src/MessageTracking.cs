/// <summary>
/// Names a tracking source, optionally chained to a parent; both default to null.
/// </summary>
public class MessageTracking : DataSource
{
	public MessageTracking Parent;
	public string Name;

	public MessageTracking(string name = null, MessageTracking parent = null)
	{
		Name = name;
		Parent = parent;
	}
}
