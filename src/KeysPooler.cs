using UnityEngine;

/// <summary>
/// Pool of the key objects. A key puts itself back through InsertObject when its flight ends.
/// </summary>
[DefaultExecutionOrder(-1998)]
public class KeysPooler : ObjectsPooler
{
    public static KeysPooler instance = null;

    /// <summary>
    /// The first pooler claims the static slot. Returning false makes ObjectsPooler.Awake destroy
    /// any later one.
    /// </summary>
    public override bool Init()
    {
        if (instance == null)
        {
            instance = this;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Needs Init to have run first, because instance stays null until then.
    /// </summary>
    public static void InsertObject(GameObject GO)
    {
        instance.dInsertObject(GO);
    }
}
