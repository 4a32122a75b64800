/*
 * Plays one of nine inspector-assigned audio sources, picked by a string key.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
    public AudioSource moveSound, gemSound, failSound, changeColorSound, startGameSound, 
    buttonSound, purchaseSound, errorSound, equipSound;

    public void PlaySound(string soundName)
    {
        // Keys must match exactly and do not follow one pattern: "startGame", "button" and the
        // rest lack the "Sound" suffix. An unknown key plays nothing.
        switch(soundName)
        {
            case "moveSound":
            // Play restarts this source, so rapid moves cut each other off, unlike the overlapping
            // PlayOneShot calls below.
            moveSound.Play();
            break;
            case "gemSound":
            // A volume scale of 1.5 plays the gem louder than the default scale of 1 used by the
            // others.
            gemSound.PlayOneShot(gemSound.clip, 1.5f);
            break;
            case "failSound":
            failSound.PlayOneShot(failSound.clip);
            break;
            case "changeColorSound":
            changeColorSound.PlayOneShot(changeColorSound.clip);
            break;
            case "startGame":
            startGameSound.PlayOneShot(startGameSound.clip);
            break;
            case "button":
            buttonSound.PlayOneShot(buttonSound.clip);
            break;
            case "purchase":
            purchaseSound.PlayOneShot(purchaseSound.clip);
            break;
            case "error":
            errorSound.PlayOneShot(errorSound.clip);
            break;
            case "equip":
            equipSound.PlayOneShot(equipSound.clip);
            break;
        }
    }
}
