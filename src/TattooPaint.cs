using System;
using UnityEngine;

/// <summary>
/// While the machine is pressed, colours the paint layer within brushRadius of the point under
/// paintMachine, only where the pattern is not transparent.
/// </summary>
public class TattooPaint : MonoBehaviour
{
    public Transform paintMachine;
    public GameObject tattooObject;
    public Texture2D[] customPatterns = new Texture2D[1];
    public bool isInitialized;
    public Color paintColor;
    public bool machinePressed;
    public int brushRadius = 4;

    Texture2D paintLayer;

    public void InitializeEverything()
    {
        Texture2D pattern = customPatterns[0];
        paintLayer = new Texture2D(pattern.width, pattern.height);
        paintLayer.SetPixels(new Color[pattern.width * pattern.height]);
        paintLayer.Apply();
        tattooObject.GetComponent<UITexture>().mainTexture = paintLayer;
    }

    void Update()
    {
        if (!isInitialized || !machinePressed || tattooObject == null || paintMachine == null)
            return;

        // One unit of the tattoo's local space is one pixel, with the pattern's centre at the origin.
        Texture2D pattern = customPatterns[0];
        Vector3 point = tattooObject.transform.InverseTransformPoint(paintMachine.position);
        int centreX = (int)Math.Round(point.x + pattern.width / 2f);
        int centreY = (int)Math.Round(point.y + pattern.height / 2f);

        for (int x = Math.Max(0, centreX - brushRadius); x <= Math.Min(pattern.width - 1, centreX + brushRadius); x++)
        {
            for (int y = Math.Max(0, centreY - brushRadius); y <= Math.Min(pattern.height - 1, centreY + brushRadius); y++)
            {
                int dx = x - centreX, dy = y - centreY;
                if (dx * dx + dy * dy <= brushRadius * brushRadius && pattern.GetPixel(x, y).a > 0)
                    paintLayer.SetPixel(x, y, paintColor);
            }
        }
        paintLayer.Apply();
    }
}
