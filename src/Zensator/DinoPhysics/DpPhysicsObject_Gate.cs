/*
 * Switchable gate. The first SwitchOn while unlit lights LightIcon and starts a coroutine that
 * moves DoorBlock. It rotates the door by GateRotation degrees about z when that value is
 * non-zero, and otherwise slides it by GateMovement along local x. SwitchOff only turns the light
 * off and does not move the door back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_Gate : DpStageUnit, ISwitchable
    {
        public GameObject LightIcon = null;
        public Transform DoorBlock = null;
        public float GateRotation = 0.0f;
        public float GateMovement = -10.0f;
        public float GateMovementSpeed = 1.0f;

        public void SwitchOn()
        {
            if(LightIcon.activeSelf == true)
            {
                return;
            }
            LightIcon.SetActive(true);

            StartCoroutine(this.coroutine_GateOn());
        }

        public void SwitchOff()
        {
            LightIcon.SetActive(false);
        }

        IEnumerator coroutine_GateOn()
        {
            // t grows by GateMovementSpeed per second and Mathf.Lerp clamps it to 1, so the move
            // takes 1 / GateMovementSpeed seconds, e.g. speed 0.5 takes 2 seconds and the default
            // slide of -10 at speed 1 takes 1 second; afterwards the loop keeps writing the end
            // value every frame.
            if(this.GateRotation != 0.0f)
            {
                Vector3 rot = this.DoorBlock.localRotation.eulerAngles;
                float startRot = rot.z;
                float endRot = startRot + GateRotation;

                float t = 0.0f;
                while(true)
                {
                    t += GateMovementSpeed * Time.deltaTime;
                    rot.z = Mathf.Lerp(startRot, endRot, t);
                    DoorBlock.localRotation = Quaternion.Euler(rot);

                    yield return null;
                }
            }
            else
            {
                Vector3 pos = this.DoorBlock.localPosition;
                float startPos = pos.x;
                float endPos = pos.x + GateMovement;

                float t = 0.0f;
                while(true)
                {
                    t += GateMovementSpeed * Time.deltaTime;
                    pos.x = Mathf.Lerp(startPos, endPos, t);
                    DoorBlock.localPosition = pos;

                    yield return null;
                }
            }
        }
    }
}
