/*
 * Lets four UI sliders drive exposed parameters of the audio mixer that owns masterMix. Start
 * copies each parameter's current value onto its slider. ValueChanged writes a moved slider's
 * value back to the matching parameter and keeps a copy in the float fields.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioSettings : MonoBehaviour
{
  public AudioMixerGroup masterMix;
  public Slider masterSlider;
  public Slider sfxSlider, dialogueSlider, ambienceSlider;

  float masterVolume, sfxVolume, dialogueVolume, ambienceVolume;

  private void Start()
  {
    // Each string must match a parameter name exposed on the mixer. The slider gets the value with
    // no conversion, so each slider's range must be in that parameter's own units.
    masterMix.audioMixer.GetFloat("MasterVolume", out masterVolume);
    masterMix.audioMixer.GetFloat("SFXVolume", out sfxVolume);
    masterMix.audioMixer.GetFloat("VoiceVolume", out dialogueVolume);
    masterMix.audioMixer.GetFloat("AmbienceVolume", out ambienceVolume);


    masterSlider.value = masterVolume;
    sfxSlider.value = sfxVolume;
    dialogueSlider.value = dialogueVolume;
    ambienceSlider.value = ambienceVolume;
  }

  public void ValueChanged(Slider slider)
  {
    // The slider is matched by reference against the four fields, and a slider that is none of
    // them changes nothing.
    if (slider == masterSlider)
    {
      masterVolume = slider.value;
      masterMix.audioMixer.SetFloat("MasterVolume", masterVolume);
    }
    else if (slider == sfxSlider)
    {
      sfxVolume = slider.value;
      masterMix.audioMixer.SetFloat("SFXVolume", sfxVolume);
    }
    else if (slider == dialogueSlider)
    {
      dialogueVolume = slider.value;
      masterMix.audioMixer.SetFloat("VoiceVolume", dialogueVolume);
    }
    else if (slider == ambienceSlider)
    {
      ambienceVolume = slider.value;
      masterMix.audioMixer.SetFloat("AmbienceVolume", ambienceVolume);
    }
  }


  void Update()
  {

  }
}
