/*
 * On start, calls MuteSound when the sound flag is set and MuteMusic when the music flag is set.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour
{

    private void Start()
    {
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.MuteSound();
        }
        if (UserPrefs.isMusic)
        {
            SingeltonBase<SoundManager>.Instance.MuteMusic();
        }
    }

}
