/*
 * Switchable fan that works only while it is on and the game is playing. Every frame it casts ten
 * horizontal rays spread across FanAreaHeight, starting 0.8 units in front of the fan. The first
 * body each ray hits is pushed if that collider carries a DpStageUnit. The push direction comes
 * from the fan's z rotation, and the force applied is Force times Time.deltaTime per ray.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_Fan : DpStageUnit, ISwitchable
    {
        public float FanAreaWidth = 20.0f;
        public float FanAreaHeight = 1.0f;
        public float Force = 1.0f;
        public bool StartSwitchOn;

        bool _activeFan;
        List<Ray> _forceRays = new List<Ray>();

        float _horizontalDirection = 1.0f;

        public void Awake()
        {
            if (StartSwitchOn == true)
            {
                this.SwitchOn();
            }

            // Euler z lies in 0..360, so a z of 0 gives -1 (left) and 180 gives +1 (right); it is
            // set once here, so rotating the fan later does not change it.
            _horizontalDirection = transform.localRotation.eulerAngles.z > 90 ? 1.0f : -1.0f;
        }

        public override void Update()
        {
            base.Update();

            if(_activeFan == false) return;

            if(DpNetDataCenter.IsGamePlaying == false) return;

            const int rayCastCount = 10;
            var rayHeight = FanAreaHeight / rayCastCount;
            for(var i = 0; i < rayCastCount; i++)
            {
                // rayCastCount / 2 is integer 5, so offsets run from -5 to +4 ray heights; with
                // height 1 the rays sit at y -0.5, -0.4 and so on up to +0.4.
                Vector3 start = transform.position + new Vector3(_horizontalDirection * 0.8f, (i - rayCastCount / 2) * rayHeight, 0);
                Vector3 end = start + new Vector3(_horizontalDirection * FanAreaWidth, 0, 0);
                RaycastHit2D resultHit = Physics2D.Raycast(
                    start,
                    new Vector2(_horizontalDirection, 0),
                    FanAreaWidth);

                if(resultHit.collider != null)
                {
                    end.x = resultHit.point.x;

                    Rigidbody2D rb = resultHit.rigidbody;
                    // A body hit by several rays is pushed once per ray, so a body covering more
                    // rays gets more force per frame.
                    if (resultHit.collider.GetComponent<DpStageUnit>() != null && rb != null)
                    {
                        rb.AddForce(
                            new Vector3(
                                Force * _horizontalDirection * Time.deltaTime,
                                0,
                                0)
                            );
                    }
                }

                // The line ends at the hit point or at full width; Debug.DrawLine is visible only
                // in the editor.
                Debug.DrawLine(start, end, Color.yellow);
            }
        }

        public void SwitchOn()
        {
            if (_activeFan)
            {
                return;
            }

            _activeFan = true;
            GetComponentInChildren<Animator>().SetBool("Run", true);
        }

        public void SwitchOff()
        {
            _activeFan = false;
            GetComponentInChildren<Animator>().SetBool("Run", false);
        }
    }
}
