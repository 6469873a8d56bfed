/*
 * Short-lived notice. SetNotice sets the text from m_TextID when it is 0 or more, and
 * Co_CloseNotice waits 0.1 seconds, fades the background and text from opaque white to
 * transparent, then destroys the object.
 */
using System.Collections;
using UnityEngine;

public class PandaUIShotNotice : MonoBehaviour 
{
	public MeshRenderer m_RenderBG;
	
	public TextMesh m_Text;
	/// <summary>
	/// -1 means no ID, so SetNotice keeps whatever text is already set.
	/// </summary>
	public int m_TextID=-1;
	
	public float m_CloseTime=1.0f;

    public void SetNotice()
    {
        if (m_TextID > -1)
        {
            m_Text.text = PandaUITextMesh.GetText(m_TextID);
        }
    }

    IEnumerator Co_CloseNotice()
    {
        yield return new WaitForSeconds(0.1f);
        Color startColor = new Color(1f, 1f, 1f, 1f);
        Color endColor = new Color(1f, 1f, 1f, 0f);
        float time = 0f;
        while (time <= m_CloseTime)
        {
            // Color.Lerp clamps t to 0..1, so alpha reaches zero after about one second. For
            // example, with m_CloseTime 0.5 the object is destroyed at about half alpha.
            m_RenderBG.material.color =  Color.Lerp(startColor,endColor,time);
            m_Text.renderer.material.color =  Color.Lerp(startColor,endColor,time);
	        
            time += Time.deltaTime;
            yield return null;
        }
        Object.Destroy(gameObject);
        
        yield return null;
    }
}
