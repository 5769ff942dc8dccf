/// <summary>
/// Declares no members, so its instances carry no data or behaviour of their own.
/// </summary>
public class DataSource
{
}
