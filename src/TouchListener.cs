/// <summary>
/// An object registered with TouchManager.AddListener. TouchManager calls its gesture methods by
/// name, higher priority first.
/// </summary>
public class TouchListener
{
	public object go;
	public int priority;
}
