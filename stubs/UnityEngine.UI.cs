// A stand-in for Unity's UnityEngine.UI: the images that the scripts use.
namespace UnityEngine.UI;

public class Image : Behaviour
{
    public Sprite sprite;
    public Color color = Color.white;
}

public class RawImage : Behaviour
{
    public Texture2D texture;
}
