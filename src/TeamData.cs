/*
 * Keeps each team's players as an ordered history, where adding a generated player marks that
 * team's previous newest entry dead. It then asks a name display, if one exists, to refresh.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TeamData : MonoBehaviour
{
    public int redFinalScore;
    public int blueFinalScore;

    public enum Teams { Red, Blue }
    public List<PlayerData> BlueTeam = new List<PlayerData>();
    public List<PlayerData> RedTeam = new List<PlayerData>();
    
    void Start()
    {

    }

    /// <summary>
    /// Appends as given and marks no one dead; the else branch runs only for a value outside the
    /// enum.
    /// </summary>
    public void AddPlayer(Teams targetTeam, PlayerData player)
    {
        if (targetTeam == Teams.Red)
            RedTeam.Add(player);
        else if (targetTeam == Teams.Blue)
            BlueTeam.Add(player);
        else
            Debug.Log("ERROR: PLAYER NOT ASSIGNED TEAM");
    }

    public void AddPlayer(Teams targetTeam, SetMorph morph)
    {
        PlayerData player = new PlayerData();
        player.GeneratePlayer(morph);

        switch (targetTeam)
        {
            case Teams.Red:
                // With Red holding [A, B], adding C sets B.deseased and leaves [A, B, C], so only
                // the last entry can still be alive.
                if (RedTeam.Count() >0)
                {
                    RedTeam.Last().deseased = true;
                }
                RedTeam.Add(player);
                break;
            case Teams.Blue:
                if (BlueTeam.Count() > 0)
                {
                    BlueTeam.Last().deseased = true;
                }
                BlueTeam.Add(player);
                break;
                default:
                        Debug.Log("ERROR: PLEASE ENTER A TEAM WHEN CREATING A PLAYER");
                break;
        }

        // Without a CrimeAndNameGeneration in the scene, the refresh is skipped.
        CrimeAndNameGeneration nameUpdate = FindObjectOfType<CrimeAndNameGeneration>();
        if (nameUpdate != null)
        {
            nameUpdate.UpdateNames();
        }
    }
}
