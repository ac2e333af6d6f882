/// <summary>
/// Marks a falling element the player can draw a line through.
/// </summary>
public interface IFreeElement
{
}
