/*
 * Drives a fever bar whose Value is kept between 0 and 1. Setting Enable shows or hides both
 * renderers. Turning it on also refills the bar and starts a coroutine that copies Value into the
 * fever material's "_Energy" every frame until Enable is cleared. Only the bot side drains the bar
 * by itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Note : 판다의 공격력과 적들의 공격력을 표시하는 Fever 게이지
public class PvPSideFever : MonoBehaviour {

    [SerializeField]
    private Renderer _background;

    [SerializeField]
    private Renderer _fever;

    [SerializeField]
    private bool _isUsers;  // 유저인지 BOT인지

    public float Value
    {
		get{ return this._value; }
		set{	
        	// Clamps into 0..1, so 1.3 becomes 1 and -0.2 becomes 0; this keeps the drain from
        	// pushing the bar below empty.
        	this._value = ( value > 1 ) ? 1 : ( ( value < 0 ) ? 0f : value );
		}
    }

    public bool Enable
    {
        get{ return this._enable; }

        set
        {
            this._enable = value;
            this._background.enabled = value;
            this._fever.enabled = value;

            if( this._enable == true )
            {
                this.Value = 1f;

                // Each time Enable is set true a new coroutine starts; a running loop ends only
                // when it sees _enable false on a later frame.
                this.StartCoroutine( this.Co_Fever() );
            }
        }
    }

    private float _value;
    private bool _enable;

    private IEnumerator Co_Fever()
    {
        if( this._isUsers == false )
        {
            // The bot bar holds full for two seconds, then is set back to 1 in case Value changed
            // during the wait.
            yield return new WaitForSeconds( 2f );
            this.Value = 1;
            this._fever.material.SetFloat(
                "_Energy",
                this.Value
            );

            // Each frame removes deltaTime * FeverMode_GageDecreaseSpeed / FullFever, so a full
            // bar empties in FullFever / speed seconds; for example, 100 / 20 takes 5 seconds.
            while( this._enable == true )
            {
                this._fever.material.SetFloat(
                    "_Energy",
                    this.Value
                );

                // 내부적으로 값 계산한 것은 오른쪽에서 왼쪽으로 점점 변하는 것을 표현.
                if( this._isUsers == false )
                    this.Value -= Time.deltaTime * DiscoPandaGamePlatform.FeverMode_GageDecreaseSpeed / FeverGage.GetInstance().FullFever;

                yield return null;
            }
        }
        else
        {
            // On the user side the _isUsers check below never passes, so the bar moves only when
            // Value is set elsewhere, and this loop just mirrors it into the material.
            while( this._enable == true )
            {
                this._fever.material.SetFloat(
                    "_Energy",
                    this.Value
                );
                
                // 내부적으로 값 계산한 것은 오른쪽에서 왼쪽으로 점점 변하는 것을 표현.
                if( this._isUsers == false )
                    this.Value -= Time.deltaTime * DiscoPandaGamePlatform.FeverMode_GageDecreaseSpeed / FeverGage.GetInstance().FullFever;

                yield return null;
            }
        }
    }
}
