// Stand-in for Unity's UnityEngine.Resolution: a screen size.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's refresh rate is absent here.
    /// </summary>
    [Serializable]
    public struct Resolution
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;

        public int width { get => m_Width; set => m_Width = value; }
        public int height { get => m_Height; set => m_Height = value; }

        public override string ToString()
        {
            return m_Width + " x " + m_Height;
        }
    }
}
