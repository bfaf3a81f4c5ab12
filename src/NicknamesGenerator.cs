/*
 * Hands out bot nicknames from a fixed list, avoiding repeats until every name has been used.
 * GetRandomNonUsed draws at random and, if the name was already used, calls GetRandom. GetRandom
 * checks whether any unused name remains: if so it draws again, and if not it clears the used list
 * and draws again. The two methods call each other until a name not yet used is drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class NicknamesGenerator : MonoBehaviour
{
    private string[] Nicknames = new string[]
    {
        "Speedy",
        "BigF.Guy",
        "Carloson",
        "ThisIsSpartA",
        "bally",
        "Trololo",
        "BratTyxec",
        "SvetaFairey",
        "Kirill",
        "Denis",
        "Gwadalupa",
        "BCE COCYT",
        "Pikabu",
        "4ch",
        "ReddIT",
        "Sber",
        "Girla",
        "ShawnDead",
        "shrek2",
        "Тобi",
        "Boxerr",
        "Tramp!",
        "putin",
        "gangnam",
        "ParPar",
        "Princesswhofoun",
        "HisStory",
        "ttrtrte123",
        "USA!",
        "_xkthename",
        "ChinaNumberOne",
        "despacito",
        "Nagibator",
        "troY",
        "Fata1ity",
        "Joker-",
        "Player",
        "Player",
        "inst:anti"
    };

    /// <summary>
    /// The names already handed out. Names are compared as strings, so a name that appears twice in
    /// the list is marked used by either copy.
    /// </summary>
    private List<string> used = new List<string>();

    void Start()
    {

    }

    void Update()
    {

    }

    public string GetRandomNonUsed()
    {
        var index = Random.Range(0, Nicknames.Length);
        var name = Nicknames[index];

        if (used.Contains(name))
        {
            return GetRandom();
        }

        used.Add(name);
        return name;
    }

    public string GetRandom()
    {
        // One unused name is enough to retry a random draw. A full scan finding none means the
        // list is exhausted.
        foreach (var name in Nicknames)
        {
            if (!used.Contains(name))
            {
                return GetRandomNonUsed();
            }
        }

        used.Clear();

        return GetRandomNonUsed();
    }
}
