/*
 * Single pool of floating text objects whose copies are parented under the UI root node. The
 * static accessors forward to the one instance, so they need it to exist.
 */
using UnityEngine;
using CompleteProject;

[DefaultExecutionOrder(-1998)]
public class FloatingTextPooler : ObjectsPooler
{
    public static FloatingTextPooler instance;

    public static float StandartYSpeed = 0.5f;
    public static float StandartLifeTime = 2.0f;
    public static float StandartHideoutTime = 1.0f;

    /// <summary>
    /// Only the first pooler claims instance; a false return makes ObjectsPooler.Awake destroy the
    /// duplicate.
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

    public static GameObject GetNewInstanceOfGO()
    {
        return instance.dGetNewInstanceOfGO();
    }
    public static void InsertObject(GameObject GO)
    {
        instance.dInsertObject(GO);
    }

    public override void DoAfterObjectGeneration(GameObject GO)
    {
        base.DoAfterObjectGeneration(GO);
    }

    public override Transform GetParentTransformForNewInstance()
    {
        return InstantiatedUIObjectsRootNode.Root();
    }
}
