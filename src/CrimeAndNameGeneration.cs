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
  PlayerNamesAndCrimes player;
  void Start()
  {
    teamData = FindObjectOfType<TeamData>();

    player = FindObjectOfType<PlayerNamesAndCrimes>();

    UpdateNames();
  }

  public enum Teams
  {
    Red,
    Blue
  }

  public void UpdateNames()
  {
    teamData = FindObjectOfType<TeamData>();

    player = FindObjectOfType<PlayerNamesAndCrimes>();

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
      listBlueTeamNames.Add(player.listMaleFirstNames[Random.Range(0, player.listMaleFirstNames.Count)] + " " + player.listLastNames[Random.Range(0, player.listLastNames.Count)]);
      listBlueTeamCrimes.Add(player.listCrimes[Random.Range(0, player.listCrimes.Count)]);

      txtBluePlayerName.text = listBlueTeamNames.Last();
      txtBluePlayerCrime.text = listBlueTeamCrimes.Last();
    }
    else if (targetTeam == Teams.Red)
    {
      listRedTeamNames.Add(player.listMaleFirstNames[Random.Range(0, player.listMaleFirstNames.Count)] + " " + player.listLastNames[Random.Range(0, player.listLastNames.Count)]);
      listRedTeamCrimes.Add(player.listCrimes[Random.Range(0, player.listCrimes.Count)]);

      txtRedPlayerName.text = listRedTeamNames.Last();
      txtRedPlayerCrime.text = listRedTeamCrimes.Last();
    }
  }

  public void GenerateFemalePlayerInfo(Teams targetTeam)
  {
    if (targetTeam == Teams.Blue)
    {
      listBlueTeamNames.Add(player.listFemaleFirstNames[Random.Range(0, player.listFemaleFirstNames.Count)] + " " + player.listLastNames[Random.Range(0, player.listLastNames.Count)]);
      listBlueTeamCrimes.Add(player.listCrimes[Random.Range(0, player.listCrimes.Count)]);

      txtBluePlayerName.text = listBlueTeamNames.Last();
      txtBluePlayerCrime.text = listBlueTeamCrimes.Last();
    }
    else if (targetTeam == Teams.Red)
    {
      listRedTeamNames.Add(player.listFemaleFirstNames[Random.Range(0, player.listFemaleFirstNames.Count)] + " " + player.listLastNames[Random.Range(0, player.listLastNames.Count)]);
      listRedTeamCrimes.Add(player.listCrimes[Random.Range(0, player.listCrimes.Count)]);

      txtRedPlayerName.text = listRedTeamNames.Last();
      txtRedPlayerCrime.text = listRedTeamCrimes.Last();
    }
  }
}
