/*
 * Holds one inspector-set preset of tile materials, animation timings and separation pattern that
 * TileArray reads through ChangeSettings.
 */
using UnityEngine;

public class TileArrayInfo : MonoBehaviour {

    public Material tileMaterial;
    public Material tileMaterialAlt;
    public float animTimeSeparation = 0.75f;
    public float animTimeCollision = 0.15f;
    public float animDelay = 0.25f;
    public int animationAlterMod = 2;
    public ArrayAnimation animationType;
    public bool animationAlterInvertida;
    public float asymmetricOffset = 0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

[System.Serializable]
public enum ArrayAnimation {
    RANDOM,
    ALTER,
    ALTER_RANDOM
}
