using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds properties that aren't specific for any game state.
/// </summary>
public class Global : MonoBehaviour
{
    private static Global instance = null;    
    
    /// <summary>
    /// The items to spawn.
    /// </summary>
    public ItemSpawnInfo[] itemsToSpawn;

    /// <summary>
    /// The items change stage activator. IT IS DEPRECATED
    /// </summary>
    public SpawnerActivator itemChangeStageActivator;
    
    /// <summary>
    /// The holylight prefab.
    /// </summary>
    public GameObject holylightPrefab;
    
    /// <summary>
    /// The item text prefab.
    /// </summary>
    public GameObject itemTextPrefab;

    /// <summary>
    /// The shared material animation.
    /// </summary>
    public SharedColorAnimation sharedMaterialAnimation1;
    public SharedColorAnimation sharedMaterialAnimation2;
    
    /// <summary>
    /// The enemy projectiles explosion prefab.
    /// </summary>
    public GameObject enemyProjectilesExplosionPrefab;

    /// <summary>
    /// The coin collected prefab.
    /// </summary>
    public GameObject coinCollectedPrefab;
    
    /// <summary>
    /// Golden color
    /// </summary>
    public Color goldColor;
       
    // ---debugging ---
    
    private List<int> fontSizes = new List<int>(); // this list is just for debugging. It prints out the fontsizes used in the gre scene.

    public float moveTime = 0.5f;
    public iTween.EaseType moveEaseType = iTween.EaseType.easeOutBack;

    // --- methods ---
    
    public static Global Instance
    {
        get
        {
            if (instance == null)
            {
                // Looked up once by the "Global" tag, so an object with that tag and this
                // component must exist.
                instance = (Global)GameObject.FindGameObjectWithTag("Global").GetComponent(typeof(Global));
            }

            return instance;
        }
    }
    
    // Use this for initialization
    void Start()
    {
        if (Constants.CLEAR_STATE_AT_START)
        {
            GameStatePrefs.Clear();
        }
        
        // Caps the frame rate at 60.
        Application.targetFrameRate = 60;
        
        
        if(Constants.FGL_VERSION)
        {
            // In this build mode, the hosting page is redirected unless it is served from the
            // listed hosts.
            Application.ExternalEval("if(document.location.host != 'www.flashgamelicense.com' && document.location.host != 'www.fgl.com') { document.location='http://www.flashgamelicense.com'; }"); // fgl 
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Prints the used font sizes in the scene. 
    /// This method is used only for debugging purposes. 
    /// </summary>
    private void PrintFontSizes()
    {
        bool changed = false;
        GUIText[] texts = GameObject.FindObjectsOfType<GUIText>();
        foreach (GUIText text in texts)
        {
            // Only "aerial" fonts are recorded, each size once.
            if (text.font.name == "aerial" && !fontSizes.Contains(text.fontSize))
            {
                fontSizes.Add(text.fontSize);
                changed = true;
            }
        }

        fontSizes.Sort();

        if (changed)
        {
            StringBuilder sb = new StringBuilder();
            foreach(int i in fontSizes)
            {
                sb.Append(i + " - ");
            }
            // Strips the trailing " - ". changed guarantees at least one entry, so sizes 12 and 18
            // print as "12 - 18".
            sb = sb.Remove(sb.Length-3, 3);
            Debug.LogError(sb.ToString());
        }
    }
    
    /// <summary>
    /// Creates the holy light behint an object.
    /// </summary>
    /// <returns>The holy light.</returns>
    /// <param name="tf">Tf.</param>
    /// <param name="width">Width.</param>
    public HolylightController CreateHolyLight(Transform tf, float width = 0)
    {
        GameObject holylightObject = GameObject.Instantiate<GameObject>(Instance.holylightPrefab);
        holylightObject.transform.position = tf.position;
        HolylightController c = holylightObject.GetComponent<HolylightController>();

        // A width of zero or less keeps the prefab's width.
        if(width > 0f)
        {
            c.width = width;
        }
        
        // Init runs after the light is placed at tf.
        c.Init(tf);

        return c;
    }
    
    /// <summary>
    /// Destroies the holylight.
    /// </summary>
    /// <param name="stageClearHolylight">Stage clear holylight.</param>
    public void DestroyHolylight(HolylightController stageClearHolylight)
    {
        GameObject.Destroy(stageClearHolylight.gameObject);
    }
}
