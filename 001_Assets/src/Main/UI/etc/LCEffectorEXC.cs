/*
 * Plays keyframed move effects on a transform. Each LCEffectEX entry runs in its own coroutine
 * that blends from a start to an end position along a curve and bends the path sideways with three
 * more curves. Awake sets the target transform and can start every entry, and StopEffect halts
 * them all by coroutine name. When an effect ends it can notify a listener and destroy the object.
 * Before Awake, OnDrawGizmos samples the same formula into line segments to preview the path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LCEffectorExC : MonoBehaviour
{	
    public LCEffectEX[] m_EffectTypes = null;
    public bool m_PlayOnAwake = false;
    [HideInInspector]
    public Transform m_Transfom = null;
    [HideInInspector]
    public Vector3[] gizmos_Line = new Vector3[88];

    /// <summary>
    /// Set in Awake; from then on the preview stops recomputing and redraws the last stored lines.
    /// </summary>
    private bool gizmos_Awaked = false;
    #region -  Unity Method  -

	public LCEffectorExC()
	{

	}
  
    void Awake()
    {
        gizmos_Awaked = true;
        if( m_Transfom == null )
        {
            m_Transfom = transform;
        }
        if(m_PlayOnAwake)
        {
            StartEffectAll();
        }       
    }

    #endregion


    #region -  Start, End, Timer  -
    
    public void StartEffectAll()
    {
        for(int i=0; i<m_EffectTypes.Length; i++)
        {
            StartEffect(i);
        }
    }

    public void StartEffect(int effectIndex)
    {
        if(effectIndex >= m_EffectTypes.Length || effectIndex < 0)
        {
            Debug.LogWarning("[ Error ] Effect range error.");
            return;
        }
        // Started by name so that StopCoroutine("Co_Effect") can end it; several indices may run
        // at once, and they all stop together.
        StartCoroutine("Co_Effect",effectIndex);
    }

    public void StopEffect()
    {
        StopCoroutine("Co_Effect");
    }
    #endregion



    #region -  Function  -

    IEnumerator Co_Effect(int effectIndex)
    {
        LCEffectEX effect = m_EffectTypes[effectIndex];
        float prograss = 0.0f;
        // Progress runs from 0 to 1 over m_EffectTime seconds; for example, 2 seconds adds 0.5 per
        // second.
        float step = 1.0f / (effect.m_EffectTime);

        Vector3 lerpValule = Vector3.zero;
        Vector3 startValue = effect.m_StartValue;
        Vector3 endValue = effect.m_EndValue;
        Vector3 directionV = Vector3.zero;
        // The start position is sampled once, before any delay, from this object's own transform.
        if ( effect.m_UseStartValue )
        {
            if ( effect.m_IsLocal )
            {
                startValue = transform.localPosition;
            }
            else
            {
                startValue = transform.position;
            }
        }
        directionV = endValue - startValue;

        // The wrap modes decide what the curves return once progress leaves 0 to 1, which matters
        // for the looping types.
        effect.m_Velocity.postWrapMode = effect.m_LoopType;
        effect.m_Velocity.preWrapMode = effect.m_LoopType;
        effect.m_VelocityX.postWrapMode = effect.m_LoopType;
        effect.m_VelocityX.preWrapMode = effect.m_LoopType;
        effect.m_VelocityY.postWrapMode = effect.m_LoopType;
        effect.m_VelocityY.preWrapMode = effect.m_LoopType;
        effect.m_VelocityZ.postWrapMode = effect.m_LoopType;
        effect.m_VelocityZ.preWrapMode = effect.m_LoopType;

        // Each vector is directionV crossed with one world axis, so all three are perpendicular to
        // the path and scale with its length.
        Vector3[] crossProducts = new Vector3[3];
        crossProducts[0] = new Vector3(0, directionV.z, -directionV.y);
        crossProducts[1] = new Vector3(-directionV.z, 0, directionV.x);
        crossProducts[2] = new Vector3(directionV.y, -directionV.x, 0);       
        if (effect.m_EffectDelayTime != 0)
            yield return new WaitForSeconds(effect.m_EffectDelayTime);
       
        bool m_EffectStarted = true;
        while ( m_EffectStarted )
        {
            // Only Once and ClampForever end the loop; other wrap modes keep progress growing, and
            // the coroutine runs until stopped. The final frame still applies a value: Once snaps
            // to progress 0, ClampForever to 1.
            if ( prograss > 1.0f )
            {
                if ( effect.m_LoopType == WrapMode.Once )
                {
                    m_EffectStarted = false;
                    prograss = 0.0f;
                }
                else if ( effect.m_LoopType == WrapMode.ClampForever)
                {
                    m_EffectStarted = false;
                    prograss = 1.0f;
                }
            }

            // A side-curve value of 1 adds no offset; for example, VelocityX at 1.5 with scale 2
            // adds exactly crossProducts[0].
            lerpValule = Lerp(startValue, effect.m_EndValue, effect.m_Velocity.Evaluate(prograss))
                +  (effect.m_VelocityX.Evaluate(prograss) - 1.0f)*effect.m_VelocityScaleX*crossProducts[0]
                +  (effect.m_VelocityY.Evaluate(prograss) - 1.0f)*effect.m_VelocityScaleY*crossProducts[1]
                +  (effect.m_VelocityZ.Evaluate(prograss) - 1.0f)*effect.m_VelocityScaleZ*crossProducts[2];
        
            // Only Move changes the transform; other effect types just run their timing and end
            // events.
            switch (effect.m_EffectType)
            {
                case EffectTypeEX.Move:
                    if (effect.m_IsLocal)
                        m_Transfom.localPosition = lerpValule;
                    else
                        m_Transfom.position = lerpValule;
                    break;
                default:
                    break;
            }
            prograss += Time.deltaTime * step;
            yield return null;
        }
        
        if (effect.m_EventListener != null)
        {
            // SendMessage calls OnEffectEnd on the listener's GameObject with m_EventID.
            effect.m_EventListener.SendMessage("OnEffectEnd", effect.m_EventID);
        }

        if (effect.m_EndOfDestroy)
        {
            Destroy(this.gameObject);
        }
    }
    #endregion

    // Editor Only
    #region -  Gizmos  -

    void OnDrawGizmos()
    {
        if (m_EffectTypes == null)
            return;
        // A serialized array can come back shorter, so the buffer is restored to 88 entries before
        // indexing.
        if (gizmos_Line.Length < 88)
        {
            gizmos_Line = new Vector3[88];
        }

        Gizmos.color = Color.blue;
        if (!gizmos_Awaked)
        {
            // Every Move effect writes into the same buffer, so the last one in the array is the
            // one drawn.
            for (int effectIndex = 0; effectIndex < m_EffectTypes.Length; effectIndex++)
            {
                if (m_EffectTypes[effectIndex].m_EffectType != EffectTypeEX.Move)
                    continue;

                Vector3 startValue = m_EffectTypes[effectIndex].m_StartValue;
                Vector3 endValue = m_EffectTypes[effectIndex].m_EndValue;
                Vector3 lerpValule = Vector3.zero;
                Vector3 gizmosStart = Vector3.zero;
                Vector3 difValue = Vector3.zero;

                if (m_EffectTypes[effectIndex].m_UseStartValue)
                {
                    if (m_EffectTypes[effectIndex].m_IsLocal)
                    {
                        startValue = transform.localPosition;
                    }
                    else
                    {
                        startValue = transform.position;
                    }
                }

                difValue = endValue - startValue;
                gizmosStart = startValue;

                Vector3[] crossProducts = new Vector3[3];
                crossProducts[0] = new Vector3(0, difValue.z, -difValue.y);
                crossProducts[1] = new Vector3(-difValue.z, 0, difValue.x);
                crossProducts[2] = new Vector3(difValue.y, -difValue.x, 0);

                for (int nLoop = 0; nLoop < 44; nLoop++)
                {
                    // Samples progress from 0 to 1.075 in steps of 0.025, slightly past the end of
                    // a normal run.
                    float prograss = nLoop * 0.025f;
                    lerpValule = Lerp(startValue, m_EffectTypes[effectIndex].m_EndValue, m_EffectTypes[effectIndex].m_Velocity.Evaluate(prograss))
                        + (m_EffectTypes[effectIndex].m_VelocityX.Evaluate(prograss) - 1.0f) * m_EffectTypes[effectIndex].m_VelocityScaleX * crossProducts[0]
                        + (m_EffectTypes[effectIndex].m_VelocityY.Evaluate(prograss) - 1.0f) * m_EffectTypes[effectIndex].m_VelocityScaleY * crossProducts[1]
                        + (m_EffectTypes[effectIndex].m_VelocityZ.Evaluate(prograss) - 1.0f) * m_EffectTypes[effectIndex].m_VelocityScaleZ * crossProducts[2];

                    if (m_EffectTypes[effectIndex].m_IsLocal)
                    {
                        // Local points are shifted by position minus localPosition so they are
                        // drawn where the parent places them.
                        gizmos_Line[2 * nLoop] = gizmosStart + m_Transfom.position - m_Transfom.localPosition;
                        gizmos_Line[2 * nLoop + 1] = lerpValule + m_Transfom.position - m_Transfom.localPosition;
                    }
                    else
                    {
                        gizmos_Line[2 * nLoop] = gizmosStart;
                        gizmos_Line[2 * nLoop + 1] = lerpValule;
                    }

                    gizmosStart = lerpValule;

                }
            }
        }

        int nSize = gizmos_Line.Length / 2;
        for (int lineIndex = 0; lineIndex < nSize; lineIndex++)
        {
            Gizmos.DrawLine(gizmos_Line[2 * lineIndex], gizmos_Line[2 * lineIndex + 1]);
        }       
    }

    #endregion
       

    #region -  Interporate Function  -

    Vector3 Lerp(Vector3 start, Vector3 end, float ratio)
    {
        // Ratios outside 0 to 1 extrapolate; for example, ratio 1.2 overshoots the end by a fifth
        // of the span.
        return start * (1f - ratio) + end * ratio;
    }
    float LerpF(float start, float end, float ratio)
    {
        return start * (1f - ratio) + end * ratio;
    }

    #endregion
}


/// <summary>
/// Settings for one effect, edited in the inspector; its curves are evaluated at the effect's
/// progress.
/// </summary>
[System.Serializable]
public class LCEffectEX
{
    public EffectTypeEX m_EffectType;
    public WrapMode m_LoopType;

    public float m_EffectDelayTime = 0.0f;
    public float m_EffectTime;
    public bool m_EndOfDestroy = false;
    public MonoBehaviour m_EventListener = null;
    public int m_EventID = 0;

    public AnimationCurve m_Velocity = new AnimationCurve();
    public AnimationCurve m_VelocityX = new AnimationCurve();
    public AnimationCurve m_VelocityY = new AnimationCurve();
    public AnimationCurve m_VelocityZ = new AnimationCurve();
    public float m_VelocityScaleX = 1.0f ;
    public float m_VelocityScaleY = 1.0f ;
    public float m_VelocityScaleZ = 1.0f ; 

    /// <summary>
    /// With both defaults at one and m_UseStartValue on, an effect starts from the current position
    /// unless configured otherwise.
    /// </summary>
    public Vector3 m_StartValue = Vector3.one;
    public Vector3 m_EndValue = Vector3.one;
    
    public bool m_IsLocal = true;
    public bool m_UseStartValue = true;
    
}
