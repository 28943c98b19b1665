/*
 * Laser emitter that works on each physics step while the game is playing and LightIcon is active.
 * It rebuilds a LineRenderer path from StartPoint along the object's right axis, advancing in
 * 0.5-unit steps and raycasting each step against CollisionLayers. On a hit the beam reflects off
 * the surface normal, and OnCollision_Object decides whether that hit stops it. Hitting a crystal
 * ball switches it on. StartSwitchOn is applied once, on the first physics step of play, and then
 * cleared.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public class DpPhysicsObject_Laser : MonoBehaviour, ISwitchable
    {
        [System.Serializable]
        public class NLaserSetting
        {
            public GameObject LightIcon = null;
            public Transform StartPoint = null;

            /// <summary>
            /// Upper bound on steps; with no hits, 200 gives 199 steps of 0.5, a beam about 99.5
            /// units long.
            /// </summary>
            public int PointCount = 200;
            public LayerMask CollisionLayers;
            public bool StartSwitchOn;
        }
        public NLaserSetting LaserSetting = new NLaserSetting();

        LineRenderer _lineRenderer;

        List<Vector3> _linePoints;

        public void Awake()
        {
            _lineRenderer = GetComponent<LineRenderer>();
            _linePoints = new List<Vector3>();

            // Hidden until SwitchOn, so nothing is drawn before the laser is on.
            _lineRenderer.enabled = false;
        }

        public void FixedUpdate()
        {
            if(DpNetDataCenter.IsGamePlaying == true)
            {
                if(LaserSetting.StartSwitchOn == true)
                {
                    this.SwitchOn();
                    // Cleared so the start state is applied only once, not on every step.
                    LaserSetting.StartSwitchOn = false;
                }

                if(LaserSetting.LightIcon.activeSelf == true)
                {
                    updateLaserLines();
                }
            }
        }

        public void SwitchOn()
        {
            if(LaserSetting.LightIcon.activeSelf == true)
            {
                return;
            }
            LaserSetting.LightIcon.SetActive(true);
            _lineRenderer.enabled = true;
        }
        public void SwitchOff()
        {
            LaserSetting.LightIcon.SetActive(false);
            _lineRenderer.enabled = false;
        }


        void updateLaserLines()
        {
            int pointCount = LaserSetting.PointCount;
            _linePoints.Clear();

            // Only the x and y of the right axis are kept, so the beam stays in the 2D plane.
            Vector2 curDir = transform.right;
            _linePoints.Add(LaserSetting.StartPoint.position);
            for(var index = 1; index < pointCount; ++index)
            {
                Vector2 start = _linePoints[_linePoints.Count - 1];
                Vector2 end = start + curDir * 0.5f;

                Vector2 toEnd = end - start;
                RaycastHit2D hit = Physics2D.Raycast(start, toEnd.normalized, toEnd.magnitude, LaserSetting.CollisionLayers);
                if(hit.collider)
                {
                    Vector2 toStart = hit.point - start;
                    Vector2 dir = toStart.normalized;
                    // The drawn line stops short of the surface: point1 sits at 70% and point0 at
                    // 80% of the hit distance, e.g. a hit at 0.4 gives 0.28 and 0.32. The bounce
                    // segment after point0 is as long as their gap, 10% of the hit distance, runs
                    // along the reflected direction, and the next step starts from its end.
                    Vector2 point0 = start + hit.distance * 0.8f * dir;
                    Vector2 point1 = start + hit.distance * 0.7f * dir;
                    
                    float reflectDistance = (point1 - point0).magnitude;
                    curDir = Vector2.Reflect(dir, hit.normal).normalized;
                    _linePoints.Add(point1);
                    _linePoints.Add(point0);

                    // A blocking hit ends the path at point0 and skips the bounce point.
                    bool blockLaser = OnCollision_Object(hit);
                    if(blockLaser == true)
                    {
                        break;
                    }

                    _linePoints.Add(point0 + reflectDistance * curDir);
                }
                else
                {
                    _linePoints.Add(end);
                }
            }

            // positionCount is set to the list size first, since SetPosition needs indices within
            // it.
            _lineRenderer.positionCount = _linePoints.Count;

            for(int i = 0; i < _linePoints.Count; i++)
            {
                _lineRenderer.SetPosition(i, _linePoints[i]);
            }
        }
        
        /// <summary>
        /// Checks run in order: a crystal ball (switched on, blocks), a DpStageTrigger (blocks),
        /// then a non-Glass DpStageUnit on the hit object or on its parent (blocks). Anything else
        /// lets the beam reflect on, including Glass units and colliders with no DpStageUnit on
        /// themselves or their parent.
        /// </summary>
        bool OnCollision_Object(RaycastHit2D hit)
        {
            // Collide to DpCrystalBall
            var crystalBall = hit.transform.GetComponent<DpPhysicsObject_CrystalBall>();
            if(null != crystalBall)
            {
                // Called on every step the beam touches the crystal ball; the crystal ball's own
                // early return makes repeated calls do nothing.
                crystalBall.SwitchOn();
                
                return true;
            }

            var trigger = hit.transform.GetComponent<DpStageTrigger>();
            if(null != trigger)
            {
                // Nothing to do.
                return true;
            }

            // Glass material can pass through laser.
            var stageUnit = hit.transform.GetComponent<DpStageUnit>();
            if(null != stageUnit &&
               ePhysicsMaterialType.Glass != stageUnit.MaterialType)
            {
                return true;
            }

            var parentTransform = hit.transform.parent;
            if(null != parentTransform)
            {
                stageUnit = parentTransform.GetComponent<DpStageUnit>();
                if(null != stageUnit &&
                    ePhysicsMaterialType.Glass != stageUnit.MaterialType)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
