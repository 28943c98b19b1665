using UnityEngine;

public class camara : MonoBehaviour
{
    public Transform myPlay;
    /// <summary>
    /// 플레이어 카메라 위치
    /// </summary>
    public Vector3 myPos;

    public void Update()
    {
        // Follows the target at a fixed offset each frame. myPlay must be assigned.
        transform.position = myPlay.position + myPos;
    }
}
