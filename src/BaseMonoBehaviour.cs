using UnityEngine;

/// <summary>
/// 프로젝트 모노비헤이비어의 기반 (SingletonDonDestoryMono가 상속)
/// </summary>
public class BaseMonoBehaviour : MonoBehaviour
{
}
