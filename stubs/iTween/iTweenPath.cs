// Stand-in for iTweenPath (iTween Visual Path Editor): a named list of nodes on a GameObject; GetPath finds a live
// one by name (case-insensitive, as the editor stores names in lower case).
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    public static Vector3[] GetPath(string requestedName)
    {
        foreach (Object o in Object.FindSceneObjectsOfType(typeof(iTweenPath)))
        {
            iTweenPath p = (iTweenPath)o;
            if (p.pathName.ToLower() == requestedName.ToLower()) return p.nodes.ToArray();
        }
        Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
        return null;
    }
}
