/*
 * Plays an endless squash-and-stretch loop on a small panda around the scale it had at Awake.
 * OnEffect restarts or stops the coroutine by its string name. The coroutine walks a phase value
 * through four one-unit segments that alternately make the panda tall and narrow, then short and
 * wide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PvPSmallPanda : MonoBehaviour {

    #region Fields
    private Transform _trans;
    private Vector3 _initScale;
    #endregion;

    #region LifeCycle
    private void Awake()
    {
        // The transform and starting scale are cached here, so the animation always swings around
        // the Awake scale and not around whatever scale it last left behind.
        this._trans = this.transform;
        this._initScale = this._trans.localScale;
    }
    #endregion;

    #region Public_Accessor
    public Transform Trans
    {
        get{ return this._trans; }
    }

    public bool OnEffect
    {
        set
        {
            if( value == true )
            {
                // It is stopped first so that switching the effect on twice never leaves two loops
                // writing the scale.
                StopCoroutine( "Co_Effect" );

                StartCoroutine( "Co_Effect" );
            }
            else
                StopCoroutine( "Co_Effect" );
        }
    }
    #endregion;

    #region Methods
    private IEnumerator Co_Effect()
    {
        // A random starting phase in 0..4 keeps several pandas from bouncing in step.
        float time = UnityEngine.Random.Range( 0f, 4f );
        float yScale = 0f;
        float xScale = 0f;

        while( true )
        {
            // Segments 0 and 2 stretch: y grows from init-1 to init while x shrinks to init-1.
            // Segments 1 and 3 reverse that. With an initial scale of (3,3,1), segment 0 goes from
            // (3,2) to (2,3).
            if( ( time % 4 ) < 1 )
            {
                float ratio = time % 4;
                yScale = Mathf.Lerp( this._initScale.y - 1, this._initScale.y, ratio );  
                xScale = Mathf.Lerp( this._initScale.x, this._initScale.x - 1, ratio );  
                // Stretch segments advance at 6 per second and squash segments at 4, so one
                // stretch takes about 1/6 s, one squash 1/4 s, and the full cycle about 5/6 s.
                time += Time.smoothDeltaTime * 6;
            }
            else if( ( time % 4 ) < 2 )
            {
                float ratio = time % 4 - 1;
                yScale = Mathf.Lerp( this._initScale.y, this._initScale.y - 1, ratio );  
                xScale = Mathf.Lerp( this._initScale.x - 1, this._initScale.x, ratio );  
                time += Time.smoothDeltaTime * 4;
            }
            else if( ( time % 4 ) < 3 )
            {
                float ratio = time % 4 - 2;
                yScale = Mathf.Lerp( this._initScale.y - 1, this._initScale.y, ratio );  
                xScale = Mathf.Lerp( this._initScale.x, this._initScale.x - 1, ratio );  
                
                time += Time.smoothDeltaTime * 6;
            }
            else if( ( time % 4 ) < 4 )
            {
                float ratio = time % 4 - 3;
                yScale = Mathf.Lerp( this._initScale.y, this._initScale.y - 1, ratio );  
                xScale = Mathf.Lerp( this._initScale.x - 1, this._initScale.x, ratio );  
                time += Time.smoothDeltaTime * 4;
            }

            // Only x and y are animated, while z stays at its starting value.
            this._trans.localScale = new Vector3( xScale, yScale, this._initScale.z );
            
            yield return null;
        }
    }
    #endregion;
}
