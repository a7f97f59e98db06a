// The host: plays Unity's part for the game's scripts. It builds the scenes they load with the values
// an editor would set, runs the frames, and turns typed commands into clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start and Command are public so the tests drive the same scene building and command handling
/// that Main uses with the console.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line));
        }
    }

    /// <summary>
    /// Registers each scene builder under the name the scripts load, asks for the menu and runs a
    /// zero-length frame. The load happens at the end of that frame, so the menu has had Awake and
    /// Start before the first command. Calling it again mid-game replaces whatever scene is loaded.
    /// </summary>
    public static void Start()
    {
        Application.RegisterScene("mainMenu", MainMenu);
        Application.RegisterScene("Gameplay - Easy", Gameplay);
        Application.RegisterScene("Gameplay - Normal", Gameplay);
        Application.RegisterScene("GameOver - Lose", () => GameOver("You lost"));
        Application.RegisterScene("GameOver - Win", () => GameOver("You won"));
        Application.LoadLevel("mainMenu");
        Application.Frame(0);
    }

    // Runs one typed command and returns what it prints.
    public static string Command(string line)
    {
        // Two padding spaces ensure at least three words, so words[1] and words[2] exist for any
        // line: "look" splits into ["look", "", ""]. Doubled spaces give empty words, so "click
        // Play" names nothing.
        string[] words = (line.Trim() + "  ").Split(' ');
        float number;
        // wait reads its number from the second word and scroll from the third; text that does not
        // parse leaves number at 0.
        float.TryParse(words[0] == "wait" ? words[1] : words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        // click needs an enabled Button and other commands a Scrollbar, and either must be active
        // in the hierarchy. So templates under Prefabs and buttons in a hidden pop-up are never
        // found; the first match by name wins.
        GameObject target = GameObject.all.FirstOrDefault(g => g.name == words[1] && g.activeInHierarchy
            && (words[0] == "click" ? g.GetComponent<Button>() && g.GetComponent<Button>().enabled : g.GetComponent<Scrollbar>()));
        switch (words[0])
        {
            case "wait":
                // Runs 0.02-second frames, rounded to the nearest count: "wait 1.3" runs 65 and
                // "wait 0.01" none. It stops early on quit and adds no zero-length frame
                // afterwards.
                for (int i = (int)Math.Round(number / 0.02); i > 0 && !Application.quitRequested; i--)
                {
                    Application.Frame(0.02f);
                }
                return "";
            case "look":
                StringBuilder text = new StringBuilder();
                foreach (GameObject root in GameObject.all.Where(g => g.transform.parent == null).ToList())
                {
                    Look(root.transform, "", text);
                }
                return text.ToString();
            // With no target, click and scroll fall through to default like unknown commands, so
            // clicking a disabled router prints the help line.
            case "click" when target:
                target.GetComponent<Button>().onClick();
                break;
            case "scroll" when target:
                target.GetComponent<Scrollbar>().value = number;
                break;
            default:
                return "nothing to click or scroll named '" + words[1] + "'; commands: click NAME, scroll NAME VALUE, wait SECONDS, look\n";
        }
        // This zero-length frame gives Awake and Start to whatever the handler created and carries
        // out any scene load it asked for before the next command.
        Application.Frame(0);
        return "";
    }

    /// <summary>
    /// Prints one line per active object, depth first, with children two spaces further in; an
    /// inactive object hides its whole subtree. A level-2 router as built prints "Router21 #Level02
    /// (-150, -100) [whiteServer 1] disabled", with alpha kept to at most two decimals.
    /// </summary>
    static void Look(Transform transform, string indent, StringBuilder text)
    {
        GameObject g = transform.gameObject;
        Text label = g.GetComponent<Text>();
        Image image = g.GetComponent<Image>();
        Button button = g.GetComponent<Button>();
        if (g.active)
        {
            text.AppendLine(indent + g.name + (g.tag == "Untagged" ? "" : " #" + g.tag) + " " + transform.position
                + (label ? " \"" + label.text + "\"" : "")
                + (image ? " [" + (image.sprite ? image.sprite.name : "blank") + " " + image.color.a.ToString("0.##", CultureInfo.InvariantCulture) + "]" : "")
                + (button && !button.enabled ? " disabled" : ""));
            foreach (Transform child in transform)
            {
                Look(child, indent + "  ", text);
            }
        }
    }

    /// <summary>
    /// Parents the object before setting localPosition, so x and y are offsets from the parent.
    /// SetParent keeps the world position, so the other order would read x and y as a world
    /// position. Money at (-300, 280) under a canvas at the origin ends at world (-300, 280).
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, string tag = "Untagged")
    {
        GameObject g = new GameObject(name);
        g.tag = tag;
        g.transform.SetParent(parent ? parent.transform : null);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    static Text Label(string name, GameObject parent, float x, float y, string text = "")
    {
        Text label = Make(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, float x, float y, Sprite sprite, string tag = "Untagged")
    {
        Image image = Make(name, parent, x, y, tag).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// A button is a picture whose sprite bears the button's own name, which look prints, as in
    /// "[Play 1]". click may be null when the caller wires a handler that lives on the button's own
    /// object.
    /// </summary>
    static Button Clickable(string name, GameObject parent, float x, float y, Action click)
    {
        Button button = Picture(name, parent, x, y, new Sprite(name)).gameObject.AddComponent<Button>();
        button.onClick = click;
        return button;
    }

    static void MainMenu()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<AudioSource>();
        MainMenuControll menu = canvas.AddComponent<MainMenuControll>();
        menu.bgList = new[] { new Sprite("menu"), new Sprite("tutorial"), new Sprite("credits") };
        menu.buttonSelect = new AudioClip("buttonSelect");
        menu.mainMenuBg = Picture("Background", canvas, 0, 0, menu.bgList[0]);
        menu.titleBg = Picture("Title", canvas, 0, 200, new Sprite("title"));
        menu.playButton = Clickable("Play", canvas, 0, 50, menu.pressButtonPlay).gameObject;
        menu.tutoButton = Clickable("Tutorial", canvas, 0, -50, menu.pressButtonTuto).gameObject;
        menu.creditButton = Clickable("Credits", canvas, 0, -150, menu.pressButtonCredtis).gameObject;
        menu.easyButton = Clickable("Easy", canvas, -100, -250, menu.ChangeDificult_Easy).GetComponent<Image>();
        menu.normalButton = Clickable("Normal", canvas, 100, -250, menu.ChangeDificult_Normal).GetComponent<Image>();
        menu.returnButton = Clickable("Return", canvas, 0, -250, menu.pressButtonReturn).gameObject;
        // Return starts hidden, so look omits it and click cannot reach it until a handler shows
        // it.
        menu.returnButton.SetActive(false);
        Clickable("Quit", canvas, 300, -250, menu.QuitGame);
    }

    static void Gameplay()
    {
        GameObject canvas = new GameObject("Canvas");
        GameObject prefabs = new GameObject("Prefabs");
        // Templates live under this inactive root, so they are never listed, clicked, found by tag
        // or given Awake, Start or Update. Instantiate gives a copy no parent, so the copy is
        // active.
        prefabs.SetActive(false);

        CompanyController company = Make("Company", canvas, 0, 0, "Company").AddComponent<CompanyController>();
        company.gameObject.AddComponent<AudioSource>();
        company.companySounds = new[] { "alarm", "start", "lose", "win", "shieldHit" }.Select(n => new AudioClip(n)).ToArray();
        company.redServer = new Sprite("redServer");
        company.greenServer = new Sprite("greenServer");
        company.blueServer = new Sprite("blueServer");
        company.whiteServer = new Sprite("whiteServer");
        company.shield = Picture("Shield", prefabs, 0, 0, new Sprite("shield"), "Shield").gameObject;
        company.moneyAnim = Label("MoneyAnim", prefabs, 0, 0, "-$").gameObject;
        company.moneyAnim.AddComponent<destroySelf>();
        company.moneyAnim.AddComponent<MoneyAnimation>();
        company.maxShieldCount = 3;
        company.maxLevel = 5;
        company.bankAccount = 1000;
        company.money = Label("Money", canvas, -300, 280);
        company.shieldCountDisplay = Label("ShieldCount", canvas, 300, 280);
        company.routers = Make("Routers", canvas, 0, -250);
        company.routers.AddComponent<Routers>();
        // Builds a 5 by 3 grid: Router{level}{i} sits at x = 150i - 300 and y = 150·level - 150
        // within Routers, tagged Level01 to Level05. Only level 1 starts green and clickable.
        for (int level = 1; level <= 5; level++)
        {
            for (int i = 1; i <= 3; i++)
            {
                Image router = Picture("Router" + level + i, company.routers, i * 150 - 300, level * 150 - 150,
                    level == 1 ? company.greenServer : company.whiteServer, "Level0" + level);
                RectTransform place = (RectTransform)router.transform;
                Button button = router.gameObject.AddComponent<Button>();
                button.enabled = level == 1;
                // place is declared inside the loop, so each lambda keeps its own router.
                button.onClick = () => company.PlaceDefense(place);
                Label("serverName", router.gameObject, 0, -40);
            }
        }

        HackersController hackers = Make("Hackers", canvas).AddComponent<HackersController>();
        company.hackers = hackers;
        hackers.nextAttackDelay = 15;
        hackers.attackDamage = 250;
        hackers.timer = Label("Timer", canvas, 0, 280).gameObject;
        hackers.timerTick = hackers.timer.AddComponent<AudioSource>();
        // Starts silent; leaving the default volume of 1 already prints a sound line while the
        // scene is built.
        hackers.timerTick.volume = 0;
        hackers.hackerAvatar = new List<Sprite> { new Sprite("avatar1"), new Sprite("avatar2"), new Sprite("avatar3") };
        hackers.hackersPrefabs = new List<GameObject>();
        GameObject portraits = Make("Portraits", canvas, 350, 0, "Portraits");
        for (int i = 1; i <= 5; i++)
        {
            GameObject hacker = Picture("Hacker" + i, prefabs, 0, 0, new Sprite("hacker" + i)).gameObject;
            hacker.AddComponent<HackerReveled>();
            hackers.hackersPrefabs.Add(hacker);
            Make("Hacker" + i, portraits, 0, 300 - i * 100);
        }
        hackers.handcuffs = Picture("Handcuffs", prefabs, 0, 0, new Sprite("handcuffs")).gameObject;
        hackers.canvas = (RectTransform)canvas.transform;
        hackers.routerAttackSequence = new List<GameObject>();

        hackers.chat = Make("Chat", canvas, -350, 0).AddComponent<Chat>();
        hackers.chat.allMessages = Make("Messages", hackers.chat.gameObject);
        hackers.chat.chatList = new List<GameObject>();
        hackers.chat.messageLayout = Picture("Dialogue", prefabs, 0, 0, null).gameObject;
        Label("userMessage", hackers.chat.messageLayout, 20, 0);
        hackers.chat.chatScroll = Make("ChatScroll", hackers.chat.gameObject, 100, 0).AddComponent<Scrollbar>();
        hackers.chat.chatScroll.onValueChanged = hackers.chat.ScrollChat;

        Button exitButton = Clickable("Exit", canvas, 350, 280, null);
        Exit exit = exitButton.gameObject.AddComponent<Exit>();
        // onClick can only be set once the Exit component it belongs to exists on the button.
        exitButton.onClick = exit.ShowPopUp;
        exit.popUp = Make("PopUp", canvas);
        Clickable("Resume", exit.popUp, 0, 50, exit.HidePopUp);
        Clickable("Menu", exit.popUp, 0, -50, exit.GoToMenu);
        // The pop-up is hidden only after its buttons are built, so Resume and Menu stay
        // unclickable until it is shown.
        exit.popUp.SetActive(false);
    }

    static void GameOver(string message)
    {
        GameObject canvas = new GameObject("Canvas");
        Label("Message", canvas, 0, 100, message);
        Button back = Clickable("Return", canvas, 0, -100, null);
        back.onClick = back.gameObject.AddComponent<Return>().ReturnToMainMenu;
    }
}

// The money animation's clip: its event, one second in, reaches destroySelf as Unity's Animator does.
public class MoneyAnimation : MonoBehaviour
{
    float played;

    /// <summary>
    /// Adds scaled deltaTime, so a zero timeScale stops the count. After a second, about fifty of
    /// wait's frames, it sends DestroySelf on every frame for as long as the object is updated.
    /// </summary>
    void Update()
    {
        played += Time.deltaTime;
        if (played >= 1)
        {
            gameObject.SendMessage("DestroySelf");
        }
    }
}
