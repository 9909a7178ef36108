/*
 * Creates one T lazily on first read of Instance, using a double-checked null test around a shared
 * lock.
 */
using UnityEngine;


public abstract class Singleton<T> where T : new ()
{
    private static readonly object locker = new object();
    private static T instance;
    protected Singleton()
    {

    }
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                lock (locker)
                {
                    if (instance == null)
                        instance = new T();
                }

            }
            return instance;

        }
    }
}
