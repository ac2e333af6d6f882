/// <summary>
/// Marks a power-up button.
/// </summary>
public interface IPowerUpElement
{
}
