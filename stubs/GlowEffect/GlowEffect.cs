// Stand-in for the GlowEffect image effect: holds its settings and draws nothing.
using UnityEngine;

namespace GlowEffect
{
    public enum GlowMode
    {
    }

    public enum BlendMode
    {
    }

    public class GlowEffect : MonoBehaviour
    {
        public GlowMode glowMode;
        public BlendMode blendMode;
        public int downsampleSize;
        public int blurIterations;
        public float blurSpread;
        public float glowStrength;
    }
}
