/*
 * Keeps a stack of inactive copies of PoolingObject. Awake asks the subclass's Init whether this
 * pooler should live. If it should, Awake prefills preHashInstances copies; otherwise it destroys
 * its GameObject, which the base Init always causes. Subclasses choose the parent of new copies
 * and any setup that follows Instantiate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[DefaultExecutionOrder(-1998)]
public class ObjectsPooler : MonoBehaviour
{
    public GameObject PoolingObject;
    public int preHashInstances = 10;
    /// <summary>
    /// The stack is last in, first out, so the object returned most recently is handed out next.
    /// Nothing checks for duplicates, so each object should be pushed once per retrieval.
    /// </summary>
    public Stack<GameObject> InactiveObjectInstances;

    public virtual void DoAfterObjectGeneration(GameObject GO)
    {
        GO.SetActive(false);
    }

    public virtual Transform GetParentTransformForNewInstance()
    { 
        return null;
    }

    public virtual bool Init()
    {
        return false;
    }

    void Awake()
    {
        if (Init())
        {
            InactiveObjectInstances = new Stack<GameObject>();
            FillStackWithGameObjects();
        }
        else 
        {
            Destroy(gameObject);
        }
    }

    public void dInsertObject(GameObject GO)
    {
        InactiveObjectInstances.Push(GO);
    }

    public GameObject GenerateNewObjectAndRet()
    {
        GameObject tempGameObject;
        tempGameObject = Instantiate(PoolingObject, GetParentTransformForNewInstance());
        DoAfterObjectGeneration(tempGameObject);
        return tempGameObject;
    }

    public void FillStackWithGameObjects()
    {
        // A count of zero or below prefills nothing; copies are then created on demand at
        // retrieval.
        for (int i = 0; i < preHashInstances; i++)
        {
        InactiveObjectInstances.Push(Instantiate(PoolingObject, GetParentTransformForNewInstance()));
        DoAfterObjectGeneration(InactiveObjectInstances.Peek());
        }
    }

    public GameObject dGetNewInstanceOfGO()
    {
        // An empty stack creates a new instance instead of failing, so the pool can grow past its
        // initial size; it too goes through DoAfterObjectGeneration. Returned objects are inactive.
        if (InactiveObjectInstances.Count > 0)
        {
            return InactiveObjectInstances.Pop();
        }
        else
        {
            return GenerateNewObjectAndRet();
        }
    }
}
