/*
 * Runs the main menu: a pulsing title, three screens (main, tutorial, credits) selected by
 * indexMenu and reapplied every frame, and an easy/normal choice stored in a static field. That
 * static value survives scene loads. CompanyController reads it in gameplay, and pressButtonPlay
 * uses it to pick the easy or normal gameplay scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuControll : MonoBehaviour {

    /// <summary>
    /// 1 means easy and 2 means normal; it is reset to easy whenever the menu scene starts.
    /// </summary>
    public static int dificultLevel = 1;
    public Sprite[] bgList;
    
    public Image mainMenuBg;

    public GameObject playButton;
    public GameObject creditButton;
    public GameObject tutoButton;
    public GameObject returnButton;

    public Image easyButton;
    public Image normalButton;
    
    public Image titleBg;

    public AudioClip buttonSelect;

   
    
    private float fadeCount = 0;
    public float speedFadeTitle = 0.5f;

    private int indexMenu;


	void Start () {

        // Also plays the button sound when the menu opens.
        ChangeDificult_Easy();
        indexMenu = 0;
        fadeCount = 0;
	}
	 
	
	void Update () {

        //Title fade effect
        if(titleBg != null)
        {
            // fadeCount changes by speedFadeTitle per second, and at 0.5 or 1 it is clamped and
            // the direction flips, so the title alpha swings between half and full. Starting from
            // 0, the first frame clamps it up to 0.5.
            fadeCount += (speedFadeTitle * Time.deltaTime);
            titleBg.color = new Color(255f, 255f, 255f, fadeCount );          

            if(fadeCount <= 0.5){
                fadeCount = 0.5f;
                speedFadeTitle *= -1;
            }else if(fadeCount > 1)
            {
                fadeCount = 1f;
                speedFadeTitle *= -1;  
            }
                
        }
        
        //Menu State Control
        switch (indexMenu)
        {
            // Screen 0 shows the main buttons and the difficulty choice, while screens 1 and 2
            // hide them and show only the return button over the tutorial or credits background.
            case 0:
                mainMenuBg.sprite = bgList[0];
                playButton.SetActive(true);
                tutoButton.SetActive(true);
                creditButton.SetActive(true);

                normalButton.gameObject.SetActive(true);
                easyButton.gameObject.SetActive(true);

                returnButton.SetActive(false);
                break;

            case 1:
                mainMenuBg.sprite = bgList[1];

                playButton.SetActive(false);
                tutoButton.SetActive(false);
                creditButton.SetActive(false);

                normalButton.gameObject.SetActive(false);
                easyButton.gameObject.SetActive(false);
                
                returnButton.SetActive(true);
                break;

            case 2:
                mainMenuBg.sprite = bgList[2];

                playButton.SetActive(false);
                tutoButton.SetActive(false);
                creditButton.SetActive(false);

                normalButton.gameObject.SetActive(false);
                easyButton.gameObject.SetActive(false);
                
                returnButton.SetActive(true);
                break;
        }
	}

    public void pressButtonPlay()
    {
        audio.PlayOneShot(buttonSelect);
        if (dificultLevel == 1)
            Application.LoadLevel("Gameplay - Easy");
        else
            Application.LoadLevel("Gameplay - Normal");
        
    }

    public void pressButtonCredtis()
    {
        audio.PlayOneShot(buttonSelect);
        // The credits screen takes effect on the next Update.
        indexMenu = 2;
    }

    public void pressButtonTuto()
    {
        audio.PlayOneShot(buttonSelect);
        indexMenu = 1;
    }

    public void pressButtonReturn()
    {
        audio.PlayOneShot(buttonSelect);
        indexMenu = 0;
    }

    public void ChangeDificult_Easy()
    {
        easyButton.color = new Color(1f, 1f, 1f, 1.0f);
        // The unselected button keeps its colour but drops to 30% opacity.
        normalButton.color = new Color(normalButton.color.r, normalButton.color.g, normalButton.color.b, 0.3f);
        dificultLevel = 1;
        audio.PlayOneShot(buttonSelect);
    }

    public void ChangeDificult_Normal()
    {
        normalButton.color = new Color(1f, 1f, 1f, 1.0f);
        easyButton.color = new Color(easyButton.color.r, easyButton.color.g, easyButton.color.b, 0.3f);
        dificultLevel = 2;
        audio.PlayOneShot(buttonSelect);
    }

    public void QuitGame()
    {
        audio.PlayOneShot(buttonSelect);
        Application.Quit();
    }
   
}
