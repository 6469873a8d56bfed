/*
 * Runs one tappable item icon. On starts a pulsing highlight and Co_Effect. Co_Effect waits until
 * the stage has finished starting, then reads the mouse every frame. A press on the icon hides the
 * highlight and grows the icon. A release close to the press point uses the item through
 * ButtonClicked. After that the icon shrinks away and its background and icon renderers are
 * hidden. Off stops the highlight and the input loop and shrinks the icon with Co_Disappear.
 */
using UnityEngine;
using System.Collections;

public class PvPItemIcon : MonoBehaviour
{
    public float EffectTime;
    public EITEM_TYPE eType;

    [SerializeField]
    private Transform _icon, _light, _bg;

    private Vector3 _initScale, _lightInitScale;

    private bool _didConsumed = false;
    private bool _mouseDown = false;
    private Vector3 _downPos;
    private bool _onLight = false;
    /// <summary>
    /// The setter acts only when the value changes. Turning it on restarts Co_Light by its name.
    /// Turning it off stops Co_Light and collapses the light to zero scale, so the light is
    /// invisible between pulses.
    /// </summary>
    private bool OnLight
    {
        set
        {
            if (_onLight != value)
            {
                _onLight = value;
                if (value)
                {
                    // The coroutine is started by its string name, because StopCoroutine with a
                    // name only stops coroutines that were started that way.
                    StopCoroutine("Co_Light");
                    StartCoroutine("Co_Light");
                }
                else
                {
                    StopCoroutine("Co_Light");
                    _light.localScale = Vector3.zero;
                }
            }
        }
    }

    void Awake()
    {
        _initScale = _icon.localScale;
        _lightInitScale = _light.localScale;
        // The light stays hidden until OnLight is first set to true.
        _light.localScale = Vector3.zero;
    }

    public void On()
    {
        OnLight = true;
        StartCoroutine("Co_Effect");
    }

    public void Off()
    {
        OnLight = false;
        StopCoroutine("Co_Effect");
        StartCoroutine(Co_Disappear());
    }

    IEnumerator Co_Light()
    {
        float time = 0f;

        while (_onLight)
        {
            // Time advances at twice the frame rate. The light grows from half to full scale in
            // about 0.5 s, shrinks back in another 0.5 s, then waits a random 3 to 6 s before the
            // next pulse.
            time += Time.smoothDeltaTime * 2f;
            if (time < 1f)
            {
                _light.localScale = _lightInitScale * Mathf.Lerp(0.5f, 1f, time);
            }
            else if (time < 2f)
            {
                _light.localScale = _lightInitScale * Mathf.Lerp(1f, 0.5f, time - 1f);
            }
            else
            {
                time = 0f;
                yield return new WaitForSeconds(Random.Range(3f, 6f));
            }
            yield return null;
        }
    }

    IEnumerator Co_Effect()
    {
        while (PvPStageManager.Inst.IsStarting)
            yield return null;

        _icon.localScale = _initScale;

        float rand = Random.Range(3f, 5f);

        while (!_didConsumed)
        {
            if (Input.GetMouseButtonUp(0))
            {
                // A release counts as a tap only when the press began on the icon and the pointer
                // moved 50 pixels or less. For example, a 60-pixel drag cancels the tap, brings
                // the highlight back and restores the scale.
                if (Vector3.Distance(_downPos, Input.mousePosition) > 50f || !_mouseDown)
                {
                    _mouseDown = false;
                    OnLight = true;
                    _icon.localScale = _initScale;
                }
                else
                {
                    if (AudioPlayer.GetInstance())
                    {
                        AudioPlayer.GetInstance().PlaySound(Soundlist.MenuBtnSelect);
                    }
                    ButtonClicked();
                    _mouseDown = false;
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                #region Ray Cast
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // The raycast only hits colliders on the UI or IngameUI layers, up to 10000 units
                // away.
                if (Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("IngameUI")))
                {
                    if (hit.transform == _icon)
                    {
                        OnLight = false;

                        _mouseDown = true;
                        _downPos = Input.mousePosition;
                        _icon.localScale = _initScale;
                    }
                }
                #endregion
            }
            else if (_mouseDown && _icon.localScale != _initScale * 1.5f)
            {
                // While the button is held, the icon covers about 20 × deltaTime of the remaining
                // distance each frame toward 1.5 times its initial scale, with z lowered by one.
                _icon.localScale = Vector3.Lerp(_icon.localScale, _initScale * 1.5f + Vector3.back, Time.deltaTime * 20f);
            }
            yield return null;
        }

        float time = 0f;
        Vector3 v = _icon.localScale;
        // With time advancing ten times faster, the icon collapses to zero in about 0.1 s after
        // the item is used.
        while (time < 1f)
        {
            _icon.localScale = Vector3.Lerp(v, Vector3.zero, time);
            time += Time.smoothDeltaTime * 10f;
            yield return null;
        }

        _bg.renderer.enabled = false;
        _icon.renderer.enabled = false;
        _icon.localScale = Vector3.zero;
    }

    void ButtonClicked()
    {
        // Setting this flag ends Co_Effect's input loop at its next check. Disabling the collider
        // stops later presses from hitting the icon.
        _didConsumed = true;
        collider.enabled = false;

        OnLight = false;

        // 아이템 사용
        PvPMgrOwner.Inst.ConsumeItem(eType);
        if (AudioPlayer.GetInstance())
        {
            AudioPlayer.GetInstance().PlaySound(Soundlist.ItemX4);
        }
    }

    IEnumerator Co_Disappear()
    {
        Vector3 scale = _icon.localScale;
        float time = 0f;
        while (time < 1f)
        {
            // Only x and y ease to zero, over about one second. The z value stays unchanged.
            _icon.localScale = new Vector3(Calculate.Inst.easeInExpo(scale.x, 0f, time), Calculate.Inst.easeInExpo(scale.y, 0f, time), scale.z);
            time += Time.smoothDeltaTime;
            yield return null;
        }
    }
}
