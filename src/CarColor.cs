/*
 * Each time the car is enabled, its body and listed parts get one shared material with a random
 * mask colour.
 */
using UnityEngine;

public class CarColor : MonoBehaviour
{
    private Material mat;
    public Renderer body;
    public Renderer[] parts;
    public Color[] colors;
    private int matColor;
    // Use this for initialization
    void Awake()
    {
        matColor = Shader.PropertyToID("_MaskColor");   
    }
    void OnEnable()
    {
        if (body)
        {
            // Renderer.material gives the body its own material instance. The parts share it, so
            // one SetColor recolours them all.
            mat = body.material;
            foreach (Renderer _mat in parts)
            {
                _mat.material = mat;
            }
            ChangeColor();
        }
    }

    public void ChangeColor()
    {
        if (body && mat)
        {
            // Picks any entry of colors, each with equal chance, and writes it to the cached
            // _MaskColor property.
            mat.SetColor(matColor, colors[Random.Range(0, colors.Length)]);
        }
    }
}
