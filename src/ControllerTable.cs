/*
 * Finds the first descendant with the given name, depth-first in child order. The root itself is
 * never compared, and no match gives null.
 */
using UnityEngine;

public class ControllerTable
{
    public static GameObject GetObject(GameObject go, string name)
    {
        foreach (Transform child in go.transform)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
            GameObject found = GetObject(child.gameObject, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
