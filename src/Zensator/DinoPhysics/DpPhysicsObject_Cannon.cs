/*
 * Switchable cannon whose on state is simply the active state of LightIcon. Start launches an
 * endless coroutine that runs every 2 seconds. On each pass, if the game is playing and the light
 * is on, it spawns BulletPrefab at FirePosition and fires it along the cannon's right axis.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_Cannon : DpStageUnit, ISwitchable
    {
        public GameObject LightIcon = null;
        public GameObject BulletPrefab = null;
        public Transform FirePosition = null;
        public bool StartSwitchOn;

        /// <summary>
        /// Speed passed to DpBullet.Fire for every shot.
        /// </summary>
        private float _moveSpeed = 0.1f;

        public void Awake()
        {
            if (StartSwitchOn == true)
            {
                this.SwitchOn();
            }
        }

        public virtual void Start()
        {
            StartCoroutine(this.coroutine_CreateBullets());
        }

        IEnumerator coroutine_CreateBullets()
        {
            while(true)
            {
                // The wait comes first, so the first possible shot is 2 seconds after Start; while
                // not playing, the loop just waits another interval.
                yield return new WaitForSeconds(2.0f);
                if(DpNetDataCenter.IsGamePlaying == false) continue;
                
                if(LightIcon.activeSelf == true)
                {
                    var obj = Instantiate(BulletPrefab, FirePosition.position, FirePosition.rotation);
                    obj.GetComponent<DpBullet>().Fire(this.transform.right, _moveSpeed);
                }
            }
        }
        
        public void SwitchOn()
        {
            if(LightIcon.activeSelf == true)
            {
                return;
            }
            LightIcon.SetActive(true);
        }
        public void SwitchOff()
        {
            LightIcon.SetActive(false);
        }
    }
}
