/*
 * Maps a look index of 0, 1 or 2 to a speed profile (clipA, clipB, clipC). It then asks
 * NextClipButton to fade the screen and swap the character's animator controller to
 * animatorControllers[num]. Requests are ignored while a fade is still running.
 */
using UnityEngine;

public class AnimationControllerChange : MonoBehaviour
{
    public RuntimeAnimatorController[] animatorControllers;
    NextClipButton nextClipButton;
    void Awake()
    {
       nextClipButton = GameObject.Find("Control").GetComponent<NextClipButton>();
    }

    public void controllerChange(int num)
    {
        if(!nextClipButton.getIsDimd())
        {
            switch (num)
            {
                case 0:
                nextClipButton.SetClip(Clips.clipA);
                break;
                case 1:
                nextClipButton.SetClip(Clips.clipB);
                break;
                case 2:
                nextClipButton.SetClip(Clips.clipC);
                break;
            }
            nextClipButton.animationControllerChnageButtonClick(num);
        }
    }
}
