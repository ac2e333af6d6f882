/// <summary>
/// Marks a gameplay element.
/// </summary>
public interface IElement
{
}
