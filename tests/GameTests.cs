/*
 * Plays the game through Program.Start and Program.Command the way a console player would,
 * capturing the sound lines the scripts print along with each command's output. Host state is
 * static and shared by every test, so each test resets quitRequested and calls Start, which
 * discards the scene the previous test left. Most checks step frames until the company waits for
 * an attack's result, then wait fixed times and assert.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test plays one job through the host's scenes and typed commands, as a player does.
public class GameTests
{
    /// <summary>
    /// Valid only while a gameplay scene is loaded; elsewhere FindGameObjectWithTag returns null
    /// and GetComponent throws.
    /// </summary>
    static CompanyController Company => GameObject.FindGameObjectWithTag("Company").GetComponent<CompanyController>();
    static HackersController Hackers => Company.hackers;
    /// <summary>
    /// The route starts from Level05 and runs down, as the warning test checks, so its last entry
    /// is the lowest-level router still in it.
    /// </summary>
    static GameObject Target => Hackers.routerAttackSequence.Last();

    /// <summary>
    /// Each call points Console at a fresh writer and leaves it there, so the result holds command
    /// output and sound lines in the order they happened.
    /// </summary>
    static string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        foreach (string command in commands)
        {
            output.Write(Program.Command(command));
        }
        return output.ToString();
    }

    /// <summary>
    /// After the Play click, the extra frame lets timers or coroutine steps scheduled during the
    /// new scene's Start run, since none runs in the frame that scheduled it.
    /// </summary>
    static string Play(string difficulty)
    {
        Application.quitRequested = false;
        Program.Start();
        return Do("click " + difficulty, "click Play", "wait 0.02");
    }

    static void WaitForAttack()
    {
        while (!Company.waitForResult)
        {
            Do("wait 0.02");
        }
    }

    static string Sprite(GameObject g) => g.GetComponent<Image>().sprite.name;

    [Fact]
    public void MainMenuPulsesTitleAndSwitchesPagesAndDifficulty()
    {
        Application.quitRequested = false;
        Program.Start();
        // Samples the title's alpha from look every 0.1 seconds for 4 seconds, reading the number
        // inside "[title ...]". The checks require the alpha to stay between about 0.5 and 1 while
        // reaching both ends.
        float[] alphas = Enumerable.Range(0, 40).Select(i => float.Parse(Regex.Match(Do("wait 0.1", "look"), @"\[title ([\d.]+)\]").Groups[1].Value)).ToArray();
        Assert.All(alphas, a => Assert.InRange(a, 0.49f, 1.01f));
        Assert.True(alphas.Min() < 0.6f && alphas.Max() > 0.9f);
        Assert.Equal(1, MainMenuControll.dificultLevel);
        // The unselected difficulty is drawn at alpha 0.3: Normal while Easy is chosen, and Easy
        // after Normal is clicked.
        Assert.Contains("[Normal 0.3]", Do("look"));
        Assert.Contains("[Easy 0.3]", Do("click Normal", "look"));
        Assert.Equal(2, MainMenuControll.dificultLevel);
        string tutorial = Do("click Tutorial", "wait 0.02", "look");
        Assert.Contains("[tutorial 1]", tutorial);
        Assert.Contains("Return", tutorial);
        Assert.DoesNotContain("Play", tutorial);
        Assert.Contains("[Play 1]", Do("click Return", "wait 0.02", "look"));
        Assert.Contains("[credits 1]", Do("click Credits", "wait 0.02", "look"));
        Do("click Return", "wait 0.02", "click Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void PlayStartsTheChosenDifficultyWithNamedRoutersMoneyAndShields()
    {
        string output = Play("Normal");
        Assert.Equal(2, Company.dificultLevel);
        Assert.Contains("sound: start", output);
        Assert.Equal(string.Format("{0:C}", 1000), Company.money.text);
        Assert.Equal("X 3", Company.shieldCountDisplay.text);
        string[] names = Company.routers.transform.Cast<Transform>().Select(r => r.FindChild("serverName").GetComponent<Text>().text).ToArray();
        Assert.Equal(15, names.Distinct().Count());
    }

    [Fact]
    public void WarningNamesAnAnagramOfTheLastRouterOfTheRouteAndPushesOlderMessagesDown()
    {
        Play("Easy");
        Assert.Equal(new[] { "Level05", "Level04", "Level03", "Level02", "Level01" }, Hackers.routerAttackSequence.Select(r => r.tag));
        GameObject message = Hackers.chat.chatList[0];
        string text = message.transform.FindChild("userMessage").GetComponent<Text>().text;
        string anagram = Regex.Match(text, @"^(?:as agreed, our target is the den|everything is so expensive, yesterday i passed by |email me with the signature of )(.*?)(?: and comfirmed the demand\.| to set the date\.)?$").Groups[1].Value;
        // Sorting the characters of both strings checks that the word left after removing a
        // message template is an anagram of the target router's name label.
        Assert.Equal(Target.GetComponentInChildren<Text>().text.OrderBy(c => c), anagram.OrderBy(c => c));
        Assert.Contains(message.GetComponent<Image>().sprite, Hackers.hackerAvatar);
        WaitForAttack();
        Do("wait 4");
        Assert.Equal(2, Hackers.chat.chatList.Count);
        // A newer message pushes older ones down by 150: the first moves from 125 to -25 and the
        // second takes 125.
        Assert.Equal(125 - 150, message.transform.localPosition.y);
        Assert.Equal(125, Hackers.chat.chatList[1].transform.localPosition.y);
    }

    [Fact]
    public void CountdownTicksLouderUnderFiveSecondsAndWaitsWhileAnAttackResolves()
    {
        Play("Easy");
        Text timer = Hackers.timer.GetComponent<Text>();
        // Ten seconds after Play on Easy, the countdown reads 15 and the tick is silent. Eleven
        // seconds more puts the tick at 0.5. It falls silent when the attack starts, the text
        // holds for a second, and it reads 14 after 2.5 seconds more.
        Do("wait 10");
        Assert.Equal("15", timer.text);
        Assert.Equal(0, Hackers.timerTick.volume);
        Do("wait 11");
        Assert.Equal(0.5f, Hackers.timerTick.volume);
        WaitForAttack();
        Assert.Equal(0, Hackers.timerTick.volume);
        string during = timer.text;
        Do("wait 1");
        Assert.Equal(during, timer.text);
        Do("wait 1.5");
        Assert.Equal("14", timer.text);
    }

    [Fact]
    public void ShieldsGoOnEnabledRoutersWhileTheCountLastsAndNotDuringAnAttack()
    {
        Play("Easy");
        Transform router = Company.routers.transform.FindChild("Router11");
        Do("click Router11");
        Assert.True(router.FindChild("Shield"));
        Assert.Equal("X 2", Company.shieldCountDisplay.text);
        Do("click Router11");
        Assert.False(router.FindChild("Shield"));
        Assert.Equal("X 3", Company.shieldCountDisplay.text);
        // Router21 is on level 2, whose button is disabled, so Command finds no target and prints
        // the help line.
        Assert.StartsWith("nothing to click", Do("click Router21"));
        Company.shieldCount = 0;
        Do("click Router11");
        Assert.False(router.FindChild("Shield"));
        Company.shieldCount = 3;
        WaitForAttack();
        Do("click Router12");
        Assert.False(Company.routers.transform.FindChild("Router12").FindChild("Shield"));
    }

    [Fact]
    public void MissedAttacksCostMoneyUntilTheGameIsLost()
    {
        Play("Easy");
        // A shield on a level-1 router other than Target leaves the attacked router open, so the
        // attack misses.
        string spare = Company.routers.transform.Cast<Transform>().First(r => r.tag == "Level01" && r.gameObject != Target).name;
        Do("click " + spare);
        WaitForAttack();
        Assert.Equal("redServer", Sprite(Hackers.routerAttackSequence[0]));
        Do("wait 1.3");
        // A missed attack costs attackDamage: 1000 - 250 = 750.
        Assert.Equal(750, Company.bankAccount);
        Assert.Equal(string.Format("{0:C}", 750), Company.money.text);
        Assert.Equal("X 3", Company.shieldCountDisplay.text);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Shield"));
        Assert.True(Company.transform.parent.FindChild("MoneyAnim(Clone)"));
        Do("wait 1");
        Assert.False(Company.transform.parent.FindChild("MoneyAnim(Clone)"));
        Assert.Equal(2, Hackers.chat.chatList.Count);
        // Three more misses take the account from 750 to 0, four misses of 250 in all, after which
        // endGame is set.
        for (int miss = 2; miss <= 4; miss++)
        {
            WaitForAttack();
            Do("wait 1.3");
        }
        Assert.True(Company.endGame);
        string timer = Hackers.timer.GetComponent<Text>().text;
        Do("wait 5");
        Assert.Equal(timer, Hackers.timer.GetComponent<Text>().text);
        Assert.Contains("You lost", Do("wait 1", "look"));
        Assert.Contains("[Play 1]", Do("click Return", "wait 0.02", "look"));
    }

    [Fact]
    public void BlockedAttacksClimbTheLevelsRevealHackersAndWinTheGame()
    {
        Play("Normal");
        for (int level = 1; level <= 5; level++)
        {
            Assert.Equal(6 - level, Hackers.routerAttackSequence.Count);
            Assert.Equal(level == 5 ? "X 2" : "X 3", Company.shieldCountDisplay.text);
            Do("click " + Target.name);
            WaitForAttack();
            Do("wait 1.3");
            Assert.Equal("blueServer", Sprite(Target));
            Do("wait 1");
            Assert.Equal(level < 5 ? level + 1 : 5, Company.routerLevel);
            // The number of revealed hackers equals level / 2 in integer division: none after
            // level 1, one after levels 2 and 3, and two after levels 4 and 5.
            Assert.Equal(level / 2, Company.transform.parent.Cast<Transform>().Count(t => t.GetComponent<HackerReveled>()));
            Do("wait 1");
            // Below level 5 only, the current level's routers are enabled and green, and all
            // others are disabled and white.
            foreach (GameObject router in Company.routers.transform.Cast<Transform>().Select(r => r.gameObject).Where(r => level < 5))
            {
                bool current = router.tag == "Level0" + Company.routerLevel;
                Assert.Equal(current, router.GetComponent<Button>().enabled);
                Assert.Equal(current ? "greenServer" : "whiteServer", Sprite(router));
            }
        }
        // The routers' root sits at -250 - 4 · 150 = -850, which is 150 lower for each of the four
        // level climbs.
        Assert.Equal(-250 - 4 * 150, Company.routers.transform.position.y);
        Transform hacker = Company.transform.parent.FindChild("Hacker1");
        Assert.Equal(Company.transform.parent.FindChild("Portraits").FindChild("Hacker1").position, hacker.position);
        Assert.True(hacker.FindChild("Handcuffs(Clone)"));
        Assert.Contains("You won", Do("wait 5", "look"));
    }

    [Fact]
    public void AnAttackOnSeveralShieldedRoutersStillRevealsAHacker()
    {
        Play("Easy");
        Do("click " + Target.name);
        // Index 3 of the Easy route is the Level02 router, whose disabled button no command can
        // click, so PlaceDefense is called directly to shield a second router on the route.
        Company.PlaceDefense((RectTransform)Hackers.routerAttackSequence[3].transform);
        WaitForAttack();
        Do("wait 2.3");
        Assert.True(Company.transform.parent.FindChild("Hacker1"));
    }

    [Fact]
    public void PopUpPausesTheGameAndResumesOrLeavesForTheMenu()
    {
        Play("Easy");
        Text timer = Hackers.timer.GetComponent<Text>();
        // With the pop-up open, five seconds pass and the countdown stays at 25. After Resume it
        // runs again and reads 20 five seconds later.
        Do("click Exit", "wait 5");
        Assert.Contains("PopUp", Do("look"));
        Assert.Equal("25", timer.text);
        Do("click Resume", "wait 5");
        Assert.DoesNotContain("PopUp", Do("look"));
        Assert.Equal("20", timer.text);
        Assert.Contains("[Play 1]", Do("click Exit", "click Menu", "wait 1", "look"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ScrollingTheChatBringsTheOldestMessageToTheNewestSlot()
    {
        Play("Easy");
        while (Hackers.chat.chatList.Count < 3)
        {
            WaitForAttack();
            Do("wait 4");
        }
        Transform oldest = Hackers.chat.chatList[0].transform;
        Vector3 before = oldest.position;
        Do("scroll ChatScroll 1");
        // Scrolling to 1 leaves the oldest message 300 below the newest, and scrolling back to 0
        // returns it exactly to where it was.
        Assert.Equal(Hackers.chat.chatList[2].transform.position - Vector3.up * 300, oldest.position);
        Do("scroll ChatScroll 0");
        Assert.Equal(before, oldest.position);
    }
}
