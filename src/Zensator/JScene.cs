/*
 * Base component for a scene root. It marks itself JScene.Current on enable and keeps named child
 * GameObjects as groups for organizing its objects. Its GameObject name also serves as the scene's
 * key in JSceneManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Zensator;

namespace Zensator
{
    public class JScene : MonoBehaviour
    {
        public string Name { get { return gameObject.name; } set { gameObject.name = value; } }
        public static JScene Current;

        protected Dictionary<string, GameObject> _groupGameObjects = new Dictionary<string, GameObject>();

        public virtual void OnEnable()
        {
            Current = this;
        }

        public virtual void OnDisable()
        {
        }

        public void AddGroupGameObject(string groupName)
        {
            var go = new GameObject( groupName );
            go.transform.parent = transform;
            // Reusing a name replaces the dictionary entry, but the earlier GameObject stays as a
            // child and is no longer tracked.
            _groupGameObjects[ groupName ] = go;
        }

        public GameObject GetGroupGameObject(string groupName)
        {
            if( _groupGameObjects.ContainsKey( groupName ) )
            {
                return _groupGameObjects[ groupName ];
            }

            return null;
        }

        public void AttachToGroup(string groupName, GameObject go)
        {
            // The group must have been added first; an unknown name yields null here.
            var groupGameObject = GetGroupGameObject( groupName );
            go.transform.parent = groupGameObject.transform;
        }

        public void ClearGroups()
        {
            foreach( var item in _groupGameObjects.Values )
            {
                Destroy( item );
            }
            _groupGameObjects.Clear();
        }
    }
}
