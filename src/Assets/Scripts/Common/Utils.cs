/*
 * Provides static helpers for particle systems, screen-aspect factors, number and cost text, and
 * vectors and timing, plus one instance method that finds the nearest tagged player. The particle
 * helpers change the start settings and also rewrite the particles already alive. The aspect
 * helpers compare Screen.height / Screen.width with SCREEN_HEIGHT_ORIGINAL / SCREEN_WIDTH_ORIGINAL
 * from Constants, and the Relative* methods multiply the factor by a further 2.5. The only shared
 * state is an es-ES CultureInfo, created on first use and reused by both CostToString overloads.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;
using System.Collections.Generic;
using TMPro;

public class Utils : MonoBehaviour
{
    /// <summary>
    /// Built on first need by either CostToString overload and reused afterwards.
    /// </summary>
    static CultureInfo spanishCultureInfo = null;
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	public Transform GetClosestPlayer(Vector3 refPos)
	{
		Transform playerTr = null;
		
		// Searches the scene on every call; returns null when nothing is tagged Player.
		GameObject[] playerPaws = GameObject.FindGameObjectsWithTag("Player");
		
		if(playerPaws.Length > 0)
		{
			float minDist = -1;
			
			foreach(GameObject pawGo in playerPaws)
			{
				float dist = Mathf.Abs(Vector3.Distance(refPos, pawGo.transform.position));
				
				// minDist starts at -1 to mean "no candidate yet"; because of >=, a later object
				// at an equal distance replaces an earlier one.
				if(minDist < 0 || minDist >= dist)
				{
					playerTr = pawGo.transform;
					minDist = dist;
				}
			}
		}

		return playerTr;
	}

	public static void RotateParticleSystem (ParticleSystem particleSystem, float angle)
	{
		// The buffer is sized to the live particle count, so only particles alive now are rotated;
		// startRotation covers particles emitted later.
		int maxParticles = particleSystem.particleCount;
		ParticleSystem.Particle[] m_Particles = new ParticleSystem.Particle[maxParticles];

		particleSystem.GetParticles(m_Particles);
		
		for (int i=0; i < m_Particles.Length; i++)
		{
			// Particle is a struct, so the copy is edited and then written back into the array.
			ParticleSystem.Particle particle = m_Particles[i];
			particle.rotation = angle;
			m_Particles[i] = particle;
		}
 
		particleSystem.SetParticles(m_Particles,maxParticles);
		particleSystem.startRotation = angle * Mathf.Deg2Rad;
	}

	public static float CalculateAngle (Vector3 referenceForward, Vector3 newDirection)
	{
		Vector3 referenceRight = Vector3.Cross(Vector3.up, referenceForward);
		float angleForward = Vector3.Angle(newDirection, referenceForward);
		// The result is a signed angle in degrees: Vector3.Angle gives the size, and the side of
		// referenceRight gives the sign. With forward (0,0,1), right is up × forward = (1,0,0), so
		// direction (1,0,0) gives +90 and (-1,0,0) gives -90. Straight back gives -180.
		float sign = (Vector3.Dot(newDirection, referenceRight) > 0.0f) ? 1.0f : -1.0f;
		return (sign * angleForward);
	}

	public static void ChangeParticleSystemSize(ParticleSystem system, float size)
	{
		system.startSize = size;

		int maxParticles = system.particleCount;
		ParticleSystem.Particle[] parts = new ParticleSystem.Particle[maxParticles];
		system.GetParticles(parts);
		for (var i=0; i < parts.Length; i++)
		{
			ParticleSystem.Particle particle = parts[i];
			particle.size = size;
			parts[i] = particle;
		}
		system.SetParticles(parts,maxParticles);
	}

	public static void ChangeParticleSystemColor(ParticleSystem system, Color color)
	{		
		system.startColor = color;
		
		// Same copy, edit and write-back pass as ChangeParticleSystemSize, applied to colour.
		int maxParticles = system.particleCount;
		ParticleSystem.Particle[] parts = new ParticleSystem.Particle[maxParticles];
		system.GetParticles(parts);
		for (var i=0; i < parts.Length; i++)
		{
			ParticleSystem.Particle particle = parts[i];
			particle.color = color;
			parts[i] = particle;
		}
		system.SetParticles(parts,maxParticles);
	}

	public static void ChangeParticleSystemSpeed(ParticleSystem system, float speed)
	{
		system.startSpeed = speed;
	}
	
	public static Vector3 RelativeScreenScale(Vector3 scale)
	{
		// The 2.5 multiplier applies even when the aspect factor is 1; a factor of 1.2 turns
		// (1,1,1) into (3,3,3).
		return ScreenAspectFactor() * scale * 2.5f;	
	}
    
    public static int RelativeScreenFontSize(int fontSize)
    {
        throw new NotImplementedException("NO USAR");
    }

    public static float RelativeScreenFontSize(float fontSize)
    {
		// Same 2.5 multiplier, applied to the font factor.
		return ScreenAspectFactorForFont() * fontSize * 2.5f;
    }
	
	/// <summary>
	/// Grows only when the device is relatively wider than the design (deviceAspect below
	/// scaleAspect), and then by a quarter of the relative difference. For example, scaleAspect
	/// 0.75 and deviceAspect 0.5 give 0.75/0.5 - 1 = 0.5, and the result is 1.125. The &gt; 0 check
	/// stops a division by zero height.
	/// </summary>
	public static float ScreenAspectFactorForFont()
	{
		float scaleAspect = (float) Constants.SCREEN_HEIGHT_ORIGINAL / (float) Constants.SCREEN_WIDTH_ORIGINAL;
		float deviceAspect = (float) Screen.height / (float) Screen.width;

		if(deviceAspect < scaleAspect && deviceAspect > 0)
		{
            float diffAspectFactor = scaleAspect / deviceAspect - 1;
            return diffAspectFactor * 0.25f + 1f; 
		}

        return 1f;
		
	}
	
	/// <summary>
	/// Covers the opposite case to the font factor: it returns the full ratio when the device is
	/// relatively taller (2.0 against 1.5 gives about 1.333) and 1 otherwise, so for positive sizes
	/// it is never below 1.
	/// </summary>
	public static float ScreenAspectFactor()
	{
		float scaleAspect = (float) Constants.SCREEN_HEIGHT_ORIGINAL / (float) Constants.SCREEN_WIDTH_ORIGINAL;
		float deviceAspect = (float) Screen.height / (float) Screen.width;
		
		if(deviceAspect >= scaleAspect)
		{
			return deviceAspect / scaleAspect;
		}
		else
		{
			return 1;
		}
	}
	
	/// <summary>
	/// Same ratio without the clamp, so it drops below 1 on relatively wider screens.
	/// </summary>
	public static float ScreenAspectFactorUnresticted()
	{
		float scaleAspect = (float) Constants.SCREEN_HEIGHT_ORIGINAL / (float) Constants.SCREEN_WIDTH_ORIGINAL;
		float deviceAspect = (float) Screen.height / (float) Screen.width;
		return deviceAspect / scaleAspect;
	}
	
	public static float ScreenAspectLerp169()
	{
		float maxAspect = 0.5625f;
		return ScreenAspectLerp169(maxAspect);
	}
	
	/// <summary>
	/// Places the device width/height ratio, capped at maxAspect, linearly between 0.5625 and the
	/// design width/height ratio. With design 0.75, maxAspect 0.75 and device 0.65, the result is
	/// (0.65-0.5625)/(0.1875), about 0.467. Narrower devices give negative values, because there is
	/// no lower clamp. Returns 1 when the design ratio equals 0.5625, where the division would be
	/// by zero.
	/// </summary>
	public static float ScreenAspectLerp169(float maxAspect)
	{
		float aspect169 = (float)Constants.SCREEN_WIDTH_ORIGINAL / (float) Constants.SCREEN_HEIGHT_ORIGINAL;
		float minAspect = 0.5625f; //9/16
		float devideAspect = (float) Screen.width / (float)Screen.height;
		
		if(devideAspect > maxAspect)
		{
			devideAspect = maxAspect;
		}
		
		if(aspect169 == minAspect)
		{
			return 1f;
		}
		
		return (devideAspect - minAspect) / (aspect169 - minAspect);
	}
	
	public static string NumToString(int val)
	{
		 return val.ToString();
	}
	
	/// <summary>
	/// Returns the first non-zero component in x, y, z order, or 0 for the zero vector; (0,-2,5)
	/// gives -2.
	/// </summary>
	public static float GetNonZeroAxis(Vector3 v)
	{
		if(v.x != 0)
			return v.x;
		
		if(v.y != 0)
			return v.y;
		
		if(v.z != 0)
			return v.z;
		
		return 0;
	}
	
	/// <summary>
	/// Uses Time.realtimeSinceStartup, which ignores Time.timeScale, so the wait still ends when
	/// time is scaled to zero; the check runs once per frame, so it can overrun by up to a frame.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
	}

	public static void SetTextNumber( TextMeshPro text, int num, int maxDigits, bool abbreviate, ref float defaultFontSize )
	{
		// defaultFontSize is state owned by the caller. A value of zero or less means "not
		// captured yet", so the first call stores the label's current size and later calls shrink
		// from that, not from an already-shrunk size.
		if( defaultFontSize <= 0 )
        {
            defaultFontSize = text.fontSize;
        }

        float fontSize;

        text.text = num.ToString();

        if( abbreviate )
        {
            // Abbreviation starts only above 9999, and values from 100 to 9999 keep every digit.
            // Integer division rounds down, and values up to 9999999 stay in K: 12345 gives "12K",
            // 5000000 gives "5000K", 12345678 gives "12M" and 1500000000 gives "1G".
            if ( num > 99 )
            {
                if ( num > 999 )
                {
                    if ( num > 9999 )
                    {
                        if ( num > 9999999 )
                        {
                            if ( num > 999999999 )
                            {
                                text.text = ( Mathf.FloorToInt( num / 1000000000 ) ) + "G";
                            }
                            else
                            {
                                text.text = ( Mathf.FloorToInt( num / 1000000 ) ) + "M";
                            }
                        }
                        else
                        {
                            text.text = ( Mathf.FloorToInt( num / 1000 ) ) + "K";
                        }
                    }
                }
            }
        }
		else if(num == int.MaxValue)
		{
			// Reached only when abbreviate is off; with abbreviate on, int.MaxValue shows "2G".
			LocalizeText.SetLocalizedText(text, "MAX_SCORE" );
		}
        
        // The font shrinks in proportion to the overflow: maxDigits 4 and a 6-character string
        // give 4/6 of the default size.
        if (text.text.Length > maxDigits)
        {
            fontSize = 1f * defaultFontSize * maxDigits / text.text.Length ;
        }
        else
        {
            fontSize = 1f * defaultFontSize;
        }

        text.fontSize = fontSize;
	}

	/// <summary>
	/// Here only a negative defaultFontSize means "not captured", so zero is kept as a real size,
	/// unlike in the TextMeshPro overload.
	/// </summary>
	public static void SetTextNumber( GUIText text, int num, ref int defaultFontSize)
	{
		  if( defaultFontSize < 0 )
        {
            defaultFontSize = text.fontSize;
        }
        
        // Uses fixed steps, floored: up to 99 keeps the default size, 100 to 999 gets 90% and 1000
        // or more gets 80%; a default of 30 gives 27 and 24.
        if ( num > 99 )
        {
            if ( num > 999 )
            {
                text.fontSize = Mathf.FloorToInt (defaultFontSize * 0.8f);
            }
            else
            {
                 text.fontSize = Mathf.FloorToInt(defaultFontSize * 0.9f);
            }
        }  
        else
        {
           text.fontSize = defaultFontSize;
        } 
        
        text.text = num.ToString();
	}

	/// <summary>
	/// Compares only the x coordinates; differences in y and z are ignored.
	/// </summary>
	public static bool IsNear( Vector3 p1, Vector3 p2, float maxDistance )
	{
		return Mathf.Abs(p1.x - p2.x) <= maxDistance;
	}

    /// <summary>
    /// Returns 0 when defaultCharCount is zero or less or the text is empty. Text shorter than
    /// defaultCharCount, or within defaultMaxCharCount when that is set, keeps the default size.
    /// Longer text scales by limit/length, so size 10 with max 20 and 25 characters gives 8.
    /// </summary>
    public static float GetFontSizeForText(string text, float defaultFontSize, int defaultCharCount, int defaultMaxCharCount)
    {
        float fitFontSize = 0.0f;
        if (defaultCharCount > 0 && text.Length > 0)
        {
            if (text.Length < defaultCharCount)
            {
                fitFontSize = defaultFontSize;
            }
            else if (defaultMaxCharCount > 0 && text.Length >= defaultCharCount && text.Length <= defaultMaxCharCount )
            {
                fitFontSize = defaultFontSize;
            }
            else
            {
                fitFontSize = defaultFontSize * (defaultMaxCharCount > 0 ? defaultMaxCharCount : defaultCharCount) / text.Length ;
            }
        }

        return fitFontSize;
    }

    /// <summary>
    /// Copies only x and y and keeps the transform's current local z.
    /// </summary>
    public static void SetLocalPositionFrom2D(Transform transform, Vector3 localPosition)
    {
        Vector3 localPos2D = transform.localPosition;
        localPos2D.x = localPosition.x;
        localPos2D.y = localPosition.y;
        transform.localPosition = localPos2D;
    }

    /// <summary>
    /// N0 groups thousands with no decimals. For the listed languages the es-ES culture is used, so
    /// 1234567 becomes "1.234.567"; all other languages use the current culture.
    /// </summary>
    public static string CostToString(int i)
    {
        Languages language = Localization.CurrentLanguageConfiguration.language;

        if( language == Languages.FR ||
		  	language == Languages.ES_MX ||
            language == Languages.PT_BR ||
            language == Languages.RU_RU ||
            language == Languages.DE_DE )
        {
            if( spanishCultureInfo == null )
            {
                spanishCultureInfo = CultureInfo.CreateSpecificCulture("es-ES");
            }

            return i.ToString("N0", spanishCultureInfo);
        }

		return i.ToString("N0");
    }

    public static string CostToString(float i)
    {
        // Whole values are found by comparing the default strings of the value and its ceiling,
        // and go through the int overload with no decimals. So 5f gives "5", while 5.5f keeps two
        // decimals, "5,50" under es-ES.
        if(Mathf.Ceil(i).ToString() == i.ToString())
        {
            return CostToString(Mathf.CeilToInt(i));
        }

		Languages language = Localization.CurrentLanguageConfiguration.language;
		
		if( language == Languages.FR ||
		  	language == Languages.ES_MX ||
            language == Languages.PT_BR ||
            language == Languages.RU_RU ||
            language == Languages.DE_DE )
        {
			if( spanishCultureInfo == null )
            {
                spanishCultureInfo = CultureInfo.CreateSpecificCulture("es-ES");
            }

            return i.ToString("N2", spanishCultureInfo);
        }
        
		return i.ToString("N2");
    }
}
