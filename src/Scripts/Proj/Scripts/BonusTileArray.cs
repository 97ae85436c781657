/*
 * Variant of TileArray that separates its pairs in timed steps and collides only when Space is
 * pressed once every active pair is ready. SeparateBySteps moves each active pair stepHeight per
 * step, waiting stepDelay between steps. It then counts the separation and resets
 * pairsReadyToSeparate.
 */
using UnityEngine;
using System.Collections;

public class BonusTileArray : TileArray {

    public int separationSteps = 4;
    public float stepHeight = 0.1f;
    public float stepDelay = 0.5f;
    int currentStep;

    protected override void Update()
    {

        // Replaces the base per-frame logic; nothing happens until enough pairs report ready.
        if (pairsReadyToCollide >= activePairCount)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                waitingToCollide = false;
                Collide();
            }
        }

    }

    protected override void Separate()
    {
        openTiles.Clear();
        StartCoroutine(SeparateBySteps());
    }

    IEnumerator SeparateBySteps()
    {
        waitingToCollide = true;

        currentStep = 0;

        foreach (TilePair tp in activePairs)
        {
            tp.ShowStripes(true);
        }

        while (currentStep < separationSteps)
        {
            foreach (TilePair tp in activePairs)
            {
                tp.Separate(stepHeight, false);
            }

            currentStep++;
            yield return new WaitForSeconds(stepDelay);
        }

        separationCount++;

        pairsReadyToSeparate = 0;

        // The collision sound plays only from the second completed separation onward.
        if (separationCount > 1)
        {
            AudioController.Instance.PlayCollision();
        }

    }

}
