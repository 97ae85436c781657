/*
 * Shows a text label, such as the "+N" coins gift, and plays a particle burst explosionDelay
 * seconds after Start. Start runs when the object is first active, so the delay counts from its
 * reveal.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class CoinsGiftScript : MonoBehaviour {

    public TMPro.TextMeshPro text;
    public ParticleSystem explosion;
    public float explosionDelay;

    public void SetText(string txt)
    {
        text.text = txt;
    }

    void Start()
    {
        StartCoroutine(DoExplosionCo(explosionDelay));
    }

    IEnumerator DoExplosionCo(float delay)
    {
        yield return new WaitForSeconds(delay);
        explosion.Play();
    }

}
