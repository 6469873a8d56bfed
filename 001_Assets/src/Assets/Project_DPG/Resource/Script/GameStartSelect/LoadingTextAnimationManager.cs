using UnityEngine;

/// <summary>
/// 로그인 중에 켜지는 "불러오는 중" 문구. 로그인 버튼이 켜기만 합니다.
/// </summary>
public class LoadingTextAnimationManager : MonoBehaviour
{
}
