/*
 * Pushes inspector settings onto a GlowEffect component and animates a glow material's color back
 * and forth between two colors. The settings are applied once in Start and again on every
 * inspector edit through OnValidate. The color is rewritten every frame.
 */
using UnityEngine;

namespace GlowEffect
{
    public class PartnerRoomGlowManager : MonoBehaviour
    {
        public Color colorA;
        public Color colorB;
        public float speed;
        public float length = 1f;
        public Material glowMaterial;
        public bool enableGlow = true;
        public GlowMode glowMode;
        public int downsamplePower = 8;
        public BlendMode blendMode;
        public float glowStrength = 0.5f;
        public int blurIterations = 5;
        public float blurSpread = 0.5f;
        private bool showGlowControls;
        public GlowEffect glowEffect;
        public void Start()
        {
            showGlowControls = true;
            UpdateGlow();
        }

        private void UpdateGlow()
        {
            glowEffect.enabled = enableGlow;
            if (enableGlow)
            {
                glowEffect.glowMode = glowMode;
                glowEffect.blendMode = blendMode;
                // The inspector stores a power of two, so the default of 8 gives a downsample size
                // of 256.
                glowEffect.downsampleSize = (int)Mathf.Pow(2.0f, downsamplePower);
                glowEffect.blurIterations = blurIterations;
                glowEffect.blurSpread = blurSpread;
                glowEffect.glowStrength = glowStrength;

                // HACK: we have to toggle the effect to force a refresh of the command buffers
                // not sure why this is needed...
                glowEffect.enabled = false;
                glowEffect.enabled = true;
            }
        }

        void Update()
        {
            // PingPong moves between 0 and length, and Color.Lerp clamps to 0..1, so with length
            // above 1 the color rests at colorB for part of each cycle. speed has no default, and
            // at 0 the color stays at colorA.
            Color __color = Color.Lerp(colorA, colorB, Mathf.PingPong(Time.time * speed, length));
            glowMaterial.SetColor("_GlowColorMult", __color);
            glowMaterial.SetColor("_GlowColor", __color);
        }
        void OnValidate()
        {
            // force the effect to refresh when a value is changed
            UpdateGlow();
        }
    }
}
