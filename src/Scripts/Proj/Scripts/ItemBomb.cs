/*
 * Drops the object into place on Start. It records its placed height, jumps 50 units up and 20
 * units back in z, then tweens linearly back to that height over 0.5 s. Only y is restored, so the
 * object keeps the −20 z offset.
 */
using TouchScript.Gestures;
using UnityEngine;

public class ItemBomb : MonoBehaviour {


    float targetY;

    void Start()
    {
        iTween.Stop(gameObject);

        SetInitialPosition();

        Vector3 targetPos = transform.position;
        targetPos.y = targetY;
        iTween.MoveTo(gameObject, iTween.Hash(new object[]{"name", "MoveTo",
                "position", targetPos,
                "time", 0.5f,
                "easetype", iTween.EaseType.linear}));
    }

    void SetInitialPosition()
    {
        targetY = transform.position.y;


        Vector3 pos = transform.position;
        pos.y += 50;
        pos.z -= 20;
        transform.position = pos;
    }

}
