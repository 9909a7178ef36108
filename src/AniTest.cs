/*
 * Holds no state; Start, Update, StartWhite, EndWhite and End all have empty bodies, so calling
 * them has no effect.
 */
using UnityEngine;

public class AniTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void StartWhite()
    {
        
    }
    public void EndWhite()
    {
        
    }

    public void End()
    {
        
    }
}
