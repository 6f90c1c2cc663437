/*
 * Holds a per-level health pack flag through a singleton and defines a bool-carrying UnityEvent
 * type.
 */
using DortaTix;
using UnityEngine;
using Zenject;

namespace CommandoX
{
    public class UnityEventBool : UnityEngine.Events.UnityEvent<bool> { }

    [AddComponentMenu("CommandoX/Managers/Level Start Data")]
    public class LevelStartData : Singleton<LevelStartData>
    {

        public bool hasHealthPack = false;
    }
}
