using UnityEngine;

namespace DortaTix
{
    /// <summary>
    /// Marks a Pool's prefab. A copy is back in its pool once its GameObject is inactive.
    /// </summary>
    [AddComponentMenu("DortaTix/Pool/Pool Object")]
    public class PoolObject : MonoBehaviour
    {
    }
}
