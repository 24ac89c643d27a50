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

    private PlayerNamesAndCrimes namesAndCrimes;

    /// <summary>
    /// Generates the player.
    /// </summary>
    /// <param name="morph">Morph.</param>
    public void GeneratePlayer(SetMorph morph)
    {
        // This is looked up on each call, so that component's Start must already have filled its
        // lists.
        namesAndCrimes = Object.FindObjectOfType<PlayerNamesAndCrimes>();

        playerMorph = morph;
        image = placeholder;

        // Only 1 selects the female list; any other value uses the male names.
        if (playerMorph.sex == 1)
            firstName = namesAndCrimes.listFemaleFirstNames[Random.Range(0, namesAndCrimes.listFemaleFirstNames.Count)];
        else
            firstName = namesAndCrimes.listMaleFirstNames[Random.Range(0, namesAndCrimes.listMaleFirstNames.Count)];

        lastName = namesAndCrimes.listLastNames[Random.Range(0, namesAndCrimes.listLastNames.Count)];
        crime = namesAndCrimes.listCrimes[Random.Range(0, namesAndCrimes.listCrimes.Count)];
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
