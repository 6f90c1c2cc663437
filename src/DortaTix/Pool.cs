using System;
using System.Collections.Generic;
using UnityEngine;

namespace DortaTix
{
    /// <summary>
    /// Inactive copies of a prefab made up front and handed out on demand. A copy counts as free
    /// while its GameObject is inactive, so deactivating it returns it to the pool.
    /// </summary>
    [Serializable]
    public class Pool
    {
        [SerializeField] private PoolObject _prefab;
        [SerializeField] private int _size = 10;

        private List<PoolObject> _pooledObjects = new List<PoolObject>();

        public void InitiatePool()
        {
            for (int i = 0; i < _size; i++)
            {
                AddToPool();
            }
        }

        public PoolObject GetFromPool(Vector3 position, Quaternion rotation, Transform parent)
        {
            PoolObject poolObject = null;
            for (int i = 0; i < _pooledObjects.Count; i++)
            {
                // Copies destroyed with their scene are passed over.
                if (_pooledObjects[i] && !_pooledObjects[i].gameObject.activeSelf)
                {
                    poolObject = _pooledObjects[i];
                    break;
                }
            }

            // Grows by one copy when every copy is in use.
            if (poolObject == null)
            {
                poolObject = AddToPool();
            }

            poolObject.transform.SetParent(parent);
            poolObject.transform.position = position;
            poolObject.transform.rotation = rotation;
            poolObject.gameObject.SetActive(true);
            return poolObject;
        }

        private PoolObject AddToPool()
        {
            PoolObject poolObject = UnityEngine.Object.Instantiate(_prefab);
            poolObject.gameObject.SetActive(false);
            _pooledObjects.Add(poolObject);
            return poolObject;
        }
    }
}
