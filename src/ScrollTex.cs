/*
 * Scrolls the material's main texture offset by ScrollX and ScrollY per second of game time.
 */
using UnityEngine;

public class ScrollTex : MonoBehaviour
{
    public float ScrollX = 0.5f;
    public float ScrollY = 0.5f;

    void Update()
    {
        // The offset grows from Time.time, so a ScrollX of 0.5 gives an offset of 2 after 4
        // seconds.
        float OffsetX = Time.time * ScrollX;
        float OffsetY = Time.time * ScrollY;
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(OffsetX, OffsetY);
    }
}
