/*
 * Plays a timed pop-up effect. Awake records the starting scales and hides every part. Show runs a
 * coroutine that reveals the parts, spins the background, bounces the scales in over the first
 * half second, and hides everything again after EffectTime. ShowItemEffect first picks the text
 * and image materials by item type.
 */
using UnityEngine;
using System.Collections;

public class PvPItemEffect : MonoBehaviour
{
    public float EffectTime;
    [SerializeField]
    private Transform _background, _alpha, _text, _image;
    private Vector3 _backgroundScale, _textScale, _imageScale;

    [SerializeField]
    private Material[] _texts = new Material[5];
    [SerializeField]
    private Material[] _images = new Material[5];

    void Awake()
    {
        // Cached before any animation so that every run bounces toward these original sizes.
        _backgroundScale = _background.localScale;
        _textScale = _text.localScale;
        _imageScale = _image.localScale;

        _alpha.collider.enabled = false;
        _alpha.renderer.enabled = false;
        _background.renderer.enabled = false;
        _text.renderer.enabled = false;
        _image.renderer.enabled = false;
    }

    void ShowItemEffect(EITEM_TYPE eType)
    {
        _text.renderer.material = _texts[(int)eType];
        _image.renderer.material = _images[(int)eType];
        Show();
    }

    public void Show()
    {
        StartCoroutine(Co_Effect());
    }

    IEnumerator Co_Effect()
    {
        _alpha.collider.enabled = true;
        _alpha.renderer.enabled = true;
        _background.renderer.enabled = true;
        _text.renderer.enabled = true;
        _image.renderer.enabled = true;

        float time = 0f;
        while (time < EffectTime)
        {
            // Rotate takes degrees, so this spins about 5 degrees per second around z.
            _background.Rotate(Vector3.forward * Time.smoothDeltaTime * 5f);
            if (time < 0.5f)
            {
                // time / 0.5 goes from 0 to 1 over the first half second; at 0.25 s the ease gets
                // 0.5. After that the scales keep their last set value.
                _background.localScale = _backgroundScale * Calculate.Inst.easeOutBounce(0f, 1f, (time / 0.5f));
                _image.localScale = _imageScale * Calculate.Inst.easeOutBounce(0f, 1f, (time / 0.5f));
                // The text's x grows from 0 while its y falls from 15 to its cached height, giving
                // a squash-in.
                _text.localScale = new Vector3(Calculate.Inst.easeOutBounce(0f, _textScale.x, (time / 0.5f)), Calculate.Inst.easeOutBounce(15f, _textScale.y, (time / 0.5f)), _textScale.z);
            }
            time += Time.smoothDeltaTime;
            yield return null;
        }

        _alpha.collider.enabled = false;
        _alpha.renderer.enabled = false;
        _background.renderer.enabled = false;
        _text.renderer.enabled = false;
        _image.renderer.enabled = false;
    }
}
