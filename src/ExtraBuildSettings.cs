/*
 * Exposes two inspector-set flags about loading and revive ads through a singleton, both on by
 * default.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Managers/Extra Build Settings")]
    public class ExtraBuildSettings : Singleton<ExtraBuildSettings>
    {
        public bool showLoadingAD = true;
        public bool showADDialogToRevive = true;
    }
}
