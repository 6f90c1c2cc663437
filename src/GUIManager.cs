/*
 * Scene-wide GUI manager that adds no members beyond its Singleton base.
 */
using DortaTix;

namespace CommandoX {

    [UnityEngine.AddComponentMenu("CommandoX/GUI/GUI Manager")]
    public class GUIManager : Singleton<GUIManager> {
    }
}
