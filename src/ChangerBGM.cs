/*
 * Crossfades between two audio sources over 121 frames. Whichever source is currently audible
 * fades out while the other fades in, and each call reverses the direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangerBGM : MonoBehaviour
{
    public AudioSource a;
    public AudioSource b;

    private bool isA = true;

    public void Change()
    {
        StartCoroutine(ChangeCoroutine());
    }

    IEnumerator ChangeCoroutine()
    {
        int frame = 120;

        for (int i = 0; i <= frame; i++)
        {
            float x = (float)i / frame;
            a.volume = isA ? 1f - x : x;
            b.volume = isA ? x : 1f - x;
            yield return null;
        }

        isA = !isA;
    }
}
