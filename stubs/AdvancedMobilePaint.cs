// Replaces the Advanced Mobile Paint asset, which no registry serves: only what PaintSetUp and
// FingerSceneManager use. It paints for real into the drawing texture, in memory.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AdvancedMobilePaint;

public enum DrawMode { Default, CustomBrush }

public enum BrushProperties { Default, Simple }

public enum VectorBrush { Circle }

public class AdvancedMobilePaint : MonoBehaviour
{
    public Texture2D tex;
    public Texture2D maskTex;
    public Texture2D customBrush;
    public Texture2D pattern;
    public Color paintColor;
    public DrawMode drawMode;
    public BrushProperties brushMode;
    public bool drawEnabled, useLockArea, useMaskLayerOnly, undoEnabled;
    public UndoController undoController = new UndoController();
    private bool[] lockArea;

    public void SetDrawingTexture(Texture2D texture)
    {
        tex = texture;
        GetComponent<RawImage>().texture = texture;
    }

    public void SetDrawingMask(Texture2D mask) => maskTex = mask;

    public void SetVectorBrush(VectorBrush brush, int size, int hardness, Color color, Texture2D patternTexture, bool resizeBrush, bool alphaBlend, bool lockToMask, bool smooth)
    {
        paintColor = color;
        pattern = patternTexture;
    }

    public void SetBitmapBrush(Texture2D brush, BrushProperties properties, bool resizeBrush, bool alphaBlend, Color color, bool tint, bool lockToMask, Texture2D patternTexture)
    {
        customBrush = brush;
        brushMode = properties;
    }

    // The mask's opaque pixels joined to (x, y) become the only ones that painting may touch.
    public void CreateAreaLockMask(int x, int y)
    {
        Color[] mask = maskTex.GetPixels();
        lockArea = new bool[mask.Length];
        Stack<(int x, int y)> open = new Stack<(int x, int y)>();
        open.Push((x, y));
        while (open.Count > 0)
        {
            (x, y) = open.Pop();
            int i = y * maskTex.width + x;
            if (x < 0 || y < 0 || x >= maskTex.width || y >= maskTex.height || lockArea[i] || mask[i].a <= 0)
            {
                continue;
            }
            lockArea[i] = true;
            open.Push((x - 1, y));
            open.Push((x + 1, y));
            open.Push((x, y - 1));
            open.Push((x, y + 1));
        }
    }

    // Stamps the bitmap brush centred at the point, blended by the brush's alpha.
    public void ImmediateDraw(Transform point)
    {
        Vector3 offset = point.position - transform.position;
        int left = (int)offset.x + (tex.width - customBrush.width) / 2;
        int bottom = (int)offset.y + (tex.height - customBrush.height) / 2;
        Color[] pixels = tex.GetPixels();
        Color[] brush = customBrush.GetPixels();
        for (int y = 0; y < customBrush.height; y++)
        {
            for (int x = 0; x < customBrush.width; x++)
            {
                int px = left + x, py = bottom + y, i = py * tex.width + px;
                if (px < 0 || py < 0 || px >= tex.width || py >= tex.height || (useLockArea && !lockArea[i]))
                {
                    continue;
                }
                Color s = brush[y * customBrush.width + x];
                Color d = pixels[i];
                pixels[i] = new Color(d.r + (s.r - d.r) * s.a, d.g + (s.g - d.g) * s.a, d.b + (s.b - d.b) * s.a, d.a + (1 - d.a) * s.a);
            }
        }
        tex.SetPixels(pixels);
        tex.Apply();
    }
}

public class UStep
{
    public int type;
    public DrawMode prevDrawMode;
    public BrushProperties prevBrushMode;
    public Texture2D customBrush;
    public Transform immediateDrawPoint;

    public void SetStepPropertiesFromEngine(AdvancedMobilePaint engine) => customBrush = engine.customBrush;
}

public class UndoController
{
    public List<UStep> steps = new List<UStep>();

    public void AddStep(UStep step) => steps.Add(step);
}

public static class PaintUtils
{
    public static Texture2D ConvertSpriteToTexture2D(Sprite sprite)
    {
        Texture2D texture = new Texture2D(sprite.texture.width, sprite.texture.height, TextureFormat.ARGB32, false) { name = sprite.name };
        texture.SetPixels(sprite.texture.GetPixels());
        return texture;
    }
}
