/*
 * Loads the main menu scene when its button handler runs.
 */
using UnityEngine;

public class Return : MonoBehaviour {

    public void ReturnToMainMenu()
    {
        Application.LoadLevel("mainMenu");
    }
}
