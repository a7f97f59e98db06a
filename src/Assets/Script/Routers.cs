/*
 * Gives every child router of this object a distinct random name from a fixed list when the object
 * wakes. Each name goes into the router's "serverName" text, which HackersController later reads
 * and shuffles for its chat warnings. Awake runs before any Start, so the names exist by then.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Routers : MonoBehaviour {

    string [] serverNames;
    /// <summary>
    /// Indices already handed out, so no two routers share a name.
    /// </summary>
    private List<int> usedNames; 
    void Awake () {

        NameList();
        usedNames = new List<int>();
        foreach (Transform router in this.transform)
        {
            router.FindChild("serverName").GetComponent<Text>().text = ChooseServerName();
        }

        
    }

   public string  ChooseServerName()
    {
        bool nameIsFree = false;
        int nameIndex = 10000; 
        // Keeps drawing until the index matches no entry in usedNames, so it ends only while an
        // unused name remains, which requires more names than routers.
        while (!nameIsFree)
        {
            nameIndex = UnityEngine.Random.Range(0, serverNames.Length - 1);

            // An index counts as free only if no stored entry equals it; any match sets the flag
            // false and stops the scan.
            if (usedNames.Count > 0)
            {
                foreach(int n in usedNames)
                { 
                    if (nameIndex != n){
                    nameIsFree = true;
                    }else
                    {
                        nameIsFree = false;
                        break;
                    }
                }
            }else
            {
                usedNames.Add(nameIndex);
                nameIsFree = true;
            }
        }
        usedNames.Add(nameIndex);
        return serverNames[nameIndex];
    }

    void NameList()
    {
        serverNames = new string[]
        {
            "Synology",
            "Buffalo",
            "QNap t1000",
            "Wizard",
            "Red alligator",
            "Amazign",
            "Mirror Face",
            "Scorpion",
            "Taurus 9",
            "Gemini 4",
            "Zodiac",
            "Kraken 2000",
            "Gorilla BaS",
            "P0ng 2000",
            "Mario Star",
            "Blue TnT",
            "Geomancer",
            "Shakana",
            "Golliath",
            "Black Gorgon",
            "Wyvern",
            "Lemon Sugar Drop",
            "Cockroach",
            "Old Goblin",
            "PepperGrass",
            "Tarantulla",
            "Guará Wolf",
            "HeadSkull",
            "GraySkull",
            "St.G00dle",
            "MeteorPassion",
            "Blue_Troll",
            "king Arthur",
            "Rumpelstiltskin",
            "GrayBase",
            "MotherShip",
            "Mammoth",
            "Katana",
            "JetBoy",
            "GBA-MissINgno",
            "PrettyFly",
            "Imaginations",
            "Forever United",
            "HandsomeDude",
            "Alkimya",
            "ArrowInTheKnee",
            "InsertLifeS2"
        };
    }
}
