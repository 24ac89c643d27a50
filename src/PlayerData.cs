/*
 * Holds one convict's name, crime, portrait and alive state. One overload picks the name and crime
 * at random from the scene's PlayerNamesAndCrimes lists, using the morph's sex to choose the
 * first-name list. The other overload takes every value from the caller.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerData
{
    public Image placeholder;
    public Image image;
    public string firstName;
    public string lastName;
    public string crime;
    public bool deseased;

    public SetMorph playerMorph;

    private PlayerNamesAndCrimes player;

    /// <summary>
    /// Generates the player.
    /// </summary>
    /// <param name="morph">Morph.</param>
    public void GeneratePlayer(SetMorph morph)
    {
        // This is looked up on each call, so that component's Start must already have filled its
        // lists.
        player = Object.FindObjectOfType<PlayerNamesAndCrimes>();

        playerMorph = morph;
        image = placeholder;

        // Only 1 selects the female list; any other value uses the male names.
        if (playerMorph.sex == 1)
            firstName = player.listFemaleFirstNames[Random.Range(0, player.listFemaleFirstNames.Count)];
        else
            firstName = player.listMaleFirstNames[Random.Range(0, player.listMaleFirstNames.Count)];

        lastName = player.listLastNames[Random.Range(0, player.listLastNames.Count)];
        crime = player.listCrimes[Random.Range(0, player.listCrimes.Count)];
        deseased = false;

    }
    /// <summary>
    /// Unlike the first overload, this leaves playerMorph untouched and reads no lists.
    /// </summary>
    public void GeneratePlayer(Image inImage, string inFirstName, string inLastName, string inCrime)
    {
        image = inImage;
        firstName = inFirstName;
        lastName = inLastName;
        crime = inCrime;
        deseased = false;
    }

}
