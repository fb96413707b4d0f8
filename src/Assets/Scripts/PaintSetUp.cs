/*
 * Prepares a paint engine for nail painting and turns popup button indices into brush, texture or
 * sticker changes on it. InitializePaint must run first: it places the sticker point by nail
 * shape, loads the finger's saved texture or the base sprite, sets the nail outline as mask and
 * enables drawing. The colour, glitter and pattern setters only swap brush settings, while
 * DrawSticker stamps immediately and records an undo step.
 */
using UnityEngine;
using AdvancedMobilePaint;
using UnityEngine.UI;

public class PaintSetUp : MonoBehaviour
{
    public AdvancedMobilePaint.AdvancedMobilePaint paintEngine;
    public Sprite mainTexture;
    public Sprite maskSprite;
    public Sprite patternSprite;
    public Texture2D bitmapBrush;
    public Transform colorsHolder;
    public Transform drawPoint;
    private Texture2D tempTex;
    private DrawMode prevMode;
    private BrushProperties prevProperties;

    public void InitializePaint(Sprite nailShape)
    {
        // The shape index modulo 3 picks the sticker point height, e.g. shape 4 gives 4 % 3 = 1,
        // so y = 125.
        if (GlobalVariables.currentNailShape % 3 == 0)
        {
            drawPoint.localPosition = new Vector3(0, 50, 0);
        }
        else if (GlobalVariables.currentNailShape % 3 == 1)
        {
            drawPoint.localPosition = new Vector3 (0, 125, 0);
        }
        else
        {
            drawPoint.localPosition = new Vector3(0, -10, 0);
        }

        // A finger that already has a stored texture keeps its earlier painting; otherwise
        // painting starts from a fresh copy of mainTexture.
        if (GlobalVariables.nailTextures[GlobalVariables.currentFingerIndex] != null)
        {
            paintEngine.SetDrawingTexture(GlobalVariables.nailTextures[GlobalVariables.currentFingerIndex]);
        }
        else
        {
            tempTex = PaintUtils.ConvertSpriteToTexture2D(mainTexture);
            paintEngine.SetDrawingTexture(tempTex);
        }

        // Starts with a plain red circle brush with no texture, the same brush SetUpPaintColor
        // sets.
        paintEngine.SetVectorBrush(VectorBrush.Circle, 30, 33, Color.red, null, false, true, true, false);

        // The nail outline sprite becomes the drawing mask, and both lock flags are set before
        // CreateAreaLockMask is called with 50, 50.
        tempTex = PaintUtils.ConvertSpriteToTexture2D(nailShape);
        paintEngine.SetDrawingMask(tempTex);

        paintEngine.useLockArea = true;
        paintEngine.useMaskLayerOnly = true;

        paintEngine.CreateAreaLockMask(50, 50);

        paintEngine.drawEnabled = true;
    }

    public void ResetTexture()
    {
        // Reloads only the base sprite; the per-finger entry in nailTextures is left as it is.
        tempTex = PaintUtils.ConvertSpriteToTexture2D(mainTexture);
        paintEngine.SetDrawingTexture(tempTex);
        paintEngine.drawEnabled = true;
    }

    public void SetUpPaintColor(int buttonIndex)
    {
        paintEngine.SetVectorBrush(VectorBrush.Circle, 30, 33, Color.red, null, false, true, true, false);
        // Colour comes from the Image on the first child of the button at buttonIndex; the brush
        // is reset first with null where the glitter and pattern setters pass a texture.
        paintEngine.paintColor = colorsHolder.GetChild(buttonIndex).GetChild(0).GetComponent<Image>().color;
    }

    public void SetGlitteryNailPolish(int buttonIndex)
    {
        // Glitter and pattern set the same brush, using the sprite at buttonIndex in the current
        // selection group as the brush texture.
        tempTex = PaintUtils.ConvertSpriteToTexture2D(GlobalVariables.currentSelectionGroup.content[buttonIndex]);
        paintEngine.SetVectorBrush(VectorBrush.Circle, 30, 33, Color.red, tempTex, false, true, true, false);
    }
    
    public void SetPattern(int buttonIndex)
    {
        tempTex = PaintUtils.ConvertSpriteToTexture2D(GlobalVariables.currentSelectionGroup.content[buttonIndex]);
        paintEngine.SetVectorBrush(VectorBrush.Circle, 30, 33, Color.red, tempTex, false, true, true, false);
    }

    public void DrawSticker(int buttonIndex)
    {
        // The current mode and brush properties are saved so stamping a sticker leaves the user's
        // active brush unchanged afterwards.
        prevMode = paintEngine.drawMode;
        prevProperties = paintEngine.brushMode;

        tempTex = PaintUtils.ConvertSpriteToTexture2D(GlobalVariables.currentSelectionGroup.content[buttonIndex]);
        paintEngine.SetBitmapBrush(tempTex, BrushProperties.Simple, false, true, paintEngine.paintColor, false , true, null);
        paintEngine.drawMode = DrawMode.CustomBrush;
        // Stamps the sticker once at drawPoint, whose position InitializePaint chose for the nail
        // shape.
        paintEngine.ImmediateDraw(drawPoint);

        // The undo step stores the sticker brush from the engine plus the previous modes and stamp
        // point, so it must be recorded before the restore below.
        if (paintEngine.undoEnabled)
        {
            UStep step = new UStep();
            step.type = 3; //immediate draw type
            step.SetStepPropertiesFromEngine(paintEngine);
            step.prevBrushMode = prevProperties;
            step.prevDrawMode = prevMode;
            step.immediateDrawPoint = drawPoint;
            paintEngine.undoController.AddStep(step);
            step = null;
        }

        paintEngine.drawMode = prevMode;
        paintEngine.brushMode = prevProperties;
    }

    public void SetDrawEnabled(bool b)
    {
        paintEngine.drawEnabled = b;
    }

    private Texture2D GenerateColoredTex(int width, int height, Color c)
    {
        Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
        Color[] colors = tex.GetPixels();
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = c;
        }
        tex.SetPixels(colors);
        tex.Apply();
        tex.filterMode = FilterMode.Point;
        return tex;
    }
}
