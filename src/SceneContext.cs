/// <summary>
/// Scene request holding Name and the BuildName passed to SceneManager. BuildName falls back to
/// Name when null or empty, so ("main", "Home") loads Home and ("main") loads main.
/// </summary>
public class SceneContext
{
    public string Name { get; protected set; }
    public string BuildName{ get; protected set; }
    public MessageTracking MessageTracking { get; protected set; }

	public SceneContext(string name, string buildName = null, MessageTracking messageTracking = null)
	{
		this.Name = name;
        if (string.IsNullOrEmpty(buildName))
        {
            this.BuildName = Name;
        }
        else
        {
            this.BuildName = buildName;
        }
	    if (messageTracking != null)
	    {
	        MessageTracking = messageTracking;
	    }
	}
}
