/*
 * Plays a bonus reveal: a box drops into place, the top tile steps down toward it and then smashes
 * onto it, and the box bursts to reveal the gift while the bottom container rises. StartAnimation
 * picks the box sprite and starts the camera flash, the zoom and the iTween drop. When the drop
 * lands, OnAppearBoxCompleted starts separation, which Update advances each frame until the step
 * moves are done and Smash runs. The top tile animator's completion callback ends the smash only
 * while the smashing flag is set. SmashEnd shows the gift and starts the final rise, and its timer
 * raises onAnimationCompleted.
 */
using UnityEngine;

public class BonusStageController : MonoBehaviour {

    public delegate void BonusStageDelegate();
    public event BonusStageDelegate onAnimationCompleted;

    BackgroundScript background;

    public int backgroundIndex = 1;
    public ColorAnimation bgAnimation;

    public float smashDelay;
    private float currentDelay;

    /// <summary>
    /// Tile size for positioning; tileHeight is the unit every separation, smash and return move is
    /// multiplied by.
    /// </summary>
    float tileWidth = 0.175f;
    float tileHeight = 0.325f;

    public float separationDelay = 1;
    public float stepTime = 0.1f;
    public float smashTime = 0.1f;
    public int separationSteps = 4;
    /// <summary>
    /// Number of tile heights the top tile travels down in total before it returns, split between
    /// the step moves and the smash.
    /// </summary>
    int initialSeparation = 3;

    float yOffset = 0.05f;

    bool separating = false;
    bool smashing = false;
    int currentStep = 0;


    public Tile tileTop;
    public Tile tileBottom;
    RelativeScreenAnimator tileTopAnim;

    public GameObject box;
    public GameObject shadow;
    public Transform boxPosition;
    public ExplosionController boxExplosion;
    float boxAnimationTime = 1f;
    iTween.EaseType boxAnimationEase = iTween.EaseType.easeInQuint;

    public GameObject bottomContainer;

    public SpriteRenderer giftSprite;
    public GameObject particles;

    HolylightController holylight;
    BonusType bonusType;
    public SpriteRenderer boxSpriteRenderer;
    public Sprite skinBoxSprite;
    public Sprite giftBoxSprite;
    public GameObject coinsGiftPrefab;

    float finalAnimationOffsetY = 5;
    float finalAnimationTime = 1;

    Vector3 defaultSkinOffset = Vector3.zero;

    float cameraZoomSize = 35;
    float cameraZoomSize2 = 27;
    float cameraZoomTime = 1;

    /// <summary>
    /// Also checked by GetBoxSprite, so SetGift must run before StartAnimation to change the box
    /// sprite.
    /// </summary>
    IItemToBuy gift = null;
    GameObject customGift;



    /// <summary>
    /// Places the gift sprite at the offset captured in Init plus the gift's own offset. The scale
    /// multiplies the current local scale, so repeated calls compound it.
    /// </summary>
    public void SetGift(IItemToBuy gift, bool floating = false, float scale = 1)
    {
        this.gift = gift;

            giftSprite.sprite = gift.GetSprite();
            giftSprite.transform.localPosition = defaultSkinOffset + gift.GetPositionOffset();
            giftSprite.GetComponent<FloatingMov>().stopped = !floating;
            if (scale != 1)
            {
                giftSprite.transform.localScale = giftSprite.transform.localScale * scale;
            }

    }

    /// <summary>
    /// Hides the regular gift sprite and builds a "+N" coins label in its place, under the same
    /// parent and at the same world position. The label stays inactive until SmashEnd, which shows
    /// it instead of giftSprite.
    /// </summary>
    public void SetCoinsGift(int coins)
    {
        giftSprite.gameObject.SetActive(false);


        GameObject temp = GameObject.Instantiate<GameObject>(coinsGiftPrefab);
        CoinsGiftScript coinsGift = temp.GetComponent<CoinsGiftScript>();
        temp.transform.SetParent(giftSprite.transform.parent, true);
        coinsGift.SetText("+" + coins);
        temp.transform.position = giftSprite.gameObject.transform.position;
        temp.SetActive(false);
        customGift = temp;
    }

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Runs in Awake, so the tiles are placed and the tile callback is subscribed before any other
    /// method here can run.
    /// </summary>
    private void Init()
    {
        CameraController.Instance.ResetZoom();

        // With the defaults, y = -0.2 - 3 * 0.325 + 0.05 = -1.125, which sets the top tile three
        // tile heights away.
        tileTop.Init(0.5f, -0.2f - initialSeparation * tileHeight + yOffset, tileWidth, null);
        tileTop.ShowSpikes(true);
        tileTop.ShowStripes(true);
        tileBottom.Init(0.5f, 1.2f + yOffset, tileWidth, null);
        tileBottom.ShowStripes(true);

        tileTopAnim = tileTop.GetRelativeScreenAnimator();
        tileTopAnim.Init();
        tileTopAnim.onAnimCompleted += OnTileAnimationCompleted;

        giftSprite.gameObject.SetActive(false);  

        particles.SetActive(false);
        shadow.SetActive(false);

        // Captured after Init so SetGift offsets are relative to the sprite's authored position.
        defaultSkinOffset = giftSprite.transform.localPosition;
    }

    Sprite GetBoxSprite(BonusType bonusType)
    {
        // The skin box wins whenever the gift is a Skin, whatever the type. Any other type with a
        // non-Skin gift returns null.
        if (bonusType == BonusType.SKIN || gift is Skin)
        {
            return skinBoxSprite;
        }
        else if (bonusType == BonusType.GIFT)
        {
            return giftBoxSprite;
        }

        return null;
    }

