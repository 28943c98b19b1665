/*
 * Bobs the object's second child up and down, if there is one. Its y follows 6.7 + sin(2t) × 0.3,
 * so it swings between 6.4 and 7.0 while x and z stay the same.
 */
using UnityEngine;

public class InventorySystem_Item : MonoBehaviour
{
    // props
    Transform _spotLight;

    private void Awake()
    {
        if (transform.childCount > 1)
        {
            _spotLight = transform.GetChild(1);
        }
    }
    
    
    float offsetY = 6.7f;
    float speed = 2.0f, amplitude = 0.3f;

    // Update is called once per frame
    void Update () {
        if (_spotLight)
        {
            Vector3 v = _spotLight.position;
            v.y = offsetY + Mathf.Sin (Time.time * speed) * amplitude;
            _spotLight.position = v;   
        }
    }
}
