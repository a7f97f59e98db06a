/*
 * Destroys the game object this component is attached to when DestroySelf is called.
 */
using UnityEngine;

public class destroySelf : MonoBehaviour {

    void DestroySelf()
    {

        Destroy(this.gameObject); 
    }


}