    public void StartAnimation(BonusType type)
    {
        bonusType = type;

        boxSpriteRenderer.sprite = GetBoxSprite(bonusType);

        CameraController.Instance.Flash(0.5f, 1f);
        // The zoom starts after half the box drop time, 0.5 s with the default of 1.
        CameraController.Instance.ZoomAnimation(cameraZoomSize, cameraZoomTime, boxAnimationTime*0.5f);
        AppearBox();
    }

	void Start () {
	}

    void Separate()
    {
        // With zero or negative steps, the sequence skips the stepping and smashes at once.
        if (separationSteps > 0)
        {
            separating = true;
            currentDelay = separationDelay;
        }
        else
        {
            Smash();
        }

    }

    void OnTileAnimationCompleted()
    {
        // Step moves also end here but are ignored. Only the completion of the smash move
        // continues the sequence.
        if (smashing) 
        {
            CameraController.Instance.ShakeCamera(1.5f);
            SmashEnd();
        }
        else if (separating)
        {
        }
    }

    
    /// <summary>
    /// Counts down each frame. Each time the delay expires, the top tile moves one tile height down
    /// over stepTime and the countdown restarts. After separationSteps moves, the next expiry calls
    /// Smash, so the smash comes one separationDelay after the last step.
    /// </summary>
    void RunSeparate() 
    {
        currentDelay -= Time.deltaTime;

        if (currentDelay <= 0)
        {
            if (currentStep < separationSteps)
            {
                tileTopAnim.MoveBy(Vector3.down * tileHeight, stepTime, 0);
                currentDelay = separationDelay;
                currentStep++;
            }
            else
            {
                separating = false;
                Smash();
            }
        }
    }

    void AppearBox()
    {
        // The light is anchored to the bottom tile's zocalo. It fades when the box lands.
        holylight = Global.Instance.CreateHolyLight(tileBottom.zocalo.transform, 0.125f);  
        shadow.SetActive(true);


        iTween.MoveTo(box, iTween.Hash(new object[]{ "name", "MoveTo",
                "position", boxPosition.position,
                "time", boxAnimationTime,
                "easetype", boxAnimationEase,
                "oncompletetarget", this.gameObject,
                "oncomplete", "OnAppearBoxCompleted",               
                "delay", 0}));

        AudioController.Instance.PlayBoxAppearingSound();

    }

    /// <summary>
    /// Zooms the camera, raises bottomContainer by finalAnimationOffsetY and runs a 0-to-1 tween
    /// used only as a timer. That timer fires OnFinalAnimationCompleted at 0.75 ×
    /// finalAnimationTime after the delay, before the rise itself ends.
    /// </summary>
    void PlayFinalAnimation(float delay)
    {

        CameraController.Instance.ZoomAnimation(cameraZoomSize2, finalAnimationTime, delay);
        
        iTween.MoveBy(bottomContainer, iTween.Hash(new object[]{
                "name", "FinalAnimation",
                "amount", Vector3.up * finalAnimationOffsetY,
                "time", finalAnimationTime,
                "easetype", iTween.EaseType.linear,
                "delay", delay
        }));

        iTween.ValueTo(gameObject, iTween.Hash(new object[]{"to", 1, "from", 0,
                    "time", finalAnimationTime * 0.75f,
                    "easetype", iTween.EaseType.linear,
                    "onupdatetarget", this.gameObject,
                    "onupdate", "OnUpdateEmpty",
                    "oncompletetarget", this.gameObject,
                    "oncomplete", "OnFinalAnimationCompleted",
                    "delay", delay
                }));

    }

    /// <summary>
    /// Empty receiver for the timer tween's onupdate messages.
    /// </summary>
    void OnUpdateEmpty(float val)
    {
    }


    void OnFinalAnimationCompleted()
    {
        if (onAnimationCompleted != null)
        {
            onAnimationCompleted();
        }
    }

    void OnAppearBoxCompleted()
    {
        CameraController.Instance.ShakeCamera(1f);
        AudioController.Instance.PlayExplosionSound(Enums.ExplosionType.SMALL);
        // Fades over 1.25 s with no delay.
        holylight.FadeOut(1f + 0.25f, 0);

        Separate();
    }

    void Smash()
    {
        // Moves the remaining distance: the steps covered separationSteps × tileHeight, and this
        // adds (initialSeparation − separationSteps) × tileHeight. With the defaults 3 and 4, that
        // is one tile height upward, so the total is 3 tile heights down.
        Vector3 separation = Vector3.down * tileHeight * (initialSeparation - separationSteps);
        tileTopAnim.MoveBy(separation, smashTime, smashDelay);
        smashing = true;
    }

    void SmashEnd()
    {

        // Moves the top tile back up by the full initialSeparation, returning it to its starting
        // height after 0.35 s.
        tileTopAnim.MoveBy(Vector3.up * tileHeight * initialSeparation, stepTime, 0.35F);

        PlayFinalAnimation(0.7f);

        boxExplosion.Explode();
        box.gameObject.SetActive(false);
       

        if (customGift != null)
        {
            customGift.gameObject.SetActive(true);
        }
        else
        {
            giftSprite.gameObject.SetActive(true);
        }

        particles.SetActive(true);
        bgAnimation.StartAnimation();

        CameraController.Instance.Flash(0.3f, 0.5f);

        // Cleared so that the completion of the return move above is not taken as another smash
        // end.
        smashing = false;

        AudioController.Instance.PlayGiftReceivedMusic();
        AudioController.Instance.PlayGiftReceivedSound();
    }


    void HandleInput() {
    }

    void Update()
    {
        HandleInput();

        if (separating)
        {
            RunSeparate();
        }


    }
}
