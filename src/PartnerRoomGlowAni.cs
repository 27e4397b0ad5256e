/*
 * Animates this object's glow color between colorA and colorB every frame. Start takes the
 * renderer's material, which Unity instantiates per renderer, so each object animates
 * independently of others that share the same material.
 */
using UnityEngine;
using GlowEffect;

public class PartnerRoomGlowAni : MonoBehaviour
{
    public Color colorA;
    public Color colorB;
    public float speed = 1f;
    public float length = 1f;
    public Material glowMaterial;

    void Start()
    {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        glowMaterial = mr.material;
    }

    void Update()
    {
        Color __color = Color.Lerp(colorA, colorB, Mathf.PingPong(Time.time * speed, length));
        glowMaterial.SetColor("_GlowColorMult", __color);
        glowMaterial.SetColor("_GlowColor", __color);
    }
}
