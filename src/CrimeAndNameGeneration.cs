/*
 * Shows a name and a crime for the red and blue player slots. UpdateNames reads the last entry of
 * each team in the scene's TeamData. The two Generate methods draw a random first name, last name
 * and crime from PlayerNamesAndCrimes, append them to the team's lists and show the newest entry.
 * Start finds both objects and shows the current names, so the Generate methods rely on
 * namesAndCrimes having been found there or by an UpdateNames call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CrimeAndNameGeneration : MonoBehaviour
{
  public Text txtRedPlayerName;
  public Text txtRedPlayerCrime;

  public List<string> listRedTeamNames = new List<string>();
  public List<string> listRedTeamCrimes = new List<string>();

  public Text txtBluePlayerName;
  public Text txtBluePlayerCrime;

  public List<string> listBlueTeamNames = new List<string>();
  public List<string> listBlueTeamCrimes = new List<string>();

  TeamData teamData;
  PlayerNamesAndCrimes namesAndCrimes;
  void Start()
  {
    teamData = FindObjectOfType<TeamData>();

    namesAndCrimes = FindObjectOfType<PlayerNamesAndCrimes>();

    UpdateNames();
  }

  /// <summary>
  /// Selects which team's lists and text fields the Generate methods fill.
  /// </summary>
  public enum Teams
  {
    Red,
    Blue
  }

  public void UpdateNames()
  {
    // Both objects are looked up again on every call, so this method does not depend on Start
    // having run.
    teamData = FindObjectOfType<TeamData>();

    namesAndCrimes = FindObjectOfType<PlayerNamesAndCrimes>();

    // An empty team leaves its text fields unchanged. Otherwise the last member is shown with
    // "Crime: " in front, a prefix the Generate methods do not add.
    if (teamData.BlueTeam.Count() != 0)
    {
      txtBluePlayerName.text = teamData.BlueTeam.Last().firstName + " " + teamData.BlueTeam.Last().lastName;
      txtBluePlayerCrime.text = "Crime: " + teamData.BlueTeam.Last().crime;
    }

    if (teamData.RedTeam.Count() != 0)
    {
      txtRedPlayerName.text = teamData.RedTeam.Last().firstName + " " + teamData.RedTeam.Last().lastName;
      txtRedPlayerCrime.text = "Crime: " + teamData.RedTeam.Last().crime;
    }
  }

  public void GenerateMalePlayerInfo(Teams targetTeam)
  {
    if (targetTeam == Teams.Blue)
    {
      // The int overload of Random.Range excludes its upper bound, so each index falls between 0
      // and Count - 1. The first and last names are picked independently.
      listBlueTeamNames.Add(namesAndCrimes.listMaleFirstNames[Random.Range(0, namesAndCrimes.listMaleFirstNames.Count)] + " " + namesAndCrimes.listLastNames[Random.Range(0, namesAndCrimes.listLastNames.Count)]);
      listBlueTeamCrimes.Add(namesAndCrimes.listCrimes[Random.Range(0, namesAndCrimes.listCrimes.Count)]);

      txtBluePlayerName.text = listBlueTeamNames.Last();
      txtBluePlayerCrime.text = listBlueTeamCrimes.Last();
    }
    else if (targetTeam == Teams.Red)
    {
      listRedTeamNames.Add(namesAndCrimes.listMaleFirstNames[Random.Range(0, namesAndCrimes.listMaleFirstNames.Count)] + " " + namesAndCrimes.listLastNames[Random.Range(0, namesAndCrimes.listLastNames.Count)]);
      listRedTeamCrimes.Add(namesAndCrimes.listCrimes[Random.Range(0, namesAndCrimes.listCrimes.Count)]);

      txtRedPlayerName.text = listRedTeamNames.Last();
      txtRedPlayerCrime.text = listRedTeamCrimes.Last();
    }
  }

  /// <summary>
  /// Works like the male version, except the first name comes from listFemaleFirstNames.
  /// </summary>
  public void GenerateFemalePlayerInfo(Teams targetTeam)
  {
    if (targetTeam == Teams.Blue)
    {
      listBlueTeamNames.Add(namesAndCrimes.listFemaleFirstNames[Random.Range(0, namesAndCrimes.listFemaleFirstNames.Count)] + " " + namesAndCrimes.listLastNames[Random.Range(0, namesAndCrimes.listLastNames.Count)]);
      listBlueTeamCrimes.Add(namesAndCrimes.listCrimes[Random.Range(0, namesAndCrimes.listCrimes.Count)]);

      txtBluePlayerName.text = listBlueTeamNames.Last();
      txtBluePlayerCrime.text = listBlueTeamCrimes.Last();
    }
    else if (targetTeam == Teams.Red)
    {
      listRedTeamNames.Add(namesAndCrimes.listFemaleFirstNames[Random.Range(0, namesAndCrimes.listFemaleFirstNames.Count)] + " " + namesAndCrimes.listLastNames[Random.Range(0, namesAndCrimes.listLastNames.Count)]);
      listRedTeamCrimes.Add(namesAndCrimes.listCrimes[Random.Range(0, namesAndCrimes.listCrimes.Count)]);

      txtRedPlayerName.text = listRedTeamNames.Last();
      txtRedPlayerCrime.text = listRedTeamCrimes.Last();
    }
  }
}
