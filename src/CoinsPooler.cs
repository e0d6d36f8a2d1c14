/*
 * Makes one ObjectsPooler the global coin pool. Init claims the static instance if it is unset and
 * hides the pooled template, and returns false for any later pooler. The static get and insert
 * methods forward to that instance, so Init must have run before they are used. New instances are
 * parented under the coins root node.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[DefaultExecutionOrder(-1998)]
public class CoinsPooler : ObjectsPooler
{
    public static CoinsPooler instance = null;

    public override bool Init ()
    {
        if (instance == null)
        {
            instance = this;

            if (PoolingObject.activeSelf)
                PoolingObject.SetActive(false);

            return true;
        }
        else
        {
            return false;
        }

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

    public override Transform GetParentTransformForNewInstance ()
    {
        return CompleteProject.InstantiatedCoinsRootNode.Root();
    }
}
