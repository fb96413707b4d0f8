/*
 * The local position, size, sprite and rotation of one decoration on a nail.
 */
using UnityEngine;

public class NailDecorationData
{
    public Vector3 decoPosition;
    public Vector2 decoSizeDelta;
    public Sprite decoSprite;
    public Quaternion decoRotation;
}
