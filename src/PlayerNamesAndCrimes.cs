/*
 * Loads three text resources at start and splits them line by line into the name and crime lists
 * that PlayerData draws from. First names are sorted by a sex marker, while last names and crimes
 * keep every line. It also records the surviving team, player name and crime, starting with no
 * team and empty strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerNamesAndCrimes : MonoBehaviour
{
    public TextAsset firstNames;
    public TextAsset lastNames;
    public TextAsset crimes;

    private string firstNameFile = "FirstNames";
    private string lastNameFile = "LastNames";
    private string crimesFile = "Crimes";

    public List<string> listMaleFirstNames = new List<string>();
    public List<string> listFemaleFirstNames = new List<string>();
    public List<string> listLastNames = new List<string>();
    public List<string> listCrimes = new List<string>();

    public Teams survivorTeam;
    public enum Teams { None, Red, Blue}
    public string survivorName;
    public string survivorCrime;

    void Start()
    {
        // Loading by resource name replaces whatever assets were set in the Inspector.
        firstNames = (TextAsset)Resources.Load(firstNameFile);
        lastNames = (TextAsset)Resources.Load(lastNameFile);
        crimes = (TextAsset)Resources.Load(crimesFile);

        survivorTeam = Teams.None;
        survivorName = string.Empty;
        survivorCrime = string.Empty;

        SortFirstNames();
        SortLastNames();
        SortCrimes();
    }


    void SortFirstNames()
    {
        string[] lineData = firstNames.text.Split('\n');

        foreach (string s in lineData)
        {
            // A line such as "Ann,F,..." adds "Ann" to the female list; lines with neither marker
            // are skipped.
            if (s.Contains(",F,"))
            {
                string[] splitString = s.Split(',');
                listFemaleFirstNames.Add(splitString[0]);
            }
            else if (s.Contains(",M,"))
            {
                string[] splitString = s.Split(',');
                listMaleFirstNames.Add(splitString[0]);
            }
        }
    }

    void SortLastNames()
    {
        string[] lineData = lastNames.text.Split('\n');

        foreach (string s in lineData)
        {
            // Every line is kept as split, so an empty line, such as one after a trailing newline,
            // also becomes an entry.
            listLastNames.Add(s);
        }
    }

    void SortCrimes()
    {
        string[] lineData = crimes.text.Split('\n');

        foreach (string s in lineData)
        {
            listCrimes.Add(s);
        }
    }

    public void SetSurvivor(Teams team, PlayerData player)
    {
        survivorTeam = team;
        // Stores the name as first and last joined by one space.
        survivorName = player.firstName + " " + player.lastName;
        survivorCrime = player.crime;
    }
}
