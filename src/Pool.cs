using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out copies of model, reusing those that were sent back before making new ones.
/// </summary>
public class Pool<T> : MonoBehaviour where T : PoolInstance
{
    public T model;
    private List<T> instances;

    protected virtual void Awake()
    {
        instances = new List<T>();
    }

    public T CreatePoolInstance()
    {
        T instance = instances.Find(i => i.PoolInstanceIsDestroyed);
        if (instance == null)
        {
            instance = Instantiate(model);
            instance.OwnerPool = this;
            instances.Add(instance);
        }

        instance.PoolInstanceIsDestroyed = false;
        instance.gameObject.SetActive(true);
        return instance;
    }
}
