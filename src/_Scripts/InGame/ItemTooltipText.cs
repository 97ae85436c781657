/*
 * Places a tooltip label over a world item and keeps it over a followed transform each frame,
 * destroying itself once that transform is gone. The base class drives a GUIText placed in
 * viewport coordinates; ItemTooltipTextMesh overrides every text member to drive a TextMeshPro
 * placed in world space through the static camera. Init must run after Awake, because positioning
 * needs cam.
 */
using UnityEngine;
using TMPro;

public class ItemTooltipText : MonoBehaviour {
    private GUIText text;
    protected bool initialized = false;
    protected Transform followThis;
    protected Camera cam;
    public float yOffset = 0.10f;

    protected virtual void Awake()
    {
        text = gameObject.GetComponent<GUIText>();
        cam = Camera.main;
    }

    public virtual void Init(Vector3 itemPosition, string txt, Transform followThisObj)
    {
        SetText(txt);
        UpdateTextPosition(itemPosition);
        
        initialized = true;
        
        followThis = followThisObj;
        
        initialized = true;
    }
    
    protected virtual void UpdateTextPosition(Vector3 itemPosition)
    {
        Vector3 pos = cam.WorldToViewportPoint(itemPosition);
        // yOffset is in viewport units, so 0.10 lifts the label by a tenth of the screen height.
        pos.y += yOffset;
        transform.position = pos;
    }
    
    void Update()
    {
    	if (!initialized) return;
    	
    	if (followThis != null) UpdateTextPosition(followThis.position);
    	else Destroy(gameObject);
    }
    
    public virtual void SetText(string txt)
    {
        text.text = txt;
    }
    
    public virtual void SetColor(Color c)
    {
        text.color = c;
    }
    
    public virtual void SetColorAlpha(float alpha)
    {
        Color c = text.color;
        c.a = alpha;
        text.color = c;
    }
    
    public virtual void SetFontSize(float size)
    {
        text.fontSize = Mathf.FloorToInt(size);
    }
    
    public virtual float GetFontSize()
    {
        return text.fontSize;
    }
}

public class ItemTooltipTextMesh : ItemTooltipText {
    private TextMeshPro textMesh;

    /// <summary>
    /// base.Awake is not called, so the GUIText field stays unset; every member this subclass uses
    /// reads textMesh instead.
    /// </summary>
    protected override void Awake()
    {
        textMesh = gameObject.GetComponent<TextMeshPro>();
        cam = CameraController.Instance.GetStaticCamera();
    }
    
    protected override void UpdateTextPosition(Vector3 itemPosition)
    {
        Vector3 pos = cam.WorldToViewportPoint(itemPosition);
        pos.y += yOffset;
        // The offset is added in viewport space and then turned back into a world point, keeping
        // this object's own z so its depth does not change.
        pos = cam.ViewportToWorldPoint(pos);
        pos.z = transform.position.z;
        transform.position = pos;
    }
    
    public override void SetText(string txt)
    {
     	LocalizeText.SetLocalizedText(textMesh, txt);
    }
    
    public override void SetColor(Color c)
    {
        textMesh.color = c;
    }
    
    public override void SetColorAlpha(float alpha)
    {
        Color c = textMesh.color;
        c.a = alpha;
        textMesh.color = c;
    }
    
    public override void SetFontSize(float size)
    {
        textMesh.fontSize = Mathf.FloorToInt(size);
    }
    
    public override float GetFontSize()
    {
        return textMesh.fontSize;
    }
}
