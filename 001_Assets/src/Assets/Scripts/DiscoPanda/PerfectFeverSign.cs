using UnityEngine;

/// <summary>
/// 피버 모드의 퍼펙트 표시 자리. TileFactory 가 가지고만 있습니다.
/// </summary>
public class PerfectFeverSign : MonoBehaviour
{
}
