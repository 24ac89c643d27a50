/*
 * Randomises or restores a character's look by setting blend shape weights on this mesh and
 * copying them onto a sibling ShoulderPads object. It also picks a base texture, a skin colour, a
 * detail texture and a team colour. Start reads the team from the parent's PlayerColour, then
 * either rebuilds the look from the last SetMorph saved in TeamData for that team, or rolls a new
 * look and registers it there. The sex, the two weights and the two list indices are the state
 * RecreateMorph needs to reproduce a look. Setting dissolving makes Update advance a shared
 * _customTime value on the body and shoulder pad materials.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(SkinnedMeshRenderer))]
public class SetMorph : MonoBehaviour
{
    [Header("Sex of character. 0 Male, 1 Female, 2 Androginous"), Range(0, 2)]
    public int sex = 0;
    
    /// <summary>
    /// Awake appends seven fixed colours, so any entries set in the inspector come first and the
    /// list is never empty when a colour is picked. RecreateMorph indexes this list with another
    /// instance's stored index, so every instance must hold the same list in the same order.
    /// </summary>
    public List<Color32> skinColours;

    public enum teamColour { 
     red = 0,
     blue = 1
    };
    /// <summary>
    /// Set only in Start and RandomizePlayer from the parent's PlayerColour; any string other than
    /// "Red" gives blue.
    /// </summary>
    teamColour team;
    private Color32 blue;
    private Color32 red;

    private WeightValues weight;

    private GameObject shoulderPads;

    public bool initialSetup = false;
    bool alreadyPlayed;
    private Material[] mats;
    private float dissolveTimer;
    public List<AudioClip> splatList;

    /// <summary>
    /// Materials of the ShoulderPads sibling, found in Awake. The dissolve loops index them by the
    /// body's material count, so this array must have at least as many entries as mats.
    /// </summary>
    public Material[] meatBagMats;
    public Material eyeMat;
    public Texture maleTex;
    public Texture femaleTex;

    public List<Texture> details;

    /// <summary>
    /// Set from outside this class; while it is true, Update advances the dissolve every frame, and
    /// once it is false the timer is reset to zero.
    /// </summary>
    public bool dissolving = false;

    public bool setTextures = false;
    private TeamData teamData;    
    /// <summary>
    /// Weights given to the two blend shapes chosen for sex, stored so RecreateMorph can copy them
    /// onto another character.
    /// </summary>
    private float weightValue1;
    private float weightValue2;
    int skinColourIndex;
    int detailIndex;


    /// <summary>
    /// Copies another instance's saved sex, weights, skin index and detail index onto this
    /// character, but the team colour comes from this instance's own team field. shoulderPads must
    /// already be found, as Start does before calling this.
    /// </summary>
    public void RecreateMorph(SetMorph setMorph)
    {
        SkinnedMeshRenderer morpher = GetComponent<SkinnedMeshRenderer>();

        // Sex picks the shape pair: 0 uses shapes 0 and 1 with the male texture, 1 uses shapes 2
        // and 3, and 2 mixes shape 0 with shape 3 and the female texture.
        switch (setMorph.sex)
        {
            case 0:
                RecreateShapeValue(setMorph.weightValue1, morpher, 0);
                RecreateShapeValue(setMorph.weightValue2, morpher, 1);
                GetComponent<Renderer>().materials[0].SetTexture("_MainTex", maleTex);
                break;
            case 1:
                RecreateShapeValue(setMorph.weightValue1, morpher, 2);
                RecreateShapeValue(setMorph.weightValue2, morpher, 3);
                GetComponent<Renderer>().materials[0].SetTexture("_MainTex", femaleTex);
                break;
            case 2:
                RecreateShapeValue(setMorph.weightValue1, morpher, 0);
                RecreateShapeValue(setMorph.weightValue2, morpher, 3);
                GetComponent<Renderer>().materials[0].SetTexture("_MainTex", femaleTex);
                break;
            default:
                break;
        }

        gameObject.GetComponent<SkinnedMeshRenderer>().materials[0].color = skinColours[setMorph.skinColourIndex];
        GetComponent<Renderer>().materials[0].SetTexture("_DetailAlbedoMap", details[setMorph.detailIndex]);

        // Body material 2 and shoulder pad material 0 carry the team colour, so the body renderer
        // needs at least three materials.
        if (team == teamColour.red)
        {
            gameObject.GetComponent<SkinnedMeshRenderer>().materials[2].color = red;
            shoulderPads.GetComponent<SkinnedMeshRenderer>().materials[0].color = red;
        }
        else if (team == teamColour.blue)
        {
            gameObject.GetComponent<SkinnedMeshRenderer>().materials[2].color = blue;
            shoulderPads.GetComponent<SkinnedMeshRenderer>().materials[0].color = blue;
        }
        else
        {
            Debug.LogWarning("Player spawned without team");
        }
    }

    /// <summary>
    /// Rolls a new sex and two random weights, replacing any sex value set in the inspector.
    /// </summary>
    public void SetFrame()
    {
        SkinnedMeshRenderer morpher = GetComponent<SkinnedMeshRenderer>();
        //default male morph to bring them to normal strength
        morpher.SetBlendShapeWeight(0, 100);
        // Integer Random.Range excludes its upper bound, so sex is 0, 1 or 2.
        sex = Random.Range(0, 3);
        //setting all blend shape to 0
        for (int i = 0; i < 4; i++)
        {
            morpher.SetBlendShapeWeight(i, 0);
        }
        // Uses the same mapping as RecreateMorph, so a stored look rebuilds the same way.
        switch (sex)
        {
            case 0:
                weightValue1 = SetShapeValue(morpher, 0);
                weightValue2 = SetShapeValue(morpher, 1);
                GetComponent<Renderer>().materials[0].SetTexture("_MainTex", maleTex);
                break;
            case 1:
                weightValue1 = SetShapeValue(morpher, 2);
                weightValue2 = SetShapeValue(morpher, 3);
                GetComponent<Renderer>().materials[0].SetTexture("_MainTex", femaleTex);
                break;
            case 2:
                weightValue1 = SetShapeValue(morpher, 0);
                weightValue2 = SetShapeValue(morpher, 3);
                GetComponent<Renderer>().materials[0].SetTexture("_MainTex", femaleTex);
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// Draws a float between 0 and 101, applies it to one body shape and to the same index on the
    /// shoulder pads, and returns it so it can be stored.
    /// </summary>
    public float SetShapeValue(SkinnedMeshRenderer morpher, int index)
    {
        float weightValue = Random.Range(0f, 101f);
        morpher.SetBlendShapeWeight(index, weightValue);
        //for each morph, call a corresponding morph on the shoulder pads
        shoulderPads.GetComponent<MorphShoulderPads>().SetMorph(index, weightValue);
        return weightValue;
        
    }

    public void RecreateShapeValue(float weightValue,  SkinnedMeshRenderer morpher, int index)
    {
        
        morpher.SetBlendShapeWeight(index, weightValue);
        //for each morph, call a corresponding morph on the shoulder pads
        shoulderPads.GetComponent<MorphShoulderPads>().SetMorph(index, weightValue);
    }

    /// <summary>
    /// Stores the chosen skin and detail indices so RecreateMorph can reuse them. If details is
    /// empty, the index is 0 and the lookup throws.
    /// </summary>
    public void setSkinAndTeamColour()
    {
        //random colours for skin, squashed and blue or red for team
        skinColourIndex = Random.Range(0, skinColours.Count);
        gameObject.GetComponent<SkinnedMeshRenderer>().materials[0].color = skinColours[skinColourIndex];

        detailIndex = Random.Range(0, details.Count);
        GetComponent<Renderer>().materials[0].SetTexture("_DetailAlbedoMap", details[detailIndex]);

        if (team == teamColour.red)
        {
            gameObject.GetComponent<SkinnedMeshRenderer>().materials[2].color = red;
            shoulderPads.GetComponent<SkinnedMeshRenderer>().materials[0].color = red;
        }
        else if (team == teamColour.blue)
        {
            gameObject.GetComponent<SkinnedMeshRenderer>().materials[2].color = blue;
            shoulderPads.GetComponent<SkinnedMeshRenderer>().materials[0].color = blue;
        }
        else
        {
            Debug.LogWarning("Player spawned without team");
        }
    }

    /// <summary>
    /// Runs before Start, so the colours, team tints and material references exist before any look
    /// is set. The parent must have children named ShoulderPads and EyeLeft, or Find returns null
    /// and this throws.
    /// </summary>
    void Awake()
    {
        skinColours.Add(new Color32(254, 225, 185, 255));
        skinColours.Add(new Color32(251, 197, 164, 255));
        skinColours.Add(new Color32(255, 189, 132, 255));
        skinColours.Add(new Color32(77, 36, 21, 255));
        skinColours.Add(new Color32(113, 60, 24, 255));
        skinColours.Add(new Color32(159, 124, 86, 255));
        skinColours.Add(new Color32(251, 197, 164, 255));

        blue = new Color32(48, 75, 141, 255);
        red = new Color32(255, 4, 4, 255);
        initialSetup = false;
        // Both dissolve loops read this array and assign it back to the renderer.
        mats = gameObject.GetComponent<Renderer>().materials;
        dissolving = false;
        setTextures = false;

        meatBagMats = transform.parent.transform.Find("ShoulderPads").GetComponent<Renderer>().materials;
        eyeMat = transform.parent.transform.Find("EyeLeft").GetComponent<Renderer>().material;
    }


    public void Start()
    {
        // May be null when no TeamData exists in the scene; the look is then random and is not
        // saved.
        teamData = FindObjectOfType<TeamData>();
        mats = gameObject.GetComponent<Renderer>().materials;

        if (transform.GetComponentInParent<PlayerColour>().playerColour == "Red")
        {
            team = teamColour.red;
        }
        else
        {
            team = teamColour.blue;
        }
        //get the shoulder pad object
        shoulderPads = gameObject.transform.parent.transform.Find("ShoulderPads").gameObject;

        if (teamData != null)
        {
            // && binds tighter than ||, so this asks whether this character's own team list
            // already holds a saved player. Example: a red character with RedTeam.Count 2 copies
            // RedTeam[1].
            if (teamData.RedTeam.Count > 0 && team == teamColour.red || teamData.BlueTeam.Count > 0 && team == teamColour.blue)
            {
                if (team == teamColour.red)
                {
                    RecreateMorph(teamData.RedTeam[teamData.RedTeam.Count - 1].playerMorph);
                }
                else
                {
                    RecreateMorph(teamData.BlueTeam[teamData.BlueTeam.Count - 1].playerMorph);
                }

                
            }
            else
            {
                // In the EndGame scene with no saved player, the character keeps its default look
                // and is not registered.
                if (SceneManager.GetActiveScene().name == "EndGame")
                {

                }
                else
                {
                    SetFrame();
                    setSkinAndTeamColour();
                    if (team == teamColour.red)
                    {
                        // Registering this instance lets a later character on the same team
                        // rebuild this look through the branch above.
                        teamData.AddPlayer(TeamData.Teams.Red, GetComponent<SetMorph>());
                    }
                    else
                    {
                        teamData.AddPlayer(TeamData.Teams.Blue, GetComponent<SetMorph>());
                    }
                }
            }
        }
        else
        {
            SetFrame();
            setSkinAndTeamColour();
        }
        initialSetup = true;
        alreadyPlayed = false;
        setTextures = false;

        dissolving = false;

        // Resets the dissolve on the body, shoulder pad and eye materials and writes them back to
        // the renderers, so each character starts undissolved.
        for (int i = 0; i < mats.Length; i++)
        {
            mats[i].SetFloat("_customTime", 0.0f);
            meatBagMats[i].SetFloat("_customTime", 0.0f);
        }
        eyeMat.SetFloat("_customTime", 0.0f);
        gameObject.GetComponent<Renderer>().materials = mats;
        transform.parent.transform.Find("ShoulderPads").GetComponent<Renderer>().materials = meatBagMats;
        transform.parent.transform.Find("EyeLeft").GetComponent<Renderer>().material = eyeMat;
    }

    /// <summary>
    /// Rerolls the look like Start's random path but never reads or updates TeamData. mats must
    /// already be filled by Awake or Start.
    /// </summary>
    public void RandomizePlayer()
    {
        if (transform.GetComponentInParent<PlayerColour>().playerColour == "Red")
        {
            team = teamColour.red;
        }
        else
        {
            team = teamColour.blue;
        }
        //get the shoulder pad object
        shoulderPads = gameObject.transform.parent.transform.Find("ShoulderPads").gameObject;

        SetFrame();
        setSkinAndTeamColour();
        
        initialSetup = true;
        alreadyPlayed = false;
        setTextures = false;

        dissolving = false;

        for (int i = 0; i < mats.Length; i++)
        {
            mats[i].SetFloat("_customTime", 0.0f);
            meatBagMats[i].SetFloat("_customTime", 0.0f);
        }
        eyeMat.SetFloat("_customTime", 0.0f);
        gameObject.GetComponent<Renderer>().materials = mats;
        transform.parent.transform.Find("ShoulderPads").GetComponent<Renderer>().materials = meatBagMats;
        transform.parent.transform.Find("EyeLeft").GetComponent<Renderer>().material = eyeMat;
    }

    /// <summary>
    /// Does nothing while the AudioSource is already playing, so splats do not stack. If splatList
    /// is empty, Random.Range returns 0 and the index throws.
    /// </summary>
    public void playSplat()
    {
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().PlayOneShot(splatList[Random.Range(0, splatList.Count)]);
            // The pitch is drawn between 0.9 and 1.1 and stays set on the source.
            GetComponent<AudioSource>().pitch = Random.Range(0.9f, 1.1f);
        }
    }


    void Update()
    {
        if(dissolving)
        {
            // Dividing by 8 makes the timer reach 1.0 after 8 seconds of dissolving; at 60 frames
            // per second it grows by about 0.0021 each frame.
            dissolveTimer += Time.deltaTime / 8.0f;

            for (int i = 0; i < mats.Length; i++)
            {
                mats[i].SetFloat("_customTime", dissolveTimer);
                meatBagMats[i].SetFloat("_customTime", dissolveTimer);
            }
            eyeMat.SetFloat("_customTime", 0.0f);
            gameObject.GetComponent<Renderer>().materials = mats;
            transform.parent.transform.Find("ShoulderPads").GetComponent<Renderer>().materials = meatBagMats;
            transform.parent.transform.Find("EyeLeft").GetComponent<Renderer>().material = eyeMat;
        }
        else
        {
            dissolveTimer = 0.0f;
        }
    }
}
