/*
 * Pauses the game by setting the time scale to zero while the popup is shown, and restores it on
 * hide or before returning to the menu.
 */
using UnityEngine;

public class Exit : MonoBehaviour {
    public GameObject popUp;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowPopUp() 
    {
        popUp.SetActive(true);
        iTween.PunchScale(popUp, Vector3.one, 1.0f);    
        Time.timeScale = 0;
    }

    public void HidePopUp()
    {
        popUp.SetActive(false);
        Time.timeScale = 1;
        
    }

    public void GoToMenu()
    {
        // Time scale is global, so it is reset before the scene loads.
        Time.timeScale = 1;
        Application.LoadLevel("mainMenu");
    }
}
