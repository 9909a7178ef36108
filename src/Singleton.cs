using UnityEngine;


public abstract class Singleton<T> where T : new ()
{
    private static readonly object obj = new object();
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
                lock (obj)
                {
                    if (instance == null)
                        instance = new T();
                }

            }
            return instance;

        }
    }
}
