using UnityEngine;

public abstract class IndestructibleSingletonBehaviour<T> : SingletonBehaviour<T> where T : SingletonBehaviour<T>
{
    protected override void Awake()
    {
        base.Awake();
        if (!isSelfDestructing)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
