/// <summary>
/// The resources of one element type, kept by ElementRotateStorage.
/// </summary>
[System.Serializable]
public class ElementResources
{
}
