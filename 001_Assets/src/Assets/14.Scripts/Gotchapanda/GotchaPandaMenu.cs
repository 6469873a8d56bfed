using UnityEngine;

/// <summary>
/// 판다 뽑기 화면의 메뉴 자리. PandaUIButtonGotchaPandaStart 가 가지고만 있습니다.
/// </summary>
public class GotchaPandaMenu : MonoBehaviour
{
}
