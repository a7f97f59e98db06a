/*
 * Holds the defending player's state (money, shields, current router level and points earned by
 * blocked attacks) and resolves each attack. HackersController starts ServerAttacked on this
 * object, and while it runs, waitForResult blocks shield placement and pauses the attack
 * countdown. A shielded router at the current level advances the level through ChangeLevel, and an
 * unshielded one costs money through BankAccountInvaded. Either EndGame path loads the win or the
 * lose scene. Routers are grouped by tags such as "Level02", built from the level number written
 * with two digits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CompanyController : MonoBehaviour {

    public int bankAccount;
    public int shieldCount;
    public int maxShieldCount;
    public int maxLevel;
    public int routerLevel = 1;
    public int dificultLevel;
    public int hackingPoints;

    public bool waitForResult;          // Auxiliar condition to wait the attack sequence to end.
    /// <summary>
    /// Set once EndGame starts; the hacker countdown stops while it is true.
    /// </summary>
    public bool endGame;


    public GameObject shield;
    public GameObject moneyAnim;
    public GameObject routers;
    public Text shieldCountDisplay;
    public Text money;
    public AudioClip[] companySounds;

    public Sprite redServer;
    public Sprite greenServer;
    public Sprite blueServer;
    public Sprite whiteServer;

    public HackersController hackers;
	void Start () {

       // Copied from the menu's static field; RevealHacker compares hackingPoints against it.
       dificultLevel = MainMenuControll.dificultLevel;
       shieldCount = maxShieldCount; 
       money.text = string.Format("{0:C}", bankAccount);
       shieldCountDisplay.text = "X "+shieldCount;
       // companySounds must hold at least five clips, because indices 1 to 4 are played here, in
       // EndGame and in ServerAttacked.
       audio.PlayOneShot(companySounds[1], 1.0f);
      
	}

    public void BankAccountInvaded(int damage)
    {
        bankAccount -= damage;
        GameObject anim = (GameObject)Instantiate(moneyAnim, money.gameObject.transform.position, Quaternion.identity);
        anim.transform.parent = money.transform.parent;
        anim.transform.localScale = Vector3.one;
        // The animation starts 30 units above the money label and slides down onto it, and the
        // clone is removed after three seconds.
        iTween.MoveFrom(anim, anim.transform.position + new Vector3(0, 30, 0), 1);
        Destroy(anim, 3);


        // This only starts the game-over coroutine; the rest of this method still runs, and the
        // display shows the zero or negative balance.
        if (bankAccount <= 0)
        {
            StartCoroutine("EndGame", true);
        }
        
        money.text = string.Format("{0:C}", bankAccount);
         // Passing maxShieldCount refills the shields after each lost round.
         UpdateShieldCount(maxShieldCount);
    }
    /// <summary>
    /// Clicking a router toggles its shield: it adds one if the router has none and shields remain,
    /// and otherwise removes the existing shield and returns it to the pool. Nothing happens while
    /// an attack is being resolved.
    /// </summary>
    public void PlaceDefense(RectTransform router)
    {
        if (!waitForResult)
        {
            if (!router.FindChild("Shield"))
           {
                if (shieldCount > 0)
                {
                    UpdateShieldCount(-1);
                    GameObject newShield = (GameObject)Instantiate(shield, router.transform.position, Quaternion.identity);
                    iTween.PunchScale(newShield, Vector3.one, 1f);
                    newShield.name = "Shield";
                    newShield.GetComponent<RectTransform>().SetParent(router);
                    newShield.transform.localPosition += new Vector3(40, 40, 0);
                }
            }
            else
            {
                Destroy(router.FindChild("Shield").gameObject);
                UpdateShieldCount(1);
            }
        }
    }
    
    /// <summary>
    /// This function destroys the shields in all routers
    /// </summary>
    private void DestroyShields()

    {
        GameObject [] allShields = GameObject.FindGameObjectsWithTag("Shield");
        foreach (GameObject shield in allShields)
        {
            Destroy(shield);
        }
    }

    /// <summary>
    /// This function keeps track of the player's shields
    /// </summary>
    /// <param name="i">If i = maxShieldsCount it will reset the count to it's max value,
    ///  otherwise i will update the value to the form its given.</param>
    public void UpdateShieldCount(int i)
    {
        // With maxShieldCount 3, passing -1 takes one shield, 1 adds one, 3 refills to 3, and any
        // value above 3 changes nothing.
        if (i < maxShieldCount)
        {
            shieldCount += i;
        }
        else if (i == maxShieldCount)
        {
            shieldCount = 0;
            shieldCount += maxShieldCount;
        }
        shieldCountDisplay.text = "X " + shieldCount;
    }

    public void ChangeLevel()
    {
        hackers.RevealHacker();
        UpdateShieldCount(maxShieldCount);

        if (routerLevel < maxLevel)
        {
            routerLevel++;
            // For routerLevel 2 the tag is "Level02".
            GameObject[] goArray = GameObject.FindGameObjectsWithTag("Level" + routerLevel.ToString("00"));

            foreach (GameObject go in goArray)
            {
                go.GetComponent<Button>().enabled = true;
                go.GetComponent<Image>().sprite = greenServer;
            }
            // Lower levels stay visible, but their buttons are disabled, so only the new level
            // accepts shields.
            for (int i = routerLevel - 1; i > 0; i--)
            {
                goArray = GameObject.FindGameObjectsWithTag("Level" + i.ToString("00"));
                 foreach (GameObject go in goArray)
                 {
                     go.GetComponent<Button>().enabled = false;
                 }
            }
            // Shifts the router panel down a quarter of the screen height to bring the next level
            // into place.
            iTween.MoveBy(routers, Vector3.up * -Screen.height / 4, 1);
        }
        else
        {
            StartCoroutine("EndGame", false);
        }
    }

    IEnumerator EndGame (bool lost)
    {
       Debug.Log("Is ending");
       endGame = true;

       // Waits before playing the result sound and again before loading the scene, so the last
       // animations can finish.
       yield return new WaitForSeconds(3);
      
       if (lost == true){
           audio.PlayOneShot(companySounds[2]);
           yield return new WaitForSeconds(3);
           Application.LoadLevel("GameOver - Lose");
       }
      else
       {
           audio.PlayOneShot(companySounds[3]);
           yield return new WaitForSeconds(3);
           Application.LoadLevel("GameOver - Win");
       }
    }
    IEnumerator ServerAttacked(List<GameObject> attackedRouters)
    {
        waitForResult = true;
        // Shielded routers turn blue and each earns one hacking point, while unshielded ones turn
        // red, with 0.2 s between routers.
        for (int i = 0; i <= attackedRouters.Count - 1; i++)
        {
            if (!attackedRouters[i].transform.FindChild("Shield"))
            {
                attackedRouters[i].GetComponent<Image>().sprite = redServer;
            }
            else
            {
                attackedRouters[i].GetComponent<Image>().sprite = blueServer;
                audio.PlayOneShot(companySounds[4]);
                hackingPoints++;
            }
            yield return new WaitForSeconds(.2f);
        }
        yield return new WaitForSeconds(.2f);
        // The last entry is the router at the current level, because SearchRouters builds the list
        // from maxLevel down to routerLevel. Its shield alone decides the outcome of the round.
        if (!attackedRouters[attackedRouters.Count - 1].transform.FindChild("Shield"))
        {
            foreach (Transform tr in routers.transform)
            {
                if (tr.tag != "Level" + routerLevel.ToString("00"))
                {
                    tr.GetComponent<Image>().sprite = whiteServer;
                }else
                    tr.GetComponent<Image>().sprite = greenServer; 
            }
            BankAccountInvaded(hackers.attackDamage);
        }
        else
        {
            // Delayed one second so the colouring can be seen before the level changes.
            Invoke("ChangeLevel", 1.0f);   
        }
        DestroyShields();
        // Picks the next attack sequence and sends its chat warning one second later.
        hackers.Invoke("SearchRouters", 1.0f);
        // Cleared before the final wait, so the countdown resumes and shields can be placed while
        // the sprites reset.
        waitForResult = false;
        yield return new WaitForSeconds(1);
        // Routers outside the current level return to white; routers at the current level keep
        // their sprite.
        foreach (Transform tr in routers.transform)
        {
            if (tr.tag != "Level" + routerLevel.ToString("00"))
            {
                tr.GetComponent<Image>().sprite = whiteServer;
            }
        }
    }
}
