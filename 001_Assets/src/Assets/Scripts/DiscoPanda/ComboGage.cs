using UnityEngine;

/// <summary>
/// 게임 화면의 콤보 게이지 자리. 스테이지 매니저가 가지고만 있습니다.
/// </summary>
public class ComboGage : MonoBehaviour
{
}
