/*
 * Drives the hacker side: a countdown that launches attacks, the choice of which routers are hit,
 * and a chat warning that hints at the target. SearchRouters picks one random router per level
 * from the top level down to the current one. SendWarning then posts a shuffled version of the
 * current-level router's name. When the timer reaches zero, the attack runs as a coroutine on
 * CompanyController, which calls SearchRouters again and reaches RevealHacker through ChangeLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HackersController : MonoBehaviour {
    public float nextAttackDelay;
    private float attackCountDown;
    public int attackDamage;
    public GameObject timer;
    public GameObject handcuffs;
    
    private Text timerDisplay;

    public AudioSource timerTick;
   public List<Sprite> hackerAvatar;

    private List<GameObject> allRouters;
    public List<GameObject> hackerFaces;
    public List<GameObject> hackersPrefabs;
    private int hackerIndex;


    public RectTransform canvas;
    public CompanyController company;
    public Chat chat;
    public List<GameObject> routerAttackSequence;
    private List<string> listOfMessages;
    
	// Use this for initialization
	void Start () {

        // The first attack waits ten seconds longer than later ones.
        attackCountDown = nextAttackDelay + 10;
        company = GameObject.FindGameObjectWithTag("Company").GetComponent<CompanyController>();
        timerDisplay = timer.GetComponent<Text>();
        SearchRouters();
	}
	
	// Update is called once per frame
	void Update () {

        if (attackCountDown > 0)
        {
            // The timer freezes while an attack is being resolved or the game is ending.
            if (!company.waitForResult && !company.endGame)
            {
                attackCountDown -= Time.deltaTime;
                if (attackCountDown < 5)
                {
                    timerTick.volume = 0.5f;
                }
                // Shown with two digits, so 7.4 displays as "07".
                timerDisplay.text = attackCountDown.ToString("00");
            }
        }
        else
        {
            BeginHackerAttack();
            timerTick.volume = 0;
            // StartCoroutine runs the attack up to its first wait immediately, so waitForResult is
            // already set and the reset timer stays paused until the round ends.
            attackCountDown = nextAttackDelay;
        }
	}

    public void SearchRouters()
    {
        routerAttackSequence.Clear();
        // For maxLevel 5 and routerLevel 3, this adds one router each from levels 5, 4 and 3 in
        // that order, so the last entry is the current level. Each level tag needs at least one
        // router, or indexing the empty array throws.
        for (int i = company.maxLevel; i >= company.routerLevel; i--)
        {
            GameObject [] currentLevel = GameObject.FindGameObjectsWithTag("Level"+i.ToString("00"));
            int randomRouter = UnityEngine.Random.Range(0, currentLevel.Length);
            routerAttackSequence.Add(currentLevel[randomRouter]);
        }
        SendWarning();
    }

    private void SendWarning()
    {
        string routerName = routerAttackSequence[routerAttackSequence.Count - 1].GetComponentInChildren<Text>().text;

        char[] chars = routerName.ToCharArray();
        int randomAvatar = UnityEngine.Random.Range(0, hackerAvatar.Count - 1);

        // At level 5, each warning costs the player one shield.
        if (company.routerLevel == 5)
        {
            Debug.Log("Calling");
            company.UpdateShieldCount(-1);
        }
        // Fisher–Yates shuffle: each position swaps with a random one at or after it, which turns
        // the router name into an anagram.
        for (int i = 0; i < chars.Length; i++)
        {
             char temp = chars[i];
             int randomIndex = UnityEngine.Random.Range(i, chars.Length);
             chars[i] = chars[randomIndex];
             chars[randomIndex] = temp;
        }
        chat.NextMessage(hackerAvatar[randomAvatar], ChooseMessage(chars));
    }

    private void BeginHackerAttack()
    {
        company.StartCoroutine("ServerAttacked",routerAttackSequence);
    }

    public void RevealHacker()
    {
        // A hacker is revealed only after enough shielded routers have been hit since the last
        // reveal: one point on easy, two on normal.
        if(company.hackingPoints >= company.dificultLevel){ 
            company.hackingPoints = 0;
            Debug.Log(company.routerLevel);
            // hackerIndex only grows, so hackersPrefabs needs one entry for every possible reveal.
            GameObject hacker = (GameObject)Instantiate(hackersPrefabs[hackerIndex]);
            hackerIndex++;
            hacker.GetComponent<RectTransform>().SetParent(canvas);
            hacker.GetComponent<HackerReveled>().handcuff = handcuffs;
            hacker.transform.localPosition = Vector3.zero;
        }
    }

    private string ChooseMessage(char[] anagram)
    {
        int randomMessage = UnityEngine.Random.Range(0, 3);
        string s = new string(anagram);

        switch (randomMessage)
        {
            case 0:
                return "as agreed, our target is the den" + s; 
            case 1:
                return "everything is so expensive, yesterday i passed by " + s +" and comfirmed the demand.";
            case 2:
                return "email me with the signature of " + s + " to set the date.";
            case 3:
                return "What is a company? A miserable big pile of "+ s +" !";

            case 4:
                return "Its dangerous to go " + s + " .";
            case 5:
                return "Can't go to " + s + " need to clean my room.";
            case 6:
                return "Y0u sh4ll n0t " + s + " .";
            default:
                return "Error message!!!";
        }
    }
}
